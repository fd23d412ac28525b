/*
 * Sleep dialog that offers to save and leave to the main menu or to open the in-game shop. It
 * closes itself on any frame in which the player's infection value is below 98.
 */
using Assets.Scripts.UI.UiBaseControllers;

namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    using UnityEngine;

    public class UiSleepView : UiBaseDialogView
    {
        public GameObject CloseWindowButton;
        public GameObject SaveAndExitButton;
        public GameObject OpenShopButton;

        protected override void OnInitialize()
        {
            UIEventListener.Get(SaveAndExitButton).onClick += SaveAndExitButtonClicked;
            UIEventListener.Get(OpenShopButton).onClick += OpenShopButtonClicked;
        }

        private void SaveAndExitButtonClicked(GameObject go)
        {
            GameManager.DataManager.SaveLoadManager.SaveGame();
            Close();

            OnExitClicked();
        }
		 
        private void OpenShopButtonClicked(GameObject go)
        {
            GameManager.DisplayManager.ShowDialogView("IngameShopDialogView");
        }

        private void OnExitClicked()
        {
            GameManager.LoadMainMenu();
            Close();
        }

        private void Update()
        {
            // Checked every frame, so the dialog stays open only while infection is at or above
            // 98; a value of 97.9 closes it on the next frame.
            if (GameManager.LevelManager.Player.PlayerStatsController.Infection.CurrentValue < 98f)
            {
                Close();
            }
        }

        private void CloseWindow(GameObject go)
        {
            Close();
        }
    }
}
