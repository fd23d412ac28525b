/*
 * Owns the per-level gameplay managers and drives a level's loading, new-game setup, saving and
 * restoring. Initialize creates only the in-game event manager. Once the level scene is loaded,
 * InitLevelAfterLevelSceneLoaded spawns the player and builds the rest: most managers go onto a
 * ScriptsCarrier child object, and scene-placed ones are found with FindObjectOfType. After that,
 * SetNewGameSettings or RestoreFromModel prepares the world, GetModel gathers the scene's save
 * data from the same managers, and ClearAllSubmanagers tears the carrier down. Update forwards
 * frame time to GameSpaceManager once it exists.
 */
using UnityEngine;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.MainManagers.EventManager;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Airplanes;
using Assets.Scripts.Controllers.World.BaseBuildings;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Controllers.World.Loot;
using Assets.Scripts.Controllers.World.ResourceMining.MiningTrees;
using Assets.Scripts.Controllers.World.SpacePartitioning;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Controllers.WeaponControllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.Models.SaveModels;

namespace Assets.Scripts.Controllers.MainManagers
{
    public class LevelManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in InitLevelAfterLevelSceneLoaded. SetNewGameSettings and RestoreFromModel read
        /// it, so they must run after a level load.
        /// </summary>
        public PlayerViewController Player;
        public bool EnableDebug = false;
        private GameManager _gameManager;
        /// <summary>
        /// Parent of the components and child objects created for a level. Destroying it in
        /// ClearAllSubmanagers removes them all at once.
        /// </summary>
        private GameObject _scriptsCarrierGo;

        /// <summary>
        /// Set during level loading. The scene-placed managers (WorldGateController, both spawn
        /// zone aggregators, AirplaneManager and FishSpawnController) stay null when the scene has
        /// no such object, which is why callers check them.
        /// </summary>
        public ConstructionManager ConstructionManager { get; private set; }
        public BaseBuildingsManager BaseBuildingsManager { get; private set; }
        public GroundPlacedItemsManager GroundPlacedItemsManager { get; private set; }
        public TransportManager TransportManager { get; private set; }
        public AnimalsSpawnZonesAggregator AnimalsSpawnZonesAggregator { get; private set; }
        public ResourceSpawnZonesAgregator ResourceSpawnZonesAgregator { get; private set; }
        public WorldObjectsCreator WorldObjectsCreator { get; private set; }
        public TerrainTreeResourceSpawnManager TerrainTreeResourceSpawnManager { get; private set; }
        public PassingAirplaneManager AirplaneManager { get; private set; }
        public FarmingManager FarmingManager { get; private set; }
        public ElectricityManager ElectricityManager { get; private set; }
        public WorldController WorldController { get; private set; }
        public FishSpawnController FishSpawnController { get; private set; }
        public ArrowPoolController ArrowsPool { get; private set; }
        public GameSpaceManager GameSpaceManager { get; private set; }
        public SpawnPoolController SpawnPoolController { get; private set; }
        public InGameEventManager InGameEventManager { get; private set; }
        public ActivatedObjectsManager ActivatedObjectsManager { get; private set; }
        public WayPointController WayPointController { get; private set; }
        public WorldGateController WorldGateController { get; private set; }
        /// <summary>
        /// Used as the key into AllScenesSaveModel.ScenesData when restoring and written as
        /// SceneName by GetModel. Nothing in this class assigns it.
        /// </summary>
        public string SelectedScene { get; set; }

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;

            // Created before any level loads, while its Init runs later, at the end of
            // InitLevelAfterLevelSceneLoaded.
            CreateIngameEventManager();
        }

        private void CreateIngameEventManager()
        {
            GameObject instance = new GameObject("IngameEventManager");
            // Parented to this manager rather than to ScriptsCarrier, so ClearAllSubmanagers does
            // not destroy it.
            instance.transform.parent = transform;
            instance.transform.position = Vector3.zero;

            InGameEventManager = instance.AddComponent<InGameEventManager>();
        }

        private void Update()
        {
            // GameSpaceManager is null until a level has loaded. After the carrier is destroyed,
            // Unity's overloaded equality makes the destroyed component compare equal to null, so
            // ticking stops then too.
            if (GameSpaceManager != null)
            {
                GameSpaceManager.ManualUpdate(Time.deltaTime);
            }
        }

        private void LoadCurrentIslandObjects()
        {
            // The carrier must exist first, because every AddComponent call below targets it.
            CreateCarrierGo();

            // Components are added and initialized one at a time in this order, and each receives
            // the shared GameManager before the next is created.
            WorldController = _scriptsCarrierGo.AddComponent<WorldController>();
            WorldController.Init(_gameManager);

            FarmingManager = _scriptsCarrierGo.AddComponent<FarmingManager>();
            FarmingManager.Init(_gameManager);

            ElectricityManager = _scriptsCarrierGo.AddComponent<ElectricityManager>();
            ElectricityManager.Init(_gameManager);

            ConstructionManager = _scriptsCarrierGo.AddComponent<ConstructionManager>();
            ConstructionManager.Init(_gameManager);

            BaseBuildingsManager = _scriptsCarrierGo.AddComponent<BaseBuildingsManager>();
            BaseBuildingsManager.Initialize(_gameManager);

            WorldObjectsCreator = _scriptsCarrierGo.AddComponent<WorldObjectsCreator>();
            WorldObjectsCreator.Init(_gameManager);

            ArrowsPool = _scriptsCarrierGo.AddComponent<ArrowPoolController>();
            ArrowsPool.Initialize(_gameManager);

            SpawnPoolController = _scriptsCarrierGo.AddComponent<SpawnPoolController>();
            SpawnPoolController.Initialize(_gameManager);

            TerrainTreeResourceSpawnManager = _scriptsCarrierGo.AddComponent<TerrainTreeResourceSpawnManager>();
            TerrainTreeResourceSpawnManager.Init(_gameManager);

            ActivatedObjectsManager = _scriptsCarrierGo.AddComponent<ActivatedObjectsManager>();
            ActivatedObjectsManager.Init(_gameManager);

            WayPointController = _scriptsCarrierGo.AddComponent<WayPointController>();
            WayPointController.Init(_gameManager);

            InitializeGroundItemsController();
            InitializeTransportManager();

            // The remaining managers come from the loaded scene and are initialized only when
            // found.
            WorldGateController = FindObjectOfType<WorldGateController>();
            if (WorldGateController != null)
            {
                WorldGateController.Init(_gameManager);
            }

            ResourceSpawnZonesAgregator = FindObjectOfType<ResourceSpawnZonesAgregator>();
            if (ResourceSpawnZonesAgregator != null)
            {
                ResourceSpawnZonesAgregator.Init(_gameManager);
            }

            AnimalsSpawnZonesAggregator = FindObjectOfType<AnimalsSpawnZonesAggregator>();
            if (AnimalsSpawnZonesAggregator != null)
            {
                AnimalsSpawnZonesAggregator.Init(_gameManager);
            }

            AirplaneManager = FindObjectOfType<PassingAirplaneManager>();
            if (AirplaneManager != null)
            {
                AirplaneManager.Init(_gameManager);
            }

            // Grass density follows the current settings preset whenever the scene has an active
            // terrain.
            if (Terrain.activeTerrain != null)
            {
                Terrain.activeTerrain.detailObjectDensity = _gameManager.DataManager.SettingsManager.CurrentPreset.GrassAmount;
            }

            FishSpawnController = FindObjectOfType<FishSpawnController>();
            if (FishSpawnController != null)
            {
                FishSpawnController.Initialize(_gameManager);
            }

            // Created last, after every other manager has been initialized.
            InitializeGameSpaceManager();
        }

        /// <summary>
        /// Like the transport and ground-item helpers, this puts its manager on its own GameObject
        /// at the world origin under ScriptsCarrier, so the carrier's destruction takes it too.
        /// </summary>
        private void InitializeGameSpaceManager()
        {
            GameObject instance = new GameObject();
            instance.name = "GameSpaceManager";
            instance.transform.position = Vector3.zero;
            instance.transform.rotation = Quaternion.identity;

            GameSpaceManager = instance.AddComponent<GameSpaceManager>();
            instance.transform.parent = _scriptsCarrierGo.transform;

            GameSpaceManager.Initialize(_gameManager);
        }

        private void InitializeTransportManager()
        {
            GameObject instance = new GameObject();
            instance.name = "TransportManager";
            instance.transform.position = Vector3.zero;
            instance.transform.rotation = Quaternion.identity;

            TransportManager = instance.AddComponent<TransportManager>();
            TransportManager.Init(_gameManager);
            instance.transform.parent = _scriptsCarrierGo.transform;
        }

        private void InitializeGroundItemsController()
        {
            GameObject instance = new GameObject();
            instance.name = "GroundPlacedItemsManager";
            instance.transform.position = Vector3.zero;
            instance.transform.rotation = Quaternion.identity;

            GroundPlacedItemsManager = instance.AddComponent<GroundPlacedItemsManager>();
            instance.transform.parent = _scriptsCarrierGo.transform;
            GroundPlacedItemsManager.Initialize(_gameManager);
        }

        private void CreateCarrierGo()
        {
            _scriptsCarrierGo = new GameObject();
            _scriptsCarrierGo.name = "ScriptsCarrier";

            // Zero local position and rotation place the carrier exactly at this manager's
            // transform.
            _scriptsCarrierGo.transform.parent = gameObject.transform;
            _scriptsCarrierGo.transform.localPosition = Vector3.zero;
            _scriptsCarrierGo.transform.localRotation = Quaternion.identity;
        }

        //==========Load-save game functions==========

        public void InitLevelAfterLevelSceneLoaded()
        {
            // Must run after Initialize and after the level scene loads, because it looks up scene
            // objects and finally calls Init on the event manager created there.
            _gameManager.DataManager.Analytics.LogScreen("GameStart");

            // The scene needs an object named RespawnPosition. Without it, respawnPos is null and
            // reading its transform throws.
            GameObject respawnPos = GameObject.Find("RespawnPosition");
            GameObject newPlayer = GameResourcesManager.InstantiateFromReference("Player");
            newPlayer.transform.position = respawnPos.transform.position;
            newPlayer.transform.localRotation = Quaternion.identity;

            Player = newPlayer.GetComponent<PlayerViewController>();
            Player.Init(_gameManager);

            _gameManager.DataManager.SocialManager.RatingsController.DeserializeRatingsToModel();

            // The player exists before the island managers are built, and InGameEventManager is
            // initialized only after them.
            LoadCurrentIslandObjects();

            // Every water volume in the scene receives the preset's water quality.
            WaterVolumeController[] waterVolumeControllers = FindObjectsOfType<WaterVolumeController>();
            foreach (var waterVolumeController in waterVolumeControllers)
            {
                waterVolumeController.SetWaterQuality(_gameManager.DataManager.SettingsManager.CurrentPreset.WaterQuality);
            }

            InGameEventManager.Init(_gameManager);
        }

        public void ClearAllSubmanagers()
        {
            // Unity's Destroy takes effect at the end of the frame, and this also removes the
            // child managers parented under the carrier.
            Destroy(_scriptsCarrierGo);

            FarmingManager = null;
            ElectricityManager = null;
            ConstructionManager = null;
            WorldObjectsCreator = null;
            TerrainTreeResourceSpawnManager = null;
            GroundPlacedItemsManager = null;
            TransportManager = null;
            WorldController = null;
            FishSpawnController = null;
        }

        public SceneSaveModel GetModel()
        {
            // Every manager read here must exist, so this works only while a level is loaded.
            SceneSaveModel saveModel = new SceneSaveModel();
            saveModel.SceneName = SelectedScene;
            saveModel.Cars = TransportManager.GetItemsToSerialize();
            saveModel.GardenBeds = FarmingManager.GetItemsToSerialize();
            saveModel.GroundItems = GroundPlacedItemsManager.GetItemsToSerialize();
            saveModel.ConstructionObjects = ConstructionManager.GetSerializedConstructionObjects();
            saveModel.BaseSaveModels = ElectricityManager.GetItemsToSerialize();
            saveModel.BaseBuildings = BaseBuildingsManager.GetSerializedData();
            return saveModel;
        }

        public void SetNewGameSettings()
        {
            // Sets the start time of day before the start day, then refreshes the day data so both
            // values apply.
            WorldController.GameTimeController.SetCurrentCycleTime(_gameManager.DataManager.CommonParameters.StartGameCycleTime);
            WorldController.GameTimeController.SetCurrentGameDay(_gameManager.DataManager.CommonParameters.StartGameDay);
            WorldController.GameTimeController.UpdateDayData();

            if (AirplaneManager != null)
            {
                // A new game triggers airplane index 0.
                AirplaneManager.ActivateAirplane(0);
            }
            
            // Loot is spawned here, and also in RestoreFromModel, whenever the scene has a
            // LootManager.
            LootManager lootManager = FindObjectOfType<LootManager>();
            if (lootManager != null)
            {
                lootManager.Init(_gameManager);
                lootManager.SpawnLoot();
            }
            
            Player.SetNewGameSettings();
        }

        public void RestoreFromModel(SaveModel saveModel)
        {
            // Restores the saved day and cycle time, then advances game time by the real seconds
            // since the last login.
            WorldController.GameTimeController.SetCurrentGameDay(saveModel.PlayerSaveModel.CurrentGameDay);
            WorldController.GameTimeController.SetCurrentCycleTime(saveModel.PlayerSaveModel.CurrentCycleTime);
            WorldController.GameTimeController.AddRealTimeSeconds((int)Player.PlayerStatsController.TimeDiffSinceLastLogin.TotalSeconds);

            // Scene objects are restored only when the save has an entry for SelectedScene, and
            // each section is skipped when it is null.
            if (saveModel.AllScenesSaveModel.ScenesData.ContainsKey(SelectedScene))
            {
                SceneSaveModel levelSaveModel = saveModel.AllScenesSaveModel.ScenesData[SelectedScene];

                if (levelSaveModel.ConstructionObjects != null)
                {
                    ConstructionManager.RebuildMapConstructions(levelSaveModel.ConstructionObjects);
                }

                if (levelSaveModel.GroundItems != null)
                {
                    GroundPlacedItemsManager.PlaceSavedItems(levelSaveModel.GroundItems, _gameManager);
                }

                if (levelSaveModel.BaseSaveModels != null)
                {
                    ElectricityManager.RestoreFromModel(levelSaveModel.BaseSaveModels);
                }

                if (levelSaveModel.BaseBuildings != null)
                {
                    BaseBuildingsManager.RestoreFromSerializedData(levelSaveModel.BaseBuildings);
                }
            }

            if (AirplaneManager != null)
            {
                // Example: with a full cycle of 1200 seconds and 9600 seconds played, daysPlayed
                // is 8. That is even and above a saved LastAirDropDay of 6, so day 8 is recorded
                // and drop index 4 is activated. At 14400 seconds, day 12 gives index 6, which is
                // clamped to 5. Odd days trigger nothing.
                var daysPlayed = Mathf.FloorToInt(saveModel.PlayerSaveModel.TotalSecondsPlayed / WorldController.GameTimeController.GetFullCycleTime());
                if (saveModel.PlayerSaveModel.LastAirDropDay < daysPlayed && daysPlayed % 2 == 0)
                {
                    // The new drop day goes to the player's stats, while the check above reads the
                    // value from the save model.
                    Player.PlayerStatsController.LastAirDropDay = daysPlayed;
                    var dropIndex = daysPlayed / 2;
                    if (dropIndex > 5)
                        dropIndex = 5;
                    AirplaneManager.ActivateAirplane(dropIndex);
                }
            }
            
            // Farming data is refreshed after time and the scene's saved objects have been
            // restored.
            FarmingManager.RefreshFarmingData();
            
            LootManager lootManager = FindObjectOfType<LootManager>();
            if (lootManager != null)
            {
                lootManager.Init(_gameManager);
                lootManager.SpawnLoot();
            }
        }
    }
}
