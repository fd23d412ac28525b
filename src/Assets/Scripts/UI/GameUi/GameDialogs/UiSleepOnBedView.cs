/*
 * Dialog shown when sleeping on a bed: one button saves the game and returns to the main menu, the
 * other only closes the dialog.
 */
using Assets.Scripts.UI.UiBaseControllers;

namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    using UnityEngine;

    public class UiSleepOnBedView : UiBaseDialogView
    {
        public GameObject CloseWindowButton;
        public GameObject SaveAndExitButton;

        protected override void OnInitialize()
        {
            UIEventListener.Get(SaveAndExitButton).onClick += SaveAndExitButtonClicked;
            UIEventListener.Get(CloseWindowButton).onClick += CloseWindow;
        }

        private void SaveAndExitButtonClicked(GameObject go)
        {
            // The save is requested before the main menu load starts.
            GameManager.DataManager.SaveLoadManager.SaveGame(true);
            OnExitClicked();
        }

        private void OnExitClicked()
        {
            GameManager.LoadMainMenu();
            Close();
        }
        
        private void CloseWindow(GameObject go)
        {
            Close();
        }
    }
}
