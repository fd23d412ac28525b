/*
 * Shows the equipped firearm's ammo as loaded/total text, an ammo icon and a fill. It listens to
 * the equipment controller's ammo event, starts hidden, and hides again when an event carries no
 * firearm.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiAmmoWidget : UiBaseWidget
    {
        public UILabel AmmoLabel;
        public UISprite IconSprite;
        public UISprite FilledSprite;

        private PlayerViewController _playerViewController;
        private int _oldAmmoCount;

        protected override void OnInitialize()
        {
            _playerViewController = GameManager.LevelManager.Player;
            _playerViewController.PlayerEquipmentController.OnAmmoChange += OnAmmoChange;
            Disable();
        }

        private void OnAmmoChange(ItemFirearm weaponItem, int ammo, int fullAmmo, ItemAmmo ammoItem)
        {
            // A negative fullAmmo keeps the last known total, so only the loaded count changes.
            // E.g. events (5, 30) then (4, -1) show "5/30" then "4/30".
            if (fullAmmo >= 0)
            {
                _oldAmmoCount = fullAmmo;
            }

            if (weaponItem != null)
            {
                AmmoLabel.text = ammo + "/" + _oldAmmoCount;
                IconSprite.spriteName = ammoItem.Icon;
                GameHelper.SetSpriteSizeByHeight(IconSprite, 80, 80);

                // The fill is the loaded count over the magazine size, e.g. 4 of 12 gives about
                // 0.33.
                FilledSprite.fillAmount = ammo/(float) weaponItem.MaxAmmo;


                Enable();
            }
            else
            {
                Disable();
            }
        }

        private void OnDestroy()
        {
            _playerViewController.PlayerEquipmentController.OnAmmoChange -= OnAmmoChange;
        }
    }
}
