/*
 * In-game pause menu dialog. OnInitialize hooks the save, shop, respawn, exit and close buttons to
 * their handlers, then switches the screen to the empty HUD mode while the dialog is open.
 * Handlers that leave the dialog restore the earlier screen mode before closing it, so the HUD
 * comes back. The shop handler opens its dialog on top and leaves this one open. Saving first goes
 * through a confirmation dialog, and exit asks the game manager to load the main menu.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.MainMenuUi.MainMenuDialogs;
using Assets.Scripts.UI.UiBaseControllers;

namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    using UnityEngine;

    public class UiIngameOptionsView : UiBaseDialogView
    {
        public GameObject CloseWindowButton;
        public GameObject SaveButton;
        public GameObject ShopButton;
        public GameObject RespawnButton;
        public GameObject ExitButton;

        protected override void OnInitialize()
        {
            UIEventListener.Get(SaveButton).onClick += OnSaveClicked;
            UIEventListener.Get(ShopButton).onClick += OnShopClicked;
            UIEventListener.Get(RespawnButton).onClick += OnRespawnClicked;
            UIEventListener.Get(ExitButton).onClick += OnExitClicked;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
            // Set after the buttons are wired. The close, save and respawn paths undo it with
            // SwitchToPreviousScreenMode.
            CurrentScreen.SetScreenMode("HUD_Empty");
        }

        private void OnErrorLogButtonClicked(GameObject go)
        {
            GameManager.DisplayManager.ShowDialogView("ErrorsLogPanel");
            Close();
        }

        private void OnSaveClicked(GameObject go)
        {
            // The confirm dialog receives localization keys, not finished text, under the "text"
            // and "title" entries.
            var data = new Dictionary<string, object>();
            data.Add("text", "ui-overwrite_saved_game");
            data.Add("title", "ui-warning");
            // SaveGame runs only when the player confirms. Declining leaves this menu open and the
            // game unsaved.
            var view = GameManager.DisplayManager.ShowDialogView("ConfirmDialog", data);
            (view as UiConfirmDialogView).OnConfirm += SaveGame;
        }
        
        private void SaveGame()
        {
            GameManager.DataManager.SaveLoadManager.SaveGame();
            // Restored before Close, so the HUD mode set in OnInitialize does not outlive the
            // dialog.
            CurrentScreen.SwitchToPreviousScreenMode();
            Close();
        }
        
        private void RespawnCarClicked(GameObject go)
        {
            GameManager.LevelManager.TransportManager.RespawnCar();
            CurrentScreen.SwitchToPreviousScreenMode();
            Close();
        }

        private void OnShopClicked(GameObject go)
        {
            GameManager.DisplayManager.ShowDialogView("IngameShopDialogView");
        }
        
        private void OnHelpClicked(GameObject go)
        {
            GameManager.DisplayManager.ShowDialogView("GameHelpDialogView");
            Close();
        }

        private void OnRespawnClicked(GameObject go)
        {
            GameManager.LevelManager.Player.PlayerMovementController.RespawnController.Respawn();
            CurrentScreen.SwitchToPreviousScreenMode();
            Close();
        }

        private void OnExitClicked(GameObject go)
        {
            GameManager.LoadMainMenu();
        }

        public void OnAchievementsClicked(GameObject go)
        {
            GameManager.DataManager.SocialManager.AchievementsController.ShowUI();
        }

        private void OnRatingsClicked(GameObject go)
        {
            GameManager.DataManager.SocialManager.RatingsController.ShowUI();
        }
        
        private void OnCloseClicked(GameObject go)
        {
            CurrentScreen.SwitchToPreviousScreenMode();
            Close();
        }
    }
}
