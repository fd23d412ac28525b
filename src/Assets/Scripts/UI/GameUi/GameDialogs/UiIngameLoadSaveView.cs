/*
 * Small in-game dialog that either loads the saved game or goes back. Load shows the loader screen
 * with the user's name, starts LoadGame, then closes. Back only closes.
 */
namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    using Controllers;
    using UI.MainMenuUi.MainMenuOthers;
    using UiBaseControllers;
    using UnityEngine;

    public class UiIngameLoadSaveView : UiBaseDialogView
    {
        public UiMenuButton            LoadGameButton;
        public UiMenuButton            BackButton;

        protected override void OnInitialize()
        {
            // Plain assignment replaces any click handler already on the button instead of adding
            // another.
            UIEventListener.Get(LoadGameButton.gameObject).onClick = LoadGameButtonClicked;
            UIEventListener.Get(BackButton.gameObject).onClick = BackButtonClicked;
        }

        public void LoadGameButtonClicked(GameObject go)
        {
            GameManager.DisplayManager.LoaderScreen.Show();
            GameManager.DisplayManager.LoaderScreen.ShowPlayerId(GameManager.GameServerApi.User.UserName);
            GameManager.DataManager.SaveLoadManager.LoadGame();
            
            Close();
        }

        private void BackButtonClicked(GameObject go)
        {
            Close();
        }
    }
}
