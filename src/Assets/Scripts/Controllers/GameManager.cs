/*
 * Boots the game from Start and then follows scene loads. Initialize subscribes to scene loads,
 * creates the money model, requests server time, builds a child object that holds the runtime
 * manager components, sets up the display manager and the server API, and starts loading
 * references. The rest of the start-up runs in the OnReferencesLoaded callback: it fills default
 * user settings, then adds the data, shop, level and sound managers while moving the loader bar,
 * and finally loads the main menu. OnSceneLoaded then sets CurrentGameState from the loaded
 * scene's name and runs either the main-menu setup or the level setup.
 */
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.MainManagers.GameReferences;
using Assets.Scripts.Models;
using Assets.Scripts.Models.GameSettings;
using Assets.Scripts.Network;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Controllers
{
	public class GameManager: MonoBehaviour
	{
		/// <summary>
		/// Chooses which branch LoadMainMenu takes. It is set to CoreScene once the managers exist,
		/// and OnSceneLoaded later sets it to MainMenu, IntroScene or LevelInitialized.
		/// </summary>
		public GameState CurrentGameState;

		public System.Action<int> OnSceneLoadComplete;

		/// <summary>
		/// Child object that every AddComponent call in this class targets. CreateScriptsCarrier
		/// must run before InitializeDisplayManager and LoadReferences, or they hit a null object.
		/// </summary>
		private GameObject _scriptsCarrier;

		public DisplayManager DisplayManager{ get; set; }
		public SoundManager SoundManager{ get; set; }
		public DataManager DataManager{ get; set; }
		public ParseRestGameServerApi GameServerApi{ get; private set; }
		public ReferencesManager ReferencesManager{ get; private set; }
		public LevelManager LevelManager{ get; set; }
		public ShopManager ShopManager{ get; set; }
		public GameMoney GameMoney{ get; private set; }

		private void Start()
		{
			Initialize();
		}

		private void Initialize()
		{
			// Subscribed first so that every later scene load reaches OnSceneLoaded, including the
			// main menu loaded at the end of start-up.
			SceneManager.sceneLoaded += OnSceneLoaded;
			GameMoney = new GameMoney(this);
			ServerTimeManager.GetServerTimeAsync();

			CreateScriptsCarrier();

			InitializeDisplayManager();

			// ParseRestGameServerApi is fetched, not added, so it must already sit on this same
			// GameObject.
			GameServerApi = GetComponent<ParseRestGameServerApi>();
			GameServerApi.Initialize(this);

			// Last step here; start-up goes on only when OnReferencesLoaded fires.
			LoadReferences();
		}

		private void CreateScriptsCarrier()
		{
			_scriptsCarrier = new GameObject("GameManagerScripts");
			// Parenting under this object means the added managers are destroyed together with it.
			_scriptsCarrier.transform.parent = transform;
			_scriptsCarrier.transform.position = Vector3.zero;
		}

		private void InitializeDisplayManager()
		{
			DisplayManager = _scriptsCarrier.AddComponent<DisplayManager>();
			DisplayManager.Initialize(this);

			// The bar starts at 0 here, and OnReferencesLoaded moves it through 0.8, 0.85, 0.9 and
			// 0.95.
			DisplayManager.LoaderScreen.SetProgressBarFillAmount(0f, "connection_to_server");
		}

		private void LoadReferences()
		{
			ReferencesManager = new ReferencesManager();
			ReferencesManager.Initialize(this);
			var referencesLoader = _scriptsCarrier.AddComponent<ReferencesLoader>();
			referencesLoader.Initialize(this);

			// The callback is attached before the load starts, so a completion cannot fire with no
			// handler.
			referencesLoader.OnReferencesLoaded = OnReferencesLoaded;

			referencesLoader.LoadReferences();
		}

		private void OnReferencesLoaded()
		{
			// Runs before any manager below is created, so User.Settings is filled by the time
			// they initialize.
			InitUserSettings();

			DisplayManager.LoaderScreen.ShowPlayerId(GameServerApi.User.UserName);
			DisplayManager.LoaderScreen.SetProgressBarFillAmount(0.8f, "creating_stones");

			DataManager = _scriptsCarrier.AddComponent<DataManager>();
			DataManager.Initialize(this);
			DisplayManager.LoaderScreen.SetProgressBarFillAmount(0.85f);
			ShopManager = _scriptsCarrier.AddComponent<ShopManager>();
			ShopManager.Initialize(this);

			DisplayManager.LoaderScreen.SetProgressBarFillAmount(0.9f);
			LevelManager = _scriptsCarrier.AddComponent<LevelManager>();
			LevelManager.Initialize(this);

			SoundManager = _scriptsCarrier.AddComponent<SoundManager>();
			SoundManager.Initialize(this);

			DisplayManager.LoaderScreen.SetProgressBarFillAmount(0.95f);

			// CoreScene makes LoadMainMenu take the delayed coroutine path.
			CurrentGameState = GameState.CoreScene;
			LoadMainMenu();
		}

		private void InitUserSettings()
		{
			// Only a user with no saved settings gets defaults: the "ios_default" preset combined
			// with the system language, stored as serialized JSON.
			if (GameServerApi.User.Settings == null)
			{
				var gameSettingPresets = ReferencesManager.GetReference(ReferencesNames.GameSettingsPresets);
				var jsonData = new JSONObject(gameSettingPresets);
				GameServerApi.User.Settings = new GameSettingsPreset(jsonData["ios_default"], SettingsManager.GetSystemLanguage()).GetSerializedJson();
			}
		}

		/// <summary>
		/// CoreScene loads the menu after a 0.5 s delay. LevelInitialized first clears the level
		/// submanagers and then loads at once. In MainMenu or IntroScene the call does nothing.
		/// </summary>
		public void LoadMainMenu()
		{
			switch (CurrentGameState)
			{
				case GameState.CoreScene:
					StartCoroutine(LoadMainSceneCoroutine());
					break;

				case GameState.LevelInitialized:
					LevelManager.ClearAllSubmanagers();
					SceneManager.LoadScene("MainMenuSceneNew", LoadSceneMode.Single);
					break;
			}
		}

		private System.Collections.IEnumerator LoadMainSceneCoroutine()
		{
			yield return new WaitForSeconds(0.5f);
			SceneManager.LoadScene("MainMenuSceneNew", LoadSceneMode.Single);
		}

		public void SelectAndLoadScene(string sceneToLoad)
		{
			LevelManager.SelectedScene = sceneToLoad;
			LoadLevelOnAsync(LevelManager.SelectedScene);
		}

		public void LoadLevelOnAsync(string levelName)
		{
			DisplayManager.LoaderScreen.LoadingBar.DisableTextLabel();

			// The async operation is handed to the loader screen instead of being awaited here.
			var asyncOperation = SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Single);
			DisplayManager.LoaderScreen.SetLoadLevelAsyncOperation(asyncOperation);
		}

		void OnSceneLoaded(UnityEngine.SceneManagement.Scene loadedScene, LoadSceneMode loadMode)
		{
			if (loadedScene.name == "MainMenuSceneNew")
			{
				// DataManager already exists here, because the first main-menu load is only
				// triggered after OnReferencesLoaded creates it.
				CurrentGameState = GameState.MainMenu;
				DataManager.SettingsManager.ApplyMainSettings();
				DisplayManager.InitializeMainMenu();
			}
			

			if (loadedScene.name == "GameIntroScene")
			{
				CurrentGameState = GameState.IntroScene;
			}


			// These three names are the level scenes. Save data and the level are initialized
			// before the test items are added and the player UI is linked, since those later steps
			// use LevelManager.Player.
			if (loadedScene.name == "FarmIsland" || loadedScene.name == "HarborIsland" || loadedScene.name == "LootIsland")
			{
				Controllers.SoundManager.Instance.StopMusic("main_theme_music", 0f);
				LevelManager.InitLevelAfterLevelSceneLoaded();
				DataManager.SaveLoadManager.InitGameSaveData();
				CurrentGameState = GameState.LevelInitialized;
				DataManager.GameTestingDataManager.EnableIfNeeded();
				DataManager.SettingsManager.ApplyInGameSettings();
				DisplayManager.InitializeGameMenu();
				LevelManager.Player.LinkPlayerUi();
			}
		}
	}
}
