/*
 * Turns inventory items into world items spawned at the player's carry point. A UI drop event
 * delivers the dragged object. DropObject spawns the item of an inventory slot and then empties
 * that slot. CreateWorldObjectsFromRecipe spawns one holder per recipe ingredient.
 * CreateWorldObject splits stackable amounts into full stacks plus a remainder and spawns
 * non-stackable items once per unit. Init must set the game manager first, since every spawn goes
 * through its level manager.
 */
namespace Assets.Scripts.Controllers
{
    using System;

    using Assets.Scripts.Controllers.Characters.PlayerControllers;
    using Assets.Scripts.Controllers.World.Base;
    using Assets.Scripts.UI.GameUi;
    using Assets.Scripts.UI.GameUi.GameInventory;
    using Assets.Scripts.Models;
    using Assets.Scripts.Models.Items;

    using UnityEngine;

    using Object = UnityEngine.Object;
    /// <summary>
    /// Drop place controller
    /// Provides drag and drop actions on hud
    /// </summary>
    public class DropPlaceController : MonoBehaviour
    {
        private GameManager _gameManager;

        #region Initialization

        /// <summary>
        /// Start Инициализация
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }
        #endregion

        #region Drag & Drop

        /// <summary>
        /// Called with the dragged UI object when it is dropped on this object.
        /// </summary>
        void OnDrop(GameObject go)
        {
            DropObject(go);
        }

        /// <summary>
        /// Выбросить предмет, положить на карту
        /// </summary>
        /// <param name="go">перетащенный объект</param>
        private void DropObject(GameObject go)
        {
            // Objects without a slot controller, or slots holding nothing, are ignored.
            InventorySlotViewController slot = go.GetComponent<InventorySlotViewController>();
            if (slot != null && slot.ItemHolder != null)
            {
                CreateWorldObject(slot.ItemHolder);
                // The slot is emptied only after spawning, then its view is refreshed.
                slot.ItemHolder = null;
                slot.UpdateView();
            }
        }
        public void CreateWorldObjectsFromRecipe(ItemBase item)
        {
            // Each recipe entry supplies a name (Key) and an amount (Value), which become a new
            // holder that is then spawned.
            foreach (var recipeItem in item.Recipe)
            {
                ItemHolder holder = FactoryManager.ItemHolderFactory.GetItem(recipeItem.Key, recipeItem.Value);
                CreateWorldObject(holder);
            }
        }

        public void CreateWorldObject(ItemHolder item)
        {
            // Stackable items with an amount of zero or less spawn nothing.
            if (item.Item.IsStackable)
            {
                //деразать
                if (item.Amount > 0)
                {
                    // For example, Amount 25 and MaxInSlot 10 give a remainder of 5 and maxpart
                    // (25-5)/10 = 2. That spawns one stack of 5, then two stacks of 10. Amount 20
                    // gives a remainder of 0 and two stacks. A MaxInSlot of 0 throws
                    // DivideByZeroException.
                    int allParts = item.Amount % item.Item.MaxInSlot;
                    int maxpart = 0;

                    if (allParts == 0)
                    {
                        maxpart = item.Amount / item.Item.MaxInSlot;
                    }
                    else
                    {
                        maxpart = (item.Amount - allParts) / item.Item.MaxInSlot;
                        //сразу выкинуть остаток
                        _gameManager.LevelManager.WorldObjectsCreator.CreateWorldItem(FactoryManager.ItemHolderFactory.GetItem(item.Item.Names[0], allParts), _gameManager.LevelManager.Player.WorldInteractionController.CarryObjectPoint.transform.position, Vector3.zero, -1);
                    }

                    for (int i = 0; i < maxpart; i++)
                    {
                        // Each full stack is a new holder made from the item's first name, all
                        // spawned at the same carry point position.
                        _gameManager.LevelManager.WorldObjectsCreator.CreateWorldItem(FactoryManager.ItemHolderFactory.GetItem(item.Item.Names[0], item.Item.MaxInSlot), _gameManager.LevelManager.Player.WorldInteractionController.CarryObjectPoint.transform.position, Vector3.zero, -1);
                    }

                }
            }
            else
            {
                //бросить предметы
                for (int i = 0; i < item.Amount; i++)
                {
                    // The same holder instance is passed Amount times; for example, Amount 3 gives
                    // three spawn calls at the same position.
                    _gameManager.LevelManager.WorldObjectsCreator.CreateWorldItem(item, _gameManager.LevelManager.Player.WorldInteractionController.CarryObjectPoint.transform.position, Vector3.zero, -1);
                }
            }
        }
        #endregion
    }
}
