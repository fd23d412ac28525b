/*
 * A placeable garden bed that grows one plant on a real-time clock. Its single inventory slot
 * holds both the seed to plant and the harvest. PlantSeed, or a saved plant on load, calls
 * AddPlantByName, which spawns plant models and sets the grow window. Update then calls
 * RefreshGrowTime every two seconds to scale the models, and once time is up and the slot is
 * empty, it replaces them with the final item. Enough damage removes the bed from FarmingManager
 * and destroys it, and GetModel captures its state for saving.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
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
	public class GardenBedController : MonoBehaviour, IBaseInteractive, IHitable, IInventoryThing
	{
		public PlantModel CurrentPlant;
		public DateTime PlantTime;
		public DateTime FinishGrowTime;
		public List<GameObject> PlantPlaces;
		public GameObject PlantPlaceCentral;
		public bool IsGrowUpFinished;

		public float StrengthPoints;
		public Inventory MainInventory = new Inventory();
		public bool OneTimeUse { get; set; }
		public GameObject MainGameObject { get; set; }
		public int GlobalId { get; set; }
		public string BaseItemName { get; set; }

		private float _maxHp;

		private GameManager _gameManager;
		private List<GameObject> _plantsGameObjects;

		/// <summary>
		/// Must run before any other member, since it creates the plant object list and the
		/// one-slot inventory that the slot 0 code relies on.
		/// </summary>
		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
			_plantsGameObjects = new List<GameObject>();
			MainGameObject = gameObject;
			MainInventory.Init(1);
			_maxHp = 100;
			StrengthPoints = _maxHp;
			Debug.LogWarning("Placed");
		}

		/// <summary>
		/// The same name is used as the prefab key and as the template key. A single plant goes on
		/// PlantPlaceCentral; otherwise one copy is made for each entry in PlantPlaces. An old
		/// plantTime, as on load, makes the first refresh show the grown size at once.
		/// </summary>
		public void AddPlantByName(string plantName, DateTime plantTime)
		{
			PlantTime = plantTime;
			var plant = _gameManager.LevelManager.FarmingManager.GetPlantByName(plantName);
			var currentPlant = ModelsManager.ModelsData.PlantTemplates[plantName];
			FinishGrowTime = PlantTime.AddHours(currentPlant.HoursToGrow);
			CurrentPlant = currentPlant;
			if (currentPlant.IsSingle)
			{
				var currentPlantInstance = Instantiate(plant);
				currentPlantInstance.transform.parent = PlantPlaceCentral.transform;
				currentPlantInstance.transform.localPosition = Vector3.zero;
				currentPlantInstance.transform.localScale = Vector3.one;
				_plantsGameObjects.Add(currentPlantInstance);
			}
			else
			{
				foreach (var plantPlace in PlantPlaces)
				{
					var currentPlantInstance = Instantiate(plant);
					currentPlantInstance.transform.parent = plantPlace.transform;
					currentPlantInstance.transform.localPosition = Vector3.zero;
					currentPlantInstance.transform.localScale = Vector3.one;
					_plantsGameObjects.Add(currentPlantInstance);
				}
			}

			RefreshGrowTime();
		}

		public void RefreshGrowTime()
		{
			if (CurrentPlant == null)
				return;
			var growDiff = DateTime.Now.Subtract(PlantTime);
			// coeff is the fraction of the grow time that has passed. With HoursToGrow 2 and 60
			// minutes elapsed it is 0.5, so the models sit midway between StartSize and EndSize.
			var coeff = (float)(growDiff.TotalMinutes / (CurrentPlant.HoursToGrow * 60.0f));
			if (coeff <= 1.0f)
			{
				var newScale = CurrentPlant.StartSize + (CurrentPlant.EndSize - CurrentPlant.StartSize) * coeff;
				foreach (var plantGo in _plantsGameObjects)
				{
					plantGo.transform.localScale = newScale;
				}

				if (IsGrowUpFinished)
					IsGrowUpFinished = false;
			}
			else if (!IsGrowUpFinished && MainInventory.Slots[0].PlacedItem == null)
			{
				// Harvest runs once and waits while slot 0 holds anything, such as leftover seeds.
				// It then destroys the models, puts FinalItemAmount of FinalItemName in the slot
				// and sets IsGrowUpFinished. Clearing CurrentPlant makes later refreshes return
				// early.
				_gameManager.LevelManager.Player.PlayerStatsController.Ratings.PlayerFarmed += 1;
				var itemHolder = FactoryManager.ItemHolderFactory.GetItem(CurrentPlant.FinalItemName, CurrentPlant.FinalItemAmount);
				foreach (var plantGo in _plantsGameObjects)
				{
					Destroy(plantGo);
				}

				_plantsGameObjects.Clear();
				CurrentPlant = null;
				MainInventory.Slots[0].PlacedItem = itemHolder;
				MainInventory.ChangedAndNeedsRefresh = true;
				CurrentPlant = null;
				IsGrowUpFinished = true;
			}
		}

		public bool Use(PlayerViewController pvc = null)
		{
			var player = _gameManager.LevelManager.Player;
			var playerPanel = player.PlayerUiController.GameScreenView.PlayerPanel;
			playerPanel.ShowWithParams(new Dictionary<string, object> { { "garden_bed_panel", this } });
			MainInventory.ChangedAndNeedsRefresh = true;
			return true;
		}

		/// <summary>
		/// Uses one seed from slot 0 and plants its BasePlant starting now. The slot is cleared
		/// when its amount reaches zero, and anything that is not a seed is ignored.
		/// </summary>
		public void PlantSeed()
		{
			var mainInventorySlot = MainInventory.Slots[0];
			if (mainInventorySlot.PlacedItem != null && mainInventorySlot.PlacedItem.Item is ItemSeed && mainInventorySlot.PlacedItem.Amount > 0)
			{
				var plantSeedItem = mainInventorySlot.PlacedItem.Item as ItemSeed;
				AddPlantByName(plantSeedItem.BasePlant, DateTime.Now);
				mainInventorySlot.PlacedItem.Amount -= 1;
				if (mainInventorySlot.PlacedItem.Amount <= 0)
					MainInventory.Slots[0].PlacedItem = null;
				MainInventory.ChangedAndNeedsRefresh = true;
			}
		}

		public bool IsUsing()
		{
			return false;
		}

		private float _updateTimer;

		/// <summary>
		/// _updateTimer starts at zero, so the first frame refreshes growth right away.
		/// </summary>
		private void Update()
		{
			_updateTimer -= Time.deltaTime;
			if (_updateTimer <= 0)
			{
				_updateTimer = 2;
				RefreshGrowTime();
			}
		}

		/// <summary>
		/// Each hit removes the item's DamagePoints. At zero or below, the bed removes itself from
		/// FarmingManager and is destroyed.
		/// </summary>
		public void Hit(ItemBase item, float damageCoeff)
		{
			StrengthPoints -= item.DamagePoints;
			if (StrengthPoints <= 0)
				SelfDestroy();
		}

		public MaterialType GetMaterialType()
		{
			return MaterialType.Meat;
		}

		public float GetHp()
		{
			return StrengthPoints;
		}

		public bool NeedShowDamage()
		{
			return true;
		}

		public void SetMaxHp(float newHp)
		{
			StrengthPoints = newHp;
		}

		public float GetMaxHp()
		{
			return _maxHp;
		}

		public List<Inventory> GetInventoryList()
		{
			var res = new List<Inventory>();
			res.Add(MainInventory);
			return res;
		}

		/// <summary>
		/// Replaces MainInventory with the first list entry; a null or empty list keeps the current
		/// one.
		/// </summary>
		public void SetInventoryList(List<Inventory> inventoryList)
		{
			if (inventoryList != null && inventoryList.Count > 0)
			{
				MainInventory = inventoryList[0];
			}
		}

		private void SelfDestroy()
		{
			_gameManager.LevelManager.FarmingManager.RemoveGardenBed(this);
			Destroy(gameObject);
		}

		/// <summary>
		/// An empty CurrentPlant string tells RefreshFarmingData not to replant. After a harvest,
		/// the bed is saved this way with the harvested item in its inventory.
		/// </summary>
		public GardenBedSaveModel GetModel()
		{
			var trans = transform;
			var gardenBedSM = new GardenBedSaveModel();
			gardenBedSM.CurrentPlant = CurrentPlant == null ? string.Empty : CurrentPlant.PlantName;
			gardenBedSM.StartTime = PlantTime;
			gardenBedSM.BaseItemName = BaseItemName;
			gardenBedSM.Position = trans.position;
			gardenBedSM.Rotation = trans.localEulerAngles;
			gardenBedSM.InventoryList = new InventoryBaseListSaveModel(GetInventoryList());
			return gardenBedSM;
		}
	}
}
