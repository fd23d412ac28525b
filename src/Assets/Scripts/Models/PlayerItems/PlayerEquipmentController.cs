/*
 * Routes the player's quick-slot choices and input clicks to one item controller at a time, each a
 * component on a child object and each bound to a hands rig. Initialize must run first: it stores
 * the game manager and player, initializes every hands rig, then creates and initializes the item
 * controllers. A selected item is consumed or learned in place, or else its type picks a
 * controller, which is told which holder was chosen. Switching controllers disables the old one
 * and remembers it and its item for BackToPreviousItem. Input calls and the per-frame update go to
 * whichever controller is current.
 */
namespace Assets.Scripts.Models.PlayerItems
{
    using Assets.Scripts.Controllers;
    using Assets.Scripts.Controllers.Characters.PlayerControllers;
    using Assets.Scripts.Models.Items;
    using Assets.Scripts.Models.PlayerItems.ItemControllers;
    using Assets.Scripts.Controllers.World.Base;
    using UnityEngine;
    using System;

    public class PlayerEquipmentController : MonoBehaviour
    {
        public SelectedItemState State { get; private set; }

        /// <summary>
        /// Hands rigs are set from outside, as public fields on this component, and are initialized
        /// before any item controller receives one; several item controllers share EmptyHands, and
        /// the car controller uses NoHands.
        /// </summary>
        public BaseHandsController NoHands;
        public BaseHandsController EmptyHands;
        public BaseHandsController MeleeHands;
        public BaseHandsController PistolHands;
        public BaseHandsController RifleHands;
        public BaseHandsController BowHands;
        public BaseHandsController RodHands;

        /// <summary>
        /// Child object created at initialization that hosts every item controller component, so
        /// they move with this transform.
        /// </summary>
        private GameObject _itemControllersCarrier;
        private BaseItemController _emptyItemController;
        private BaseItemController _meleeItemController;
        private BaseItemController _pistolItemController;
        private BaseItemController _rifleItemController;
        private BaseItemController _bowItemController;
        private BaseItemController _rodItemController;
        private BaseItemController _groundplacedItemController;
        private BaseItemController _farmingItemController;
        private BaseItemController _constructionItemController;
        private BaseItemController _constructionPlanItemController;
        private BaseItemController _carItemController;
        private BaseItemController _grabItemController;

        /// <summary>
        /// The current controller receives all forwarded input; it stays null until a first
        /// selection, so SetEmptyHands or another selection must run before input or quick-slot
        /// clicks reach it.
        /// </summary>
        private BaseItemController _currentItemController;
        /// <summary>
        /// These two and _prevSelectedItem are written only by SetCurrentItemController and read
        /// back by BackToPreviousItem.
        /// </summary>
        private BaseItemController _previousItemController;

        private ItemHolder _prevSelectedItem;

        private GameManager _gameManager;
        private PlayerViewController _player;

        public void Initialize(GameManager gameManager)
        {
            this._gameManager = gameManager;
            this._player = this._gameManager.LevelManager.Player;
            this.State = SelectedItemState.None;
            this.InitializeItemControllers();
        }

        private void InitializeItemControllers()
        {
            // The carrier is parented with zero local offset and unit scale so the controllers sit
            // exactly on this object.
            this._itemControllersCarrier = new GameObject("ItemControllers");
            this._itemControllersCarrier.transform.parent = this.transform;
            this._itemControllersCarrier.transform.localPosition = Vector3.zero;
            this._itemControllersCarrier.transform.localScale = Vector3.one;

            // Hands rigs are initialized before the item controllers below are given them in their
            // own Initialize calls.
            this.NoHands.Initialize();
            this.EmptyHands.Initialize();
            this.MeleeHands.Initialize();
            this.PistolHands.Initialize();
            this.RifleHands.Initialize();
            this.BowHands.Initialize();
            this.RodHands.Initialize();

            this._emptyItemController = this._itemControllersCarrier.AddComponent<EmptyItemController>();
            this._emptyItemController.Initialize(this._gameManager, this.EmptyHands);

            this._meleeItemController = this._itemControllersCarrier.AddComponent<MeleeItemController>();
            this._meleeItemController.Initialize(this._gameManager, this.MeleeHands);

            this._pistolItemController = this._itemControllersCarrier.AddComponent<PistolItemController>();
            this._pistolItemController.Initialize(this._gameManager, this.PistolHands);

            this._rifleItemController = this._itemControllersCarrier.AddComponent<RifleItemController>();
            this._rifleItemController.Initialize(this._gameManager, this.RifleHands);

            this._groundplacedItemController = this._itemControllersCarrier.AddComponent<GroundplacedItemController>();
            this._groundplacedItemController.Initialize(this._gameManager, this.EmptyHands);

            this._farmingItemController = this._itemControllersCarrier.AddComponent<FarmingItemController>();
            this._farmingItemController.Initialize(this._gameManager, this.EmptyHands);

            this._constructionItemController = this._itemControllersCarrier.AddComponent<ConstructionItemController>();
            this._constructionItemController.Initialize(this._gameManager, this.EmptyHands);

            this._constructionPlanItemController = this._itemControllersCarrier.AddComponent<ConstructionPlanItemController>();
            this._constructionPlanItemController.Initialize(this._gameManager, this.EmptyHands);

            this._carItemController = this._itemControllersCarrier.AddComponent<CarItemController>();
            this._carItemController.Initialize(this._gameManager, this.NoHands);

            this._bowItemController = this._itemControllersCarrier.AddComponent<BowItemController>();
            this._bowItemController.Initialize(this._gameManager, this.BowHands);

            this._rodItemController = this._itemControllersCarrier.AddComponent<RodItemController>();
            this._rodItemController.Initialize(this._gameManager, this.RodHands);

            this._grabItemController = this._itemControllersCarrier.AddComponent<GrabItemController>();
            this._grabItemController.Initialize(this._gameManager, this.EmptyHands);
        }

        /// <summary>
        /// Breakable items at 5% condition or less are refused; while the player is underwater,
        /// only items flagged for underwater use are accepted, whatever their condition elsewhere
        /// allows.
        /// </summary>
        private bool CanSelectItem(ItemHolder itemHolder)
        {
            if (itemHolder.Item.IsBreakable && itemHolder.Condition <= 0.05)
            {
                return false;
            }
            if (this._player.PlayerStatsController.IsUnderWater)
            {
                if (itemHolder.Item.IsUsedUnderwater)
                    return true;
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// An empty slot, or a holder without an item, puts the hands away instead of selecting
        /// anything.
        /// </summary>
        public void OnQuickSlotClicked(ItemHolder itemHolder)
        {
            if (itemHolder == null || itemHolder.Item == null)
            {
                this.SetEmptyHands();
                return;
            }

            if (this.CanSelectItem(itemHolder))
            {
                this.UseItem(itemHolder);
            }
        }

        /// <summary>
        /// Applies one unit to the player's stats, removes it from the stack and adds any leftover
        /// items from LeaveAfterUse to the inventory; an empty stack is not used and returns false.
        /// </summary>
        private bool UseConsumableItem(ItemHolder itemHolder)
        {
            if (itemHolder.Item.IsConsumable && itemHolder.Amount > 0)
            {
                ItemConsumable item = (ItemConsumable)itemHolder.Item;
                this._player.PlayerStatsController.ItemUsed(item);

                itemHolder.Amount -= 1;
                if (item.LeaveAfterUse != null)
                {
                    foreach (var leftItem in item.LeaveAfterUse)
                    {
                        // Each key and value of LeaveAfterUse is passed to the item factory to
                        // build one holder, which is added to the player inventory.
                        this._player.InventoryController.PlayerInventory.AddItem(FactoryManager.ItemHolderFactory.GetItem(leftItem.Key, leftItem.Value));
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Consumables and blueprints are handled in place and return false without changing hands;
        /// other items pick a controller by type. The result is not read by OnQuickSlotClicked.
        /// </summary>
        private bool UseItem(ItemHolder itemHolder)
        {
            if (itemHolder.Item.IsConsumable)
            {
                // A consumable with an amount of zero is not consumed and goes on to the
                // controller selection below.
                if (this.UseConsumableItem(itemHolder))
                    return false;
            }
            else if (itemHolder.Item is ItemBlueprint && this.UseBlueprint(itemHolder))
                return false;


            // Clicking the holder that is already selected does nothing.
            if (itemHolder != this._currentItemController.SelectedItem)
            {
                if (itemHolder.Item is ItemHandy)
                {
                    ItemHandy handyItem = itemHolder.Item as ItemHandy;
                    // A handy item without an in-hand prefab falls through and selects nothing.
                    if (!string.IsNullOrEmpty(handyItem.InHandPrefab))
                    {
                        // These type checks are separate ifs, so an item matching several of them
                        // is handed to each matching controller in turn and ends on the last one.
                        // A firearm that is neither pistol nor rifle changes nothing but still
                        // returns true.
                        if (handyItem is ItemFirearm)
                        {
                            ItemFirearm firearmItem = handyItem as ItemFirearm;
                            if (firearmItem.Category == WeaponCategory.Pistol)
                            {
                                this.SetCurrentItemController(this._pistolItemController);
                                this._currentItemController.ItemWasSelected(itemHolder);
                            }
                            if (firearmItem.Category == WeaponCategory.Rifle)
                            {
                                this.SetCurrentItemController(this._rifleItemController);
                                this._currentItemController.ItemWasSelected(itemHolder);
                            }
                        }

                        if (handyItem is ItemTool)
                        {
                            this.SetCurrentItemController(this._meleeItemController);
                            this._currentItemController.ItemWasSelected(itemHolder);
                        }

                        if (handyItem is Items.SpecialItems.ItemTorch)
                        {
                            this.SetCurrentItemController(this._meleeItemController);
                            this._currentItemController.ItemWasSelected(itemHolder);
                        }

                        if (handyItem is Items.SpecialItems.ItemBow)
                        {
                            this.SetCurrentItemController(this._bowItemController);
                            this._currentItemController.ItemWasSelected(itemHolder);
                        }

                        if (handyItem is Items.SpecialItems.ItemFishingRod)
                        {
                            this.SetCurrentItemController(this._rodItemController);
                            this._currentItemController.ItemWasSelected(itemHolder);
                        }

                        return true;
                    }
                }
                else if (itemHolder.Item is ItemGroundPlaced)
                {
                    // Farming items are tested first inside the ground-placed branch so they get
                    // the farming controller rather than the general ground-placed one.
                    if (itemHolder.Item is ItemFarming)
                    {
                        this.SetCurrentItemController(this._farmingItemController);
                        this._currentItemController.ItemWasSelected(itemHolder);
                        return true;
                    }

                    this.SetCurrentItemController(this._groundplacedItemController);
                    this._currentItemController.ItemWasSelected(itemHolder);
                    return true;
                }
                else if (itemHolder.Item is ItemConstruction)
                {
                    this.SetCurrentItemController(this._constructionItemController);
                    this._currentItemController.ItemWasSelected(itemHolder);
                    return true;
                }
                else if (itemHolder.Item is ItemConstructionCustom)
                {
                    // Custom constructions use the same controller as regular constructions.
                    this.SetCurrentItemController(this._constructionItemController);
                    this._currentItemController.ItemWasSelected(itemHolder);
                    return true;
                }
                else if (itemHolder.Item is ItemConstructionPlan)
                {
                    this.SetCurrentItemController(this._constructionPlanItemController);
                    this._currentItemController.ItemWasSelected(itemHolder);
                }
            }
            return false;
        }

        /// <summary>
        /// Always reports a blueprint as handled, even when the craft panel rejects it; the stack
        /// is reduced and the blueprint recorded in the player's stats only when AddLearnedItem
        /// returns true.
        /// </summary>
        private bool UseBlueprint(ItemHolder itemHolder)
        {
            if (itemHolder.Item is ItemBlueprint)
            {
                ItemBlueprint bpItem = itemHolder.Item as ItemBlueprint;
                if (this._player.PlayerUiController.GameScreenView.CraftPanel.AddLearnedItem(FactoryManager.ItemBasePool.GetItem(bpItem.Item)))
                {
                    itemHolder.Amount -= 1;
                    this._player.PlayerStatsController.BlueprintsData.AddLearnedBlueprint(bpItem.Item);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Drops to empty hands when the quick-slot panel no longer has an active item but a
        /// controller still holds one.
        /// </summary>
        public void UpdateItem()
        {
            if (!this._player.PlayerUiController.GameScreenView.QuickSlotsPanel.HasActiveItem())
            {
                if (this._currentItemController.SelectedItem != null)
                {
                    this.SetEmptyHands();
                }
            }
        }

        /// <summary>
        /// This and the click methods below forward straight to the current controller, so they
        /// need one to be set.
        /// </summary>
        public void AttackClicked()
        {
            this._currentItemController.AttackClicked();
        }

        public void ReloadClicked()
        {
            this._currentItemController.ReloadClicked();
        }

        public void PlusClicked()
        {
            this._currentItemController.PlusClicked();
        }

        public void MinusClicked()
        {
            this._currentItemController.MinusClicked();
        }

        public void RotateClicked()
        {
            this._currentItemController.RotateClicked();
        }

        public void GridClicked(bool state)
        {
            this._currentItemController.GridClicked(state);
        }

        public void ShowItemMenuClicked()
        {
            this._currentItemController.ShowItemMenuClicked();
        }

        public void ReloadFinished()
        {
            this._currentItemController.ReloadFinished();
        }

        public BaseItemController GetCurrentItemController()
        {
            return this._currentItemController;
        }

        /// <summary>
        /// Remembers the outgoing controller and its selected item, then disables it. Only the
        /// empty controller is told its selection (null) here; every other caller must call
        /// ItemWasSelected itself. Setting the controller that is already current disables it and
        /// records it as its own previous one.
        /// </summary>
        private void SetCurrentItemController(BaseItemController itemController)
        {
            if (this._currentItemController != null)
            {
                this._prevSelectedItem = this._currentItemController.SelectedItem;
                this._previousItemController = this._currentItemController;
                this._currentItemController.DisableController();
            }

            this._currentItemController = itemController;
            if (this._currentItemController == this._emptyItemController)
            {
                this._emptyItemController.ItemWasSelected(null);
            }
        }

        /// <summary>
        /// Switches to the car controller, which uses the NoHands rig, with no item.
        /// </summary>
        public void SetCarHands()
        {
            this.SetCurrentItemController(this._carItemController);
            this._carItemController.ItemWasSelected(null);
        }

        /// <summary>
        /// Called on entering water: a held item not flagged for underwater use is put away.
        /// </summary>
        public void UnderwaterOn()
        {
            if (this._currentItemController.SelectedItem != null && !this._currentItemController.SelectedItem.Item.IsUsedUnderwater)
            {
                this.SetEmptyHands();
            }
        }

        public void SetEmptyHands()
        {
            this.SetCurrentItemController(this._emptyItemController);
        }

        public void DisableCurrentController()
        {
            this._currentItemController.DisableController();
        }

        public void EnableCurrentController()
        {
            this._currentItemController.EnableController();
        }

        /// <summary>
        /// The old item is captured before SetCurrentItemController overwrites it. Example: holding
        /// a pistol, then SetCarHands makes the pistol controller the previous one; calling this
        /// restores the pistol, and the car controller becomes the previous one.
        /// </summary>
        public void BackToPreviousItem()
        {
            var oldItem = this._prevSelectedItem;
            this.SetCurrentItemController(this._previousItemController);
            this._currentItemController.ItemWasSelected(oldItem);
        }

        /// <summary>
        /// The current controller is driven each frame with the frame delta, but only while the
        /// player camera is enabled.
        /// </summary>
        private void Update()
        {
            if (this._currentItemController != null && this._player.PlayerCameraFxController.PlayerCamera.enabled)
            {
                this._currentItemController.ManualUpdate(Time.deltaTime);
            }
        }

        /// <summary>
        /// The grab controller is selected with no item, and the grabbed object's transform is
        /// passed afterwards.
        /// </summary>
        public void GrabItem(GameObject grabGameObject)
        {
            this.SetCurrentItemController(this._grabItemController);
            this._grabItemController.ItemWasSelected(null);
            ((GrabItemController)this._grabItemController).SetGrabbedItem(grabGameObject.transform);
        }

        /// <summary>
        /// Ends a grab by sending an attack click to the grab controller; returns false and does
        /// nothing when no grab is active.
        /// </summary>
        public bool StopGrabItem()
        {
            if (this._currentItemController is GrabItemController)
            {
                this._currentItemController.AttackClicked();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Public callback with a firearm, two integers and an ammo item; this class only exposes
        /// it and never raises it.
        /// </summary>
        public Action<ItemFirearm, int, int, ItemAmmo> OnAmmoChange;
    }
}
