/*
 * Builds the game's data services when the game manager calls Initialize, passing each one the
 * same GameManager through its own init method. Component managers go on a new child object named
 * DataScripts, and the others are plain objects. The steps run in a fixed order, so managers
 * created earlier already exist when later ones initialize. It also listens to Unity's log and
 * keeps every error and exception in GameErrors for the session.
 */
using Assets.Scripts.Controllers.Aanlytics;
using Assets.Scripts.Controllers.GiveawaySystem;
using Assets.Scripts.Controllers.MainManagers.ModelsManager;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.GameSettings;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers
{
    /// <summary>
    /// Контроллер данных пользователя
    /// </summary>
    public class DataManager : MonoBehaviour
    {
        private GameManager _gameManager;

        /// <summary>
        /// Child object created in Initialize that hosts the analytics, save/load and resources
        /// components; it must exist before InitializeAnalytics runs.
        /// </summary>
        private GameObject _dataScriptsGo;

        //Контролер адаптера аналитики
        public IAnalyticsAdapter Analytics;
        //Менеджер ресурсов и валют
        public GameResourcesManager ResourcesManager { get; private set; }
        //Менеджер сохранений и загрузок данных игры
        public SaveLoadManager SaveLoadManager;
        //Менеджер работы с соц. сетями
        public SocialManager SocialManager;
        //Менеджер настроек игры, таких как музыка, вибратор, и тд
        public SettingsManager SettingsManager { get; private set; }
        //Менеджер раздачи призов
        public GiveawayManager GiveawayManager { get; set; }
        public GameTestingDataManager GameTestingDataManager { get; private set; }
        //Менеджер данных ресурсов,характеристик и тд
        public PlayerCommonParameters CommonParameters { get; private set; }
        //Данные моделей устройств с процессорами
        public ModelsData ModelsData { get; set; }

        //Все ошибки которые произошли во время игры
        public System.Collections.Generic.List<GameErrorData> GameErrors;

        public static int RandomInt;

        /// <summary>
        /// Инициализация контроллера данных пользователя
        /// </summary>
        /// <param name="gameManager">Менеджер игры</param>
        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;

            _dataScriptsGo = new GameObject("DataScripts");
            _dataScriptsGo.transform.parent = transform;

            // Integer Random.Range excludes the upper bound, so the value lies between 4 and 101
            // inclusive and is rolled again on every Initialize call.
            RandomInt = UnityEngine.Random.Range(4, 102);

            SettingsManager = new SettingsManager();
            SettingsManager.Initialize(_gameManager);

            // A session is started only when the adapter reports its system prepared; otherwise
            // the adapter stays attached but no session is started here.
            if (InitializeAnalytics())
            {
                Analytics.StartSession();
            }

            CommonParameters = new PlayerCommonParameters();
            CommonParameters.Initialize(_gameManager);

            SaveLoadManager = _dataScriptsGo.AddComponent<SaveLoadManager>();
            SaveLoadManager.Init(_gameManager);

            // Unlike the other managers, this one is not created here; it must already sit on the
            // game manager's object or one of its children.
            SocialManager = _gameManager.gameObject.GetComponentInChildren<SocialManager>();
            SocialManager.Init(_gameManager);
            
            ResourcesManager = _dataScriptsGo.AddComponent<GameResourcesManager>();
            ResourcesManager.Init(_gameManager);

            GameTestingDataManager = new GameTestingDataManager();
            GameTestingDataManager.Initialize(_gameManager);

            // The list is created before subscribing to the log so the handler always has a list
            // to add to.
            GameErrors = new System.Collections.Generic.List<GameErrorData>();

            Application.logMessageReceived += ApplicationOnLogMessageReceived;
            
            ModelsData = new ModelsData();
            ModelsData.Initialize(_gameManager);
        }

        private void ApplicationOnLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            // Only Error and Exception entries are recorded; warnings, asserts and plain log
            // messages are ignored.
            if (type == LogType.Error || type == LogType.Exception)
            {
                var newError = new GameErrorData(type, condition, stackTrace);
                GameErrors.Add(newError);
            }
        }

        /// <summary>
        /// Иницилизация адаптера аналитики
        /// </summary>
        /// <returns></returns>
        private bool InitializeAnalytics()
        {
            Analytics = _dataScriptsGo.AddComponent<UnityAnalyticsAdapter>();
            return Analytics.PrepareAnalyticsSystem();
        }
    }
}
