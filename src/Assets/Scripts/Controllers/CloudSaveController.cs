/*
 * Keeps one Google Play saved-games controller shared by every instance, plus a per-instance game
 * manager reference used for UI feedback. Initialize stores the manager and creates the shared
 * controller only while it is still null, so later instances reuse the first one. LoadGame and
 * Save have empty bodies. OnLevelSaved opens a warning dialog with a fixed success text through
 * the display manager.
 */
namespace Assets.Scripts.Controllers
{
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;


    using Ionic.Zlib;

    using UnityEngine;
    
    /// <summary>
    /// Contain logic cloud saves
    /// </summary>
    public class CloudSaveController : MonoBehaviour
    {
        #region Save/Load

        /// <summary>
        /// Static, so one saved-games controller is shared by every CloudSaveController; it is
        /// created only by the first Initialize that finds it null.
        /// </summary>
        private static GooglePlaySavedGamesController _googleCloudSaveSystem;

        #endregion

        #region Info fields

        private GameManager _gameManager;

        #endregion
        
        #region Public methods

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;

            // Only the first call creates and initializes the shared controller, with that
            // caller's game manager; later calls only replace _gameManager.
            if (_googleCloudSaveSystem == null)
            {
                _googleCloudSaveSystem = new GooglePlaySavedGamesController();
                _googleCloudSaveSystem.Initialize(_gameManager);
            }
        }

        /// <summary>
        /// Start Loading game choose platform
        /// </summary>
        public void LoadGame()
        {
        }

        public void Save()
        {
        }

        #endregion

        #region Private methods
        
        private void OnLevelSaved(bool success)
        {
            var dialogParameters = new Dictionary<string, object>
                                       {
                                           { "text", "ui-cloud_save_successful" },
                                           { "title", "ui-warning" }
                                       };
            // The dialog is created under the currently opened screen view; ShowDialogView returns
            // null and shows nothing when no screen view is open.
            _gameManager.DisplayManager.ShowDialogView("WarningDialog", dialogParameters);
        }
        #endregion
    }
}
