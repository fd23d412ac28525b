/*
 * Wires the HUD's inventory, craft and auto-aim buttons to the player's input binder and tints the
 * auto-aim button to show its mode. OnInitialize must run before ChangeAutoAimModeButtonState
 * because it sets both tints. The player reference it caches is also what InventoryButtonClicked
 * reads.
 */
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiModeButtonsView : UiBaseWidget
    {
        // Unity references
        public GameObject InventoryButton;
        public GameObject CraftButton;
        public GameObject AutoAimButton;

        // private local variables
        private Controllers.Characters.PlayerControllers.PlayerViewController _player;
        private Color _aimActive;
        private Color _aimInactive;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // get player
            _player = GameManager.LevelManager.Player;

            // add listener to buttons
            UIEventListener.Get(InventoryButton).onClick += _player.InputController.InputPlayerBinder.InventoryButtonClicked;
            // Clicks go straight to the input binder, so the binder, not this view, decides what
            // each button does. The += keeps any handlers already attached to the button.
            UIEventListener.Get(AutoAimButton).onClick += _player.InputController.InputPlayerBinder.AutoAimButtonClicked;
            UIEventListener.Get(CraftButton).onClick += _player.InputController.InputPlayerBinder.CraftButtonClicked;

            // Both tints share alpha 100/255, about 0.39. The inactive tint is RGB (71, 209, 255)
            // and the active one is RGB (255, 40, 40).
            _aimInactive = new Color(71/255f,209/255f,1,100/255f);
            _aimActive = new Color(1,40/255f,40/255f,100/255f);
        }

        /// <summary>
        /// Opens the player panel with the craft_panel flag set, then refreshes the bag slots so
        /// they show the current contents.
        /// </summary>
        public void InventoryButtonClicked(GameObject go)
        {
            _player.PlayerUiController.GameScreenView.PlayerPanel.ShowWithParams(
                    new System.Collections.Generic.Dictionary<string, object> { { "craft_panel", true } });
            _player.PlayerUiController.GameScreenView.PlayerPanel.BagInventorySlotsPanel.Refresh();
        }

        public void ChangeAutoAimModeButtonState(bool newMode)
        {
            // true picks the active tint. The colour is applied to the button's background sprite,
            // not to the button object itself.
            AutoAimButton.GetComponent<Assets.Scripts.UI.UiHelpScripts.ButtonController>().BackgroundSprite.color = newMode ? _aimActive: _aimInactive; 
        }
    }
}
