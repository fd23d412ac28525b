/*
 * Runs the construction HUD. The plus, minus, rotate and grid buttons forward to the player's
 * equipment controller. The grid button also toggles a local grid flag and colours its background
 * red when on and translucent blue when off. Grid mode starts on, so the first click sends false.
 * The plus/minus pair and the grid button can be shown or hidden separately.
 */
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiConstructionButtonsView : UiBaseWidget
    {
        public GameObject MinusButton;
        public GameObject PlusButton;
        public GameObject RotateItemButton;
        public GameObject GridButton;

        private Color _gridActive;
        private Color _gridInactive;
        private bool _gridMode;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(PlusButton).onClick += PlusButtonClicked;
            UIEventListener.Get(MinusButton).onClick += MinusButtonClicked;
            UIEventListener.Get(RotateItemButton).onClick += RotateItemButtonClicked;
            UIEventListener.Get(GridButton).onClick += GridButtonClicked;
            _gridMode = true;
            // Both colours are semi-transparent (alpha 100/255): blue marks grid off and red marks
            // grid on.
            _gridInactive = new Color(71/255f, 209/255f, 1f, 100/255f);
            _gridActive = new Color(255/255f, 40/255f, 40/255f, 100/255f);
            GridButton.GetComponent<ButtonController>().BackgroundSprite.color = !_gridMode
                ? _gridInactive
                : _gridActive;
        }

        /// <summary>
        /// Shows both buttons together; the method below hides them as a pair.
        /// </summary>
        public void EnablePlusMinusButton()
        {
            PlusButton.SetActive(true);
            MinusButton.SetActive(true);
        }

        public void DisalbePlusMinusButton()
        {
            PlusButton.SetActive(false);
            MinusButton.SetActive(false);
        }

        /// <summary>
        /// Only shows or hides the grid button; _gridMode keeps its value.
        /// </summary>
        public void SetGridState(bool isEnabled)
        {
            GridButton.SetActive(isEnabled);
        }

        private void PlusButtonClicked(GameObject go)
        {
            GameManager.LevelManager.Player.PlayerEquipmentController.PlusClicked();
        }

        private void MinusButtonClicked(GameObject go)
        {
            GameManager.LevelManager.Player.PlayerEquipmentController.MinusClicked();
        }

        private void RotateItemButtonClicked(GameObject go)
        {
            GameManager.LevelManager.Player.PlayerEquipmentController.RotateClicked();
        }

        private void GridButtonClicked(GameObject go)
        {
            // The flag is flipped first, so the controller receives the new state. E.g. from the
            // initial on state, the first click passes false and the background turns blue.
            _gridMode = !_gridMode;
            GameManager.LevelManager.Player.PlayerEquipmentController.GridClicked(_gridMode);
            GridButton.GetComponent<ButtonController>().BackgroundSprite.color = !_gridMode
                ? _gridInactive
                : _gridActive;
        }
    }
}
