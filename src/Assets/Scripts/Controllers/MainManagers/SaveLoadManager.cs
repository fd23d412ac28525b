using Assets.Scripts.Controllers.MainManagers.GameReferences;
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.Models.StaticData;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers
{
    /// <summary>
    /// Saves, loads and starts a game. The save is kept as JSON in the user's SaveData
    /// (written with the user's data locally and to the game server)
    /// </summary>
    public class SaveLoadManager : MonoBehaviour
    {
        private GameManager _gameManager;
        private bool _isNewGame;

        /// <summary>
        /// The save of the game being played (last saved or loaded)
        /// </summary>
        public SaveModel GameWorldSaveModel { get; private set; }

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        /// <summary>
        /// Starts a new game (the saved progress is deleted)
        /// </summary>
        public void StartIntro()
        {
            _isNewGame = true;
            GameWorldSaveModel = new SaveModel { AllScenesSaveModel = new AllScenesSaveModel() };
            _gameManager.GameServerApi.User.SaveData = string.Empty;
            _gameManager.GameServerApi.SaveUser();
            LoadScene(GameSceneNames.MAIN_ISLAND_SCENE_NAME);
        }

        /// <summary>
        /// Loads the saved game (a new game when there is no save)
        /// </summary>
        public void LoadGame()
        {
            var references = _gameManager.ReferencesManager;
            var saveData = references.HaveSavedGameForDebug
                ? references.GetReference(ReferencesNames.SaveGameTest)
                : _gameManager.GameServerApi.User.SaveData;
            if (string.IsNullOrEmpty(saveData))
            {
                Debug.Log("No saved game, starting a new one");
                StartIntro();
                return;
            }

            _isNewGame = false;
            GameWorldSaveModel = new SaveModel(saveData);
            LoadScene(GameWorldSaveModel.PlayerSaveModel.CurrentScene);
        }

        /// <summary>
        /// Goes to another island of the game being played (saved before)
        /// </summary>
        public void TravelToScene(string sceneName)
        {
            _isNewGame = false;
            LoadScene(sceneName);
        }

        /// <summary>
        /// Sets up the loaded level: a new game or the saved one
        /// </summary>
        public void InitGameSaveData()
        {
            var levelManager = _gameManager.LevelManager;
            if (_isNewGame)
            {
                levelManager.SetNewGameSettings();
                levelManager.TransportManager.RefreshCarsData(true);
                return;
            }

            var player = levelManager.Player;
            var playerSaveModel = GameWorldSaveModel.PlayerSaveModel;
            var startPosition = player.CachedTransform.position;
            player.DataSerializationController.RestoreDataFromSaveModel(playerSaveModel);
            if (playerSaveModel.CurrentScene != levelManager.SelectedScene)
            {
                // came from another island: the player starts at the respawn position
                player.CachedTransform.position = startPosition;
                player.PlayerMovementController.ResetPrevPosition();
            }

            levelManager.RestoreFromModel(GameWorldSaveModel);
            levelManager.TransportManager.RefreshCarsData();
        }

        /// <summary>
        /// Saves the game being played
        /// </summary>
        /// <param name="onBed">The player saves sleeping on a bed</param>
        public void SaveGame(bool onBed = false)
        {
            if (_gameManager.CurrentGameState != GameState.LevelInitialized)
            {
                return;
            }

            var levelManager = _gameManager.LevelManager;
            var saveModel = new SaveModel();
            saveModel.AllScenesSaveModel = GameWorldSaveModel != null && GameWorldSaveModel.AllScenesSaveModel != null
                ? GameWorldSaveModel.AllScenesSaveModel
                : new AllScenesSaveModel();
            saveModel.PlayerSaveModel = levelManager.Player.DataSerializationController.GetModel();
            saveModel.PlayerSaveModel.OnBed = onBed;
            saveModel.PlayerSaveModel.CurrentScene = levelManager.SelectedScene;
            saveModel.AllScenesSaveModel.ScenesData[levelManager.SelectedScene] = levelManager.GetModel();
            GameWorldSaveModel = saveModel;

            _gameManager.GameServerApi.User.SaveData = saveModel.GetSerializedJson().ToString();
            _gameManager.GameServerApi.SaveUser();

            var socialManager = _gameManager.DataManager.SocialManager;
            socialManager.AchievementsController.SaveLocalAchievements();
            socialManager.RatingsController.SerializeRatings();
        }

        private void LoadScene(string sceneName)
        {
            if (_gameManager.CurrentGameState == GameState.LevelInitialized)
            {
                _gameManager.LevelManager.ClearAllSubmanagers();
            }

            _gameManager.SelectAndLoadScene(sceneName);
        }
    }
}
