/*
 * Base for controllers that act on the item in the player's hands. Initialize caches the player,
 * camera, equipment controller and hands controller from the GameManager, then calls
 * OnControllerInitialize. ItemWasSelected and DisableController switch the hands object on and off
 * and call the matching protected hooks. The input handlers and ManualUpdate are empty virtuals
 * for subclasses to override. ReduceItemAmount is the shared way to use up the held item and fall
 * back to empty hands when it runs out.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems {
    public class BaseItemController : MonoBehaviour {
        public ItemHolder SelectedItem { get; protected set; }

        protected GameManager GameManager;
        protected PlayerViewController Player;
        protected Camera PlayerCamera;
        protected PlayerEquipmentController EquipmentController;
        protected BaseHandsController HandsController;

        protected bool RunMode;

        /// <summary>
        /// Must be called before any other member, because every cached reference starts out null.
        /// </summary>
        public void Initialize(GameManager gameManager, BaseHandsController handsController) {
            GameManager = gameManager;
            Player = GameManager.LevelManager.Player;
            PlayerCamera = Player.PlayerCameraFxController.PlayerCamera;
            EquipmentController = Player.PlayerEquipmentController;
            HandsController = handsController;

            OnControllerInitialize();
        }

        /// <summary>
        /// Order matters: store the item, destroy the previous weapon, activate the hands and run
        /// OnControllerEnable, then OnItemWasSelected. This way subclass selection code sees
        /// SelectedItem set and the hands active.
        /// </summary>
        public void ItemWasSelected(ItemHolder itemHolder) {
            SelectedItem = itemHolder;
            HandsController.ClearHands();
            EnableController();
            OnItemWasSelected(itemHolder);
        }

        public void EnableController() {
            HandsController.gameObject.SetActive(true);
            OnControllerEnable();
        }

        /// <summary>
        /// Destroys the held weapon before the hands are deactivated, and SelectedItem is already
        /// null when OnControllerDisable runs.
        /// </summary>
        public void DisableController() {
            HandsController.ClearHands();
            SelectedItem = null;
            HandsController.gameObject.SetActive(false);
            OnControllerDisable();
        }

        /// <summary>
        /// Example: with Amount 1, using 1 leaves 0, so the item and the active quick slot are
        /// cleared, the panel refreshes, and empty hands are selected. With Amount 3, using 1
        /// leaves 2, so only the refresh happens.
        /// </summary>
        protected void ReduceItemAmount(int amount) {
            SelectedItem.Amount -= amount;
            if (SelectedItem.Amount <= 0) {
                SelectedItem = null;
                // The slot's holder is cleared before the ActiveSlotView reference is dropped; in
                // the reverse order the view could no longer be reached.
                Player.PlayerUiController.GameScreenView.QuickSlotsPanel.ActiveSlotView.ItemHolder = null;
                Player.PlayerUiController.GameScreenView.QuickSlotsPanel.ActiveSlotView = null;
            }

            Player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();

            //if after quick slot refresh item has been removed - select empty hands
            if (SelectedItem == null) {
                EquipmentController.SetEmptyHands();
            }
        }

        public virtual void AttackClicked() { }
        public virtual void ReloadClicked() { }
        public virtual void PlusClicked() { }
        public virtual void MinusClicked() { }
        public virtual void RotateClicked() { }
        public virtual void GridClicked(bool state) { }
        public virtual void ShowItemMenuClicked() { }
        public virtual void ReloadFinished() { }
        
        protected virtual void OnItemWasSelected(ItemHolder itemHolder) { }
        protected virtual void OnControllerInitialize() { }
        protected virtual void OnControllerEnable() { }
        protected virtual void OnControllerDisable() { }
        
        public virtual void ManualUpdate(float deltaTime) { }
    }
}
