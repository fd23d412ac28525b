/*
 * Keeps the scene's garden beds and caches plant and bed prefabs by name. Init must run first
 * because it creates the caches and the list that every other method uses. RefreshFarmingData
 * rebuilds saved beds through PlaceGardenBed. ItemPlaced registers beds the player sets down,
 * RemoveGardenBed drops destroyed ones, and GetItemsToSerialize turns the remaining list back into
 * save models.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.UI.GameUi;
using Assets.Scripts.UI.GameUi.GameInventory;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Farming
{
	public class FarmingManager : MonoBehaviour
	{
		private GameManager _gameManager;
		/// <summary>
		/// Failed loads are not cached, so a missing prefab is tried again on every call.
		/// </summary>
		private Dictionary<string, GameObject> _plantPrefabs;
		private Dictionary<string, GameObject> _gardenBedPrefabs;

		private List<GardenBedController> _gardenBeds;

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
			_plantPrefabs = new Dictionary<string, GameObject>();
			_gardenBedPrefabs = new Dictionary<string, GameObject>();
			_gardenBeds = new List<GardenBedController>();
		}

		/// <summary>
		/// Skips scenes with no save entry. For each bed, Init first gives it a fresh one-slot
		/// inventory and full strength, then the saved inventory replaces that. The plant is
		/// re-added with its saved start time, so growth continues by real elapsed time instead of
		/// restarting.
		/// </summary>
		public void RefreshFarmingData()
		{
			var saveLoader = _gameManager.DataManager.SaveLoadManager;
			var sceneName = _gameManager.LevelManager.SelectedScene;
			if (saveLoader.GameWorldSaveModel.AllScenesSaveModel.ScenesData.ContainsKey(sceneName))
			{
				var currentScene = saveLoader.GameWorldSaveModel.AllScenesSaveModel.ScenesData[sceneName];
				foreach (var bedSaveData in currentScene.GardenBeds)
				{
					var gardenBed = PlaceGardenBed(bedSaveData.Position, bedSaveData.Rotation, bedSaveData.BaseItemName);
					gardenBed.Init(_gameManager);
					var inventoryableThing = gardenBed.GetComponent<IInventoryThing>();
					if (bedSaveData.InventoryList != null && inventoryableThing != null)
					{
						var inventoryList = new List<Inventory>();
						foreach (var inventory in bedSaveData.InventoryList.InventoryList)
						{
							inventoryList.Add(inventory.BuildInventoryBase());
						}

						inventoryableThing.SetInventoryList(inventoryList);
					}

					if (!string.IsNullOrEmpty(bedSaveData.CurrentPlant))
					{
						gardenBed.AddPlantByName(bedSaveData.CurrentPlant, bedSaveData.StartTime);
					}

					// Set here so a later save writes the same key that GetGardenBedByName needs
					// on the next load.
					gardenBed.BaseItemName = bedSaveData.BaseItemName;
					_gardenBeds.Add(gardenBed);
				}
			}
		}

		/// <summary>
		/// The bed object already exists when this is called. The item's first name becomes the
		/// prefab key used when the bed is reloaded.
		/// </summary>
		public void ItemPlaced(ItemBase item, GameObject go)
		{
			var gardenBedController = go.GetComponent<GardenBedController>();
			gardenBedController.Init(_gameManager);
			gardenBedController.BaseItemName = item.Names[0];
			_gardenBeds.Add(gardenBedController);
			var baseIntertactive = go.GetComponent<IBaseInteractive>();
			if (baseIntertactive != null)
			{
				WorldObjectsPool.AddGroundPlacedItem(baseIntertactive, -1);
			}
		}

		/// <summary>
		/// Returns the controller without calling Init on it, so callers must initialize the bed
		/// themselves.
		/// </summary>
		public GardenBedController PlaceGardenBed(Vector3 position, Vector3 rotation, string gardenBedPrefabName)
		{
			var gardenBedRes = GetGardenBedByName(gardenBedPrefabName);
			var go = Instantiate(gardenBedRes);
			go.transform.position = position;
			go.transform.localEulerAngles = rotation;
			var gardenBedController = go.GetComponent<GardenBedController>();
			return gardenBedController;
		}

		public void RemoveGardenBed(GardenBedController gardenBed)
		{
			if (_gardenBeds.Contains(gardenBed))
				_gardenBeds.Remove(gardenBed);
		}

		public GameObject GetPlantByName(string plantName)
		{
			if (_plantPrefabs.ContainsKey(plantName))
			{
				return _plantPrefabs[plantName];
			}

			var loadPrefab = GameResourcesManager.LoadPrefabFromReference(plantName);

			if (loadPrefab != null)
			{
				_plantPrefabs[plantName] = loadPrefab;
				return loadPrefab;
			}

			return null;
		}

		/// <summary>
		/// The name is looked up as an ItemFarming in the item pool and its Prefab reference is
		/// what gets loaded. The cache key stays the item name.
		/// </summary>
		public GameObject GetGardenBedByName(string gardenBedName)
		{
			if (_gardenBedPrefabs.ContainsKey(gardenBedName))
			{
				return _gardenBedPrefabs[gardenBedName];
			}

			var item = FactoryManager.ItemBasePool.GetItem(gardenBedName) as ItemFarming;
			var loadPrefab = GameResourcesManager.LoadPrefabFromReference(item.Prefab);
			if (loadPrefab != null)
			{
				_gardenBedPrefabs[gardenBedName] = loadPrefab;
				return loadPrefab;
			}

			return null;
		}

		public List<GardenBedSaveModel> GetItemsToSerialize()
		{
			var res = new List<GardenBedSaveModel>();
			// Beds destroyed without going through RemoveGardenBed compare equal to null under
			// Unity's object equality and are skipped.
			foreach (var gardenBed in _gardenBeds)
			{
				if (gardenBed == null)
					continue;
				res.Add(gardenBed.GetModel());
			}

			return res;
		}
	}
}
