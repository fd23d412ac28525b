/*
 * Initializes and shows the ammo widget and routes the reload button's clicks to the player's
 * input binder.
 */
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiWeaponViewHud : UiBaseWidget
    {
        // Unity references
        public UiAmmoWidget AmmoWidget;
        public GameObject ReloadButton;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The ammo widget gets the same GameManager this view was initialized with.
            AmmoWidget.Initialize(GameManager);
            AmmoWidget.Enable();
            
            UIEventListener.Get(ReloadButton).onClick +=
                GameManager.LevelManager.Player.InputController.InputPlayerBinder.ReloadButtonClicked;
        }
    }
}
