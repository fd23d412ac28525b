/*
 * Wraps the Google Play Games saved-game client so a SaveDataBundle can be loaded from, or written
 * to, a cloud slot the player picks. Loading goes LoadSavedGame → selection UI → LoadGame →
 * OpenSavedGame → ReadBinaryData, and the result is delivered through the one-shot OnSaveLoaded
 * event. Saving goes SaveGameWithSelection → selection UI → SlotToSaveGameSelected → SaveGame →
 * CommitSaveToCloud. Every step runs asynchronously inside platform callbacks. The static
 * _saveBundleMetadata records the last file opened or committed, and later commits write to that
 * file's name.
 */
using System;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Assets.Scripts.Controllers
{
    public class GooglePlaySavedGamesController
    {
        /// <summary>
        /// Raised after the selection UI reports a chosen slot, and after the caller's own callback
        /// has run.
        /// </summary>
        public static Action OnSaveGameSelected;

        /// <summary>
        /// Multicast. Handlers added by LoadSavedGame run once, after the next successful read, and
        /// then the event is cleared.
        /// </summary>
        public static Action<SaveDataBundle> OnSaveLoaded;

        /// <summary>
        /// Content serialized into a slot that has never been written, when CreateNewSave first
        /// initialises it.
        /// </summary>
        public static string LastSaveString;

        /// <summary>
        /// Instance property over a static field, so every controller instance sees the same
        /// bundle. A successful commit also replaces it.
        /// </summary>
        public SaveDataBundle CurrentSave
        {
            get { return _currentSaveBundle; }
            set { _currentSaveBundle = value; }
        }
        private static SaveDataBundle _currentSaveBundle;
        /// <summary>
        /// Metadata from the latest successful open or commit. CommitSaveToCloud reopens by its
        /// Filename, so it decides which cloud file a save overwrites.
        /// </summary>
        private static ISavedGameMetadata _saveBundleMetadata;

        /// <summary>
        /// Read by SaveGame for the player's stats, so Initialize must run before any save.
        /// </summary>
        private GameManager _gameManager;

        /// <summary>
        /// Held between SaveGameWithSelection and the asynchronous slot selection, which passes it
        /// on to SaveGame.
        /// </summary>
        private Action<bool> _onGameSavedAction;
        private bool _needToSaveGame = false;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        /// <summary>
        /// Shows UI for saved game slots selecting and returns selected saved game into arguments
        /// For "No" it creates new save game and returns it into arguments
        /// </summary>
        public void ShowSaveSystemUI(ILocalUser user, Action<SelectUIStatus, ISavedGameMetadata> callback, bool allowCreateNew = true, bool allowDelete = true)
        {
            // Upper bound on how many existing slots the platform UI lists.
            const uint maxNumToDisplay = 6;
            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            // When the client is null, only an error is logged and the callback is never invoked.
            if (savedGameClient != null)
            {
                savedGameClient.ShowSelectSavedGameUI(user.userName + "'s saves", maxNumToDisplay, allowCreateNew, allowDelete, delegate (SelectUIStatus status, ISavedGameMetadata saveGame)
                {
                    // Any other status returns here, so neither the callback nor
                    // OnSaveGameSelected learns about it.
                    if (status != SelectUIStatus.SavedGameSelected)
                    {
                        return;
                    }

                    if (callback != null)
                    {
                        callback(status, saveGame);
                    }

                    if (OnSaveGameSelected != null && status == SelectUIStatus.SavedGameSelected)
                    {
                        OnSaveGameSelected();
                    }
                });
            }
            else
            {
                Debug.LogError("Save Game client is null...");
            }
        }

        /// <summary>
        /// Writes a bundle built from LastSaveString into an opened slot. The played time is the
        /// slot's existing total plus whole seconds since the app started. For example, 10:00
        /// stored and realtimeSinceStartup 90.7 gives (int)90 seconds, so 11:30 is written.
        /// </summary>
        private static void CreateNewSave(ISavedGameMetadata save, Action<ISavedGameMetadata> saveCreatedCallback)
        {
            ISavedGameClient saveGame = PlayGamesPlatform.Instance.SavedGame;
            var metaDataBuild = new SavedGameMetadataUpdate.Builder()
                .WithUpdatedPlayedTime(save.TotalTimePlayed.Add(new TimeSpan(0, 0, (int)Time.realtimeSinceStartup)))
                .WithUpdatedDescription("Saved at " + System.DateTime.Now);
            var update = metaDataBuild.Build();
            var saveBundle = new SaveDataBundle(LastSaveString);
            saveGame.CommitUpdate(save, update, SaveDataBundle.ToByteArray(saveBundle), delegate (SavedGameRequestStatus status, ISavedGameMetadata game)
            {
                // On failure only the log line runs, so saveCreatedCallback, and any continuation
                // it carries, never executes.
                if (status == SavedGameRequestStatus.Success)
                {
                    _saveBundleMetadata = game;
                    if (saveCreatedCallback != null)
                    {
                        saveCreatedCallback(game);
                    }
                }

                Debug.Log("Creating new save finished with status :" + status);
            });
        }

        /// <summary>
        /// A null argument returns without a callback. An already-open save is passed straight to
        /// the callback without updating _saveBundleMetadata. Otherwise the file is opened by name,
        /// using a random "Save" name plus a seven-digit number when the filename is empty, and
        /// conflicts are resolved by longest playtime. A failed open never calls back.
        /// </summary>
        private static void OpenSavedGame(ISavedGameMetadata savedGame, Action<ISavedGameMetadata> callback)
        {
            if (savedGame == null)
            {
                return;
            }

            if (!savedGame.IsOpen)
            {
                var saveGame = PlayGamesPlatform.Instance.SavedGame;

                saveGame.OpenWithAutomaticConflictResolution(savedGame.Filename != string.Empty ? savedGame.Filename : "Save" + UnityEngine.Random.Range(1000000, 9999999), DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, delegate (SavedGameRequestStatus reqStatus, ISavedGameMetadata openedGame)
                {
                    if (reqStatus == SavedGameRequestStatus.Success)
                    {
                        _saveBundleMetadata = openedGame;
                        if (callback != null)
                        {
                            callback(_saveBundleMetadata);
                        }
                    }
                });
            }
            else
            {
                if (callback != null)
                {
                    callback(savedGame);
                }
            }
        }

        /// <summary>
        /// The handler is attached before the UI opens so the read in LoadGame can reach it. The UI
        /// is shown with creating and deleting slots disabled.
        /// </summary>
        public void LoadSavedGame(ILocalUser user, Action<SaveDataBundle> onSaveLoadedCallback)
        {
            if (onSaveLoadedCallback != null)
            {
                OnSaveLoaded += onSaveLoadedCallback;
            }

            ShowSaveSystemUI(user, LoadGame, false, false);
        }

        /// <summary>
        /// Static continuation of the selection UI during loading. A slot whose originally selected
        /// metadata has an empty or null description is treated as never written: it is first
        /// initialised by CreateNewSave, and LoadGame is then re-entered with the committed
        /// metadata. That metadata now carries a "Saved at" description, so the second pass reads
        /// it.
        /// </summary>
        private static void LoadGame(SelectUIStatus status, ISavedGameMetadata game)
        {
            if (status == SelectUIStatus.SavedGameSelected)
            {
                OpenSavedGame(game, delegate (ISavedGameMetadata openedGame)
                {
                    if (game.Description == null || game.Description == string.Empty)
                    {
                        CreateNewSave(openedGame, delegate (ISavedGameMetadata newlySavedGame)
                        { LoadGame(SelectUIStatus.SavedGameSelected, newlySavedGame); });
                    }
                    else
                    {
                        Debug.Log("Loading save from: " + openedGame.Filename + "\n" + openedGame.Description + "\nOpened = " + openedGame.IsOpen);
                        _saveBundleMetadata = openedGame;
                        ISavedGameClient saveGame = PlayGamesPlatform.Instance.SavedGame;
                        saveGame.ReadBinaryData(openedGame, delegate (SavedGameRequestStatus reqStatus, byte[] data)
                        {
                            Debug.Log("Reading save finished with status: " + reqStatus);

                            if (reqStatus == SavedGameRequestStatus.Success)
                            {
                                // Deserialises the bytes and keeps the bundle as the shared
                                // current save before notifying listeners.
                                SaveDataBundle bundle = SaveDataBundle.FromByteArray(data);
                                _currentSaveBundle = bundle;
                                if (OnSaveLoaded != null)
                                {
                                    OnSaveLoaded(bundle);
                                    // Cleared right after invocation, so each LoadSavedGame
                                    // subscription fires at most once.
                                    OnSaveLoaded = null;
                                }
                            }
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Stores the bundle and the callback in shared fields, then shows the UI with the default
        /// options, which allow creating and deleting slots.
        /// </summary>
        public void SaveGameWithSelection(SaveDataBundle file, Action<bool> callback)
        {
            CurrentSave = file;
            _needToSaveGame = true;
            _onGameSavedAction = callback;
            this.ShowSaveSystemUI(PlayGamesPlatform.Instance.localUser, SlotToSaveGameSelected);
        }

        /// <summary>
        /// Continuation of the selection UI during saving. An empty-description slot is first
        /// initialised from LastSaveString and then overwritten with CurrentSave, so the player's
        /// data is written after the initial bundle.
        /// </summary>
        private void SlotToSaveGameSelected(SelectUIStatus status, ISavedGameMetadata game)
        {
            if (status == SelectUIStatus.SavedGameSelected)
            {
                OpenSavedGame(game, delegate (ISavedGameMetadata openedGame)
                {
                    if (game.Description == null || game.Description == string.Empty)
                    {
                        CreateNewSave(openedGame, delegate (ISavedGameMetadata newlySavedGame)
                        { SaveGame(CurrentSave, _onGameSavedAction); });
                    }
                    else
                    {
                        SaveGame(CurrentSave, _onGameSavedAction);
                    }
                });
            }
        }

        /// <summary>
        /// "undefined" is used as the filename only when no metadata with a non-empty filename has
        /// been recorded yet.
        /// </summary>
        public void SaveGame(SaveDataBundle file, Action<bool> callback)
        {
            CommitSaveToCloud(file, "undefined", callback, _gameManager);
        }

        /// <summary>
        /// Reopens the target file, then folds the session time into the player's stats before
        /// committing. StartGameTime is reset to now, so the next save counts only the time after
        /// this one. For example, a session started at 12:00:00 and saved at 12:05:30 adds 330
        /// seconds. If the open fails, the callback is never invoked.
        /// </summary>
        private static void CommitSaveToCloud(SaveDataBundle file, string fileName, Action<bool> callback, GameManager gameManager)
        {
            ISavedGameClient saveGame = PlayGamesPlatform.Instance.SavedGame;
            saveGame.OpenWithAutomaticConflictResolution(_saveBundleMetadata != null && _saveBundleMetadata.Filename != string.Empty ? _saveBundleMetadata.Filename : fileName, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, delegate (SavedGameRequestStatus reqStatus, ISavedGameMetadata openedGame)
            {
                if (reqStatus == SavedGameRequestStatus.Success)
                {
                    _saveBundleMetadata = openedGame;
                    var metaDataBuild = new SavedGameMetadataUpdate.Builder();
                    var player = gameManager.LevelManager.Player;
                    var secondsThisSession = (int)(DateTime.Now.Subtract(player.PlayerStatsController.StartGameTime)).TotalSeconds;
                    // The stats are updated before CommitUpdate, so they change even if the commit
                    // later fails.
                    player.PlayerStatsController.TotalSecondsPlayed += secondsThisSession;
                    var newSecondsPlayed = player.PlayerStatsController.TotalSecondsPlayed;
                    player.PlayerStatsController.StartGameTime = DateTime.Now;
                    metaDataBuild = metaDataBuild.WithUpdatedPlayedTime(TimeSpan.FromSeconds(newSecondsPlayed)).WithUpdatedDescription("Saved game at " + System.DateTime.Now);
                    var update = metaDataBuild.Build();
                    // After a successful commit, the metadata and the current bundle are replaced.
                    // The callback receives true or false either way.
                    saveGame.CommitUpdate(_saveBundleMetadata, update, SaveDataBundle.ToByteArray(file), delegate (SavedGameRequestStatus status, ISavedGameMetadata game)
                    {
                        if (status == SavedGameRequestStatus.Success)
                        {
                            _saveBundleMetadata = game;
                            _currentSaveBundle = file;
                        }

                        if (callback != null)
                        {
                            callback(status == SavedGameRequestStatus.Success);
                        }
                    });
                }
            });
        }
    }
}
