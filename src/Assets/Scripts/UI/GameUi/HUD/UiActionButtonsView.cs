/*
 * Wires the HUD's attack, jump, use, pick-up and shop buttons straight to the player's input
 * binder. It shows the pick-up button only when there is an item to take, with that item's icon.
 * OnInitialize needs GameManager and the player to exist.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiActionButtonsView : UiBaseWidget
    {
        public GameObject AttackButton;
        public GameObject JumpButton;
        public ButtonController UseButton;
        public GameObject GetItemFromGroundButton;
        public GameObject ShopButton;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            var playerViewController = GameManager.LevelManager.Player;

            // Use is bound to onPress, so the binder receives both the press and the release with
            // a bool, unlike the click-only buttons below.
            UIEventListener.Get(UseButton.gameObject).onPress +=
                playerViewController.InputController.InputPlayerBinder.UseButtonPressed;

            UIEventListener.Get(AttackButton).onClick +=
                playerViewController.InputController.InputPlayerBinder.AttackButtonClicked;

            UIEventListener.Get(JumpButton).onClick +=
                playerViewController.InputController.InputPlayerBinder.JumpButtonClicked;

            UIEventListener.Get(GetItemFromGroundButton).onClick +=
                playerViewController.InputController.InputPlayerBinder.GetItemFromGroundClicked;

            UIEventListener.Get(ShopButton).onClick +=
                playerViewController.InputController.InputPlayerBinder.ShopButtonClicked;
        }


        /// <summary>
        /// A null item hides the pick-up button. Otherwise the button's ButtonController icon takes
        /// the item's icon and the button is shown.
        /// </summary>
        public void UpdateGetItemButton(ItemBase itemBase)
        {
            if (itemBase == null)
            {
                GetItemFromGroundButton.SetActive(false);
                return;
            }

            var btn = GetItemFromGroundButton.GetComponent<ButtonController>();
            btn.IconSprite.spriteName = itemBase.Icon;
            GetItemFromGroundButton.SetActive(true);
        }
    }
}
