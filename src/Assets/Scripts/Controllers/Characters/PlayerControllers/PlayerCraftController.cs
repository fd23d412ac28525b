/*
 * Runs the player's one active craft. A start request is checked against any running craft, the
 * workbench rule and the bag's resources. The recipe cost times the amount is then taken from the
 * inventory and a CurrentCraft is created. ManualUpdate advances that craft each frame; once its
 * total progress reaches 1, the items go into the bag, any overflow is dropped into the world,
 * achievements are updated and the craft is cleared. Entering or leaving a workbench switches a
 * running craft's speed coefficient between 3 and 1, and skipping spends game money to finish at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Models;
using Assets.Scripts.Models.CraftModels;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    public class PlayerCraftController
    {
        private GameManager _gameManager;
        private PlayerViewController _player;

        /// <summary>
        /// Speed coefficient given to a craft while a workbench is set; 1 is the plain rate used
        /// without one.
        /// </summary>
        private const float WORKBENCH_CRAFT_TIME_MULTIPLIER = 3f;
        private const float STANDART_CRAFT_TIME_MULTIPLIER = 1f;

        public PlayerCraftController(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = _gameManager.LevelManager.Player;
        }

        /// <summary>
        /// Null means nothing is being crafted, and every method here treats null as idle; while it
        /// is set, CanStartCraft refuses a new craft.
        /// </summary>
        public CurrentCraft CurrentCraft;

        /// <summary>
        /// Set only by SetWorkbench and cleared only by UnsetWorkbench with the same instance.
        /// </summary>
        public WorkbenchController CurrentWorkbench { get; private set; }

        public void StartNewCraft(ItemBase item, int amountItems)
        {
            // Any state other than Ok drops the request silently; a caller that needs the reason
            // must call CanStartCraft itself.
            if (CanStartCraft(item, amountItems) != TryToStartCraftState.Ok)
            {
                return;
            }

            CurrentCraft = new CurrentCraft();
            // Only the item's first name is stored in the craft.
            CurrentCraft.SetData(item.Names[0], amountItems);
            if (CurrentWorkbench != null)
            {
                CurrentCraft.SpeedCoeff = WORKBENCH_CRAFT_TIME_MULTIPLIER;
            }

            // Payment must come after CurrentCraft is assigned, because PayCraftPrice reads the
            // recipe and amount from it.
            PayCraftPrice();
            OnCraftStarted();
        }

        /// <summary>
        /// Rebuilds a craft from saved data without checking or taking resources, which were paid
        /// when it first started; speedCoeff is 1 unless a caller passes another value.
        /// </summary>
        public void ResumeOldCraft(string itemName, int amount, DateTime startTime, float speedCoeff = 1.0f)
        {
            CurrentCraft = new CurrentCraft();
            CurrentCraft.SetData(itemName, amount);
            CurrentCraft.SetStartTime(startTime, speedCoeff);
        }

        public void CancelCraft()
        {
            if (CurrentCraft != null)
            {
                // Refunds each recipe entry times the crafted amount, e.g. 2 per item for 3 items
                // returns 6; whatever the inventory refuses is dropped into the world as an item
                // holder instead.
                foreach (
                    KeyValuePair<string, int> resource in CurrentCraft.Item.Recipe)
                {
                    if (!_player.InventoryController.PlayerInventory.AddItem(resource.Key, resource.Value*CurrentCraft.ItemAmount))
                    {
                        _player.CreateWorldObject(ItemHolderFactory.GetItem(resource.Key, resource.Value*CurrentCraft.ItemAmount));
                    }
                }
                CurrentCraft = null;
            }
        }

        public void SkipCraft()
        {
            if (CurrentCraft != null)
            {
                // The craft finishes only when PayPrice reports success; otherwise nothing
                // changes.
                var payResult = _gameManager.GameMoney.PayPrice(CurrentCraft.GetSkipPrice());
                if (payResult)
                {
                    CurrentCraft.SkipTimeFull();    
                }
            }
        }

        /// <summary>
        /// Checks run in order: a running craft, a required but missing workbench, then each recipe
        /// resource against the inventory; the first failure is returned. A null or empty recipe
        /// passes the resource check.
        /// </summary>
        public virtual TryToStartCraftState CanStartCraft(ItemBase item, int amountItems)
        {
            if (CurrentCraft != null)
            {
                return TryToStartCraftState.HasCurrentCraft;
            }

            if (item.NeedWorkbench && CurrentWorkbench == null)
            {
                return TryToStartCraftState.NeedWorkbench;
            }

            if (item.Recipe != null && item.Recipe.Count > 0)
            {
                foreach (
                    var resource in
                    item.Recipe)
                {
                    int availableAmount =
                        _player.InventoryController.PlayerInventory.GetAmountResourceByName(
                            resource.Key);
                    // Required amount is the recipe value times the item count, e.g. 4 per item
                    // for 2 items needs 8 in the inventory.
                    if (availableAmount < Mathf.CeilToInt(resource.Value*amountItems))
                    {
                        return TryToStartCraftState.NotEnoughResources;
                    }
                }
            }

            return TryToStartCraftState.Ok;
        }

        private void OnCraftStarted()
        {
        }

        private void OnCraftFinished()
        {
            // AddItemsPack returns how many items did not fit; those are spawned through the drop
            // place so the crafted items are kept.
            int overCount = _player.InventoryController.PlayerInventory.BagInventory.AddItemsPack(CurrentCraft.Item,
                 CurrentCraft.ItemAmount);

            if (overCount > 0)
            {
	            _player.PlayerUiController.GameScreenView.PlayerPanel.EquipmentPanel.DropPlace.CreateWorldObject(
		            ItemHolderFactory.CreateItemHolder(CurrentCraft.Item, overCount));
            }

#region "Achievements"

            // Achievements go by item name: wood planks add the crafted amount to Workman, and a
            // well unlocks Watermage; because of the else, one item can trigger only one of them.
            if (CurrentCraft.Item.Names.Contains("Wood Plank"))
            {
                _gameManager.DataManager.SocialManager.AchievementsController.Increment(AchievementType.Workman, CurrentCraft.ItemAmount);
            }
            else
            if (CurrentCraft.Item.Names.Contains("Well"))
            {
                _gameManager.DataManager.SocialManager.AchievementsController.Unlock(AchievementType.Watermage);
            }

#endregion

            // The refresh flag and quick slot refresh make the UI show the new items; CurrentCraft
            // is cleared last because the steps above read it.
            _player.InventoryController.PlayerInventory.BagInventory.ChangedAndNeedsRefresh = true;
            _player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();
            CurrentCraft = null;
        }

        private void PayCraftPrice()
        {
            foreach (KeyValuePair<string, int> resource in 
                CurrentCraft.Item.Recipe)
            {
                _player.InventoryController.PlayerInventory.RemoveAmountResource(
                    ItemBasePool.GetItem(resource.Key), resource.Value*CurrentCraft.ItemAmount);
            }        
            _player.InventoryController.PlayerInventory.BagInventory.ChangedAndNeedsRefresh = true;
            _player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();
        }

        public void ManualUpdate(float deltaTime)
        {
            if (CurrentCraft != null)
            {
                CurrentCraft.Update(deltaTime);
                // The craft finishes in the same frame its progress reaches 1, and that clears
                // CurrentCraft.
                if (CurrentCraft.GetTotalProgress() >= 1f)
                {
                    OnCraftFinished();
                }
            }            
        }

        public void SetWorkbench(WorkbenchController workbenchController)
        {
            // Entering a second workbench while one is already set is ignored.
            if (CurrentWorkbench == null)
            {
                this.CurrentWorkbench = workbenchController;
                _player.PlayerUiController.EnableWorkbenchMarker(true);
                if (CurrentCraft != null)
                {
                    CurrentCraft.SpeedCoeff = WORKBENCH_CRAFT_TIME_MULTIPLIER;
                }
            }
            
        }

        public void UnsetWorkbench(WorkbenchController workbenchController)
        {
            // Leaving a workbench that is not the current one does nothing, so overlapping
            // workbenches don't clear each other.
            if (CurrentWorkbench == workbenchController)
            {
                this.CurrentWorkbench = null;
                _player.PlayerUiController.EnableWorkbenchMarker(false);
                if (CurrentCraft != null)
                {
                    CurrentCraft.SpeedCoeff = STANDART_CRAFT_TIME_MULTIPLIER;
                }
            }
                
        }
    }
}
