/*
 * Main menu button panel that binds new game, continue, options and exit clicks to the game
 * manager's subsystems. Both game-starting paths push settings first, then either load the save
 * or, after a confirmation dialog, start the intro; each then closes the panel. Options opens a
 * dialog and asks the display manager for the HideMainMenuButtons screen mode, which the main menu
 * screen handles by hiding this panel.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.GameUi;
using Assets.Scripts.UI.MainMenuUi.MainMenuDialogs;
using Assets.Scripts.UI.MainMenuUi.MainMenuOthers;
using Assets.Scripts.UI.UiBaseControllers;

using UnityEngine;

namespace Assets.Scripts.UI.MainMenuUi
{
    public class UiMainMenuButtonsPanel : UiBasePanelView
    {
        public LanguageSelector LanguageWidget;

        public GameObject NewGameButton;
        public GameObject ContinueGameButton;
        public GameObject OptionsButton;
        public GameObject ExitButton;

        protected override void OnInitialize()
        {
            // The language widget needs the game manager before its own OnInitialize reads the
            // current language.
            LanguageWidget.Initialize(GameManager);

            UIEventListener.Get(NewGameButton).onClick = NewGameClicked;
            UIEventListener.Get(ContinueGameButton).onClick = ContinueGameClicked;
            UIEventListener.Get(OptionsButton).onClick = OptionsClicked;
            UIEventListener.Get(ExitButton).onClick = ExitClicked;
        }
   
        private void NewGameClicked(GameObject go)
        {
            GameManager.DataManager.SettingsManager.SendSettings();

            var dialogParams = new Dictionary<string, object>() { { "text", "ui-confirm_delete_progress" } , { "title" , "ui-warning" } };
            // StartNewGame is subscribed to the dialog's OnConfirm, so the intro starts only
            // through that confirm event.
            var dialog = GameManager.DisplayManager.ShowDialogView("ConfirmDialog", dialogParams);
            (dialog as UiConfirmDialogView).OnConfirm += StartNewGame;
        }

        private void ContinueGameClicked(GameObject go)
        {
            GameManager.DataManager.SettingsManager.SendSettings();
            ContinueGame();
        }

        private void ContinueGame()
        {
            GameManager.DataManager.SaveLoadManager.LoadGame();
            Close();
        }

        private void StartNewGame()
        {  
            GameManager.DataManager.SaveLoadManager.StartIntro();
            Close();
        }

        private void OptionsClicked(GameObject go)
        {
            GameManager.DisplayManager.ShowDialogView("MainMenuOptionsDialog");
            // Hides these buttons while the options dialog is up, via the screen's SetScreenMode.
            GameManager.DisplayManager.SetScreenViewMode("HideMainMenuButtons");
        }

        private void OnShopClicked(GameObject go)
        {
            GameManager.DisplayManager.ShowDialogView("IngameShopDialogView");
        }

        private void ExitClicked(GameObject go)
        {
            // Application.Quit has no effect inside the Unity editor.
            Application.Quit();
        }

        private void AchievementsClicked(GameObject go)
        {
            GameManager.DataManager.SocialManager.AchievementsController.ShowUI();
        }

        private void RatingsClicked(GameObject go)
        {
            GameManager.DataManager.SocialManager.RatingsController.ShowUI();
        }
    }
}
