/*
 * Converts the player's state to and from a PlayerSaveModel. GetModel captures time of day,
 * position, rotation, total play time, four vital stats, eight skills, the active craft, the
 * inventory and learned blueprints. It also adds the current session to TotalSecondsPlayed and
 * restarts the session clock, so saving twice never counts the same seconds twice.
 * RestoreDataFromSaveModel writes the same data back, uses the time since logout to refresh energy
 * and resumes a saved craft through the craft controller. A skill missing from the save keeps its
 * current value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts.Models;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
	public class PlayerDataSerializationController
	{
		private GameManager _gameManager;
		private PlayerViewController _player;

		public PlayerDataSerializationController(GameManager gameManager)
		{
			_gameManager = gameManager;
			_player = gameManager.LevelManager.Player;
		}

		public PlayerSaveModel GetModel()
		{
			var model = new PlayerSaveModel();
			// Version stamp written into every save.
			model.SaveVersion = 1;
			// Local wall-clock time at logout; restore subtracts it from the current time to get
			// the offline duration.
			model.LogoutTs = DateTime.Now;
			model.CurrentCycleTime =
				_gameManager.LevelManager.WorldController.GameTimeController.GetCurrentCycleTime();
			model.CurrentGameDay = _gameManager.LevelManager.WorldController.GameTimeController.GetCurrentGameDay();
			Vector3 position = _player.CachedTransform.localPosition;
			// While the player is in a car, the car's exit point is saved instead of the player's
			// own position, so loading places the player beside the car; rotation still comes from
			// the player.
			if (_player.WorldInteractionController.CarController != null)
			{
				position = _player.WorldInteractionController.CarController.ExitPoint.transform.position;
			}

			model.Position = position;
			model.Rotation = _player.CachedTransform.localEulerAngles;
			// Seconds since the session clock started, truncated (e.g. 125.7 becomes 125), are
			// added to the total; the clock is then reset to now, so the next save counts only the
			// time after this one.
			var currentSessionTime = (int)(DateTime.Now.Subtract(_player.PlayerStatsController.StartGameTime)).TotalSeconds;
			_player.PlayerStatsController.TotalSecondsPlayed += currentSessionTime;
			model.TotalSecondsPlayed = _player.PlayerStatsController.TotalSecondsPlayed;
			_player.PlayerStatsController.StartGameTime = DateTime.Now;
			model.LastAirDropDay = _player.PlayerStatsController.LastAirDropDay;

			// Save keys are lowercase while the in-game stat dictionary uses capitalised keys;
			// restore maps them back the same way.
			model.Stats = new Dictionary<string, float>()
			{
				{"health", _player.PlayerStatsController.Stats["Health"].CurrentValue},
				{"hunger", _player.PlayerStatsController.Stats["Hunger"].CurrentValue},
				{"thirst", _player.PlayerStatsController.Stats["Thirst"].CurrentValue},
				{"infection", _player.PlayerStatsController.Stats["Infection"].CurrentValue}
			};

			model.Skills = new Dictionary<string, float>()
			{
				{
					"Strength", 
					_player.PlayerStatsController.Skills.UpgradableStats["Strength"].CurrentValue
				},
				{
					"Agility",
					_player.PlayerStatsController.Skills.UpgradableStats["Agility"].CurrentValue
				},
				{
					"Luck",
					_player.PlayerStatsController.Skills.UpgradableStats["Luck"].CurrentValue
				},
				{
					"Medical",
					_player.PlayerStatsController.Skills.UpgradableStats["Medical"].CurrentValue
				},
				{
					"Craft",
					_player.PlayerStatsController.Skills.UpgradableStats["Craft"].CurrentValue
				},
				{
					"Electronics",
					_player.PlayerStatsController.Skills.UpgradableStats["Electronics"].CurrentValue
				},
				{
					"Mechanics",
					_player.PlayerStatsController.Skills.UpgradableStats["Mechanics"].CurrentValue
				},
				{
					"Farming",
					_player.PlayerStatsController.Skills.UpgradableStats["Farming"].CurrentValue
				}
			}; 

			// A craft model is written even when nothing is crafting, so restore can test ItemName
			// rather than null; the start time is stored as an invariant-culture string and parsed
			// back with the same culture.
			model.CurrentCraft = new CurrentCraftSaveModel();
			if (_player.CraftController.CurrentCraft != null)
			{
				model.CurrentCraft.ItemName = _player.CraftController.CurrentCraft.ItemName;
				model.CurrentCraft.ItemAmount = _player.CraftController.CurrentCraft.ItemAmount;
				model.CurrentCraft.StartCraftTime = _player.CraftController.CurrentCraft.StartTime.ToString(CultureInfo.InvariantCulture);
			}
			model.PlayerInventory = _player.InventoryController.PlayerInventory.GetModel();
			model.LearnedBlueprints = new ListItemBaseSaveModel(
				_player.PlayerStatsController.BlueprintsData.LearnedBlueprints);
			return model;
		}

		public void RestoreDataFromSaveModel(PlayerSaveModel saveModel)
		{
			// Offline time is kept on the stats controller and also passed to the energy refresh
			// below.
			var timeDiffFromLastLogin = (DateTime.Now.Subtract(saveModel.LogoutTs));
			_player.PlayerStatsController.TimeDiffSinceLastLogin = timeDiffFromLastLogin;
			_player.PlayerStatsController.StartGameTime = DateTime.Now;
			_player.PlayerStatsController.TotalSecondsPlayed = saveModel.TotalSecondsPlayed;
			_player.PlayerStatsController.LastAirDropDay = saveModel.LastAirDropDay;
			// Counts whole day cycles in total play time, e.g. 7500 s with a 1200 s cycle floors
			// to 6 days.
			_player.PlayerStatsController.TotalInGameDays = Mathf.FloorToInt(saveModel.TotalSecondsPlayed /
				_gameManager.LevelManager.WorldController.GameTimeController.GetFullCycleTime());

			_player.CachedTransform.localPosition = saveModel.Position;
			// RotationX is shifted by the yaw difference before the transform changes, so the
			// movement controller's accumulated yaw matches the restored facing; ResetPrevPosition
			// then restarts its position-change tracking from the new spot.
			_player.PlayerMovementController.RotationX += saveModel.Rotation.y - _player.CachedTransform.localEulerAngles.y;
			_player.CachedTransform.localEulerAngles = saveModel.Rotation;
			_player.PlayerMovementController.ResetPrevPosition();

			_player.PlayerStatsController.Stats["Health"].CurrentValue = saveModel.Stats["health"];
			_player.PlayerStatsController.Stats["Hunger"].CurrentValue = saveModel.Stats["hunger"];
			_player.PlayerStatsController.Stats["Thirst"].CurrentValue = saveModel.Stats["thirst"];
			_player.PlayerStatsController.Stats["Infection"].CurrentValue = saveModel.Stats["infection"];
			// Each skill is restored only when the save contains it.
			if (saveModel.Skills.ContainsKey("Strength"))
			{
				_player.PlayerStatsController.Skills.UpgradableStats["Strength"].CurrentValue = saveModel.Skills["Strength"];	
			}
			if (saveModel.Skills.ContainsKey("Agility"))
			{
				_player.PlayerStatsController.Skills.UpgradableStats["Agility"].CurrentValue = saveModel.Skills["Agility"];	
			}
			if (saveModel.Skills.ContainsKey("Luck"))
			{
				_player.PlayerStatsController.Skills.UpgradableStats["Luck"].CurrentValue = saveModel.Skills["Luck"];	
			}
			if (saveModel.Skills.ContainsKey("Medical"))
			{
				_player.PlayerStatsController.Skills.UpgradableStats["Medical"].CurrentValue = saveModel.Skills["Medical"];	
			}
			if (saveModel.Skills.ContainsKey("Craft"))
			{
				_player.PlayerStatsController.Skills.UpgradableStats["Craft"].CurrentValue = saveModel.Skills["Craft"];	
			}
			if (saveModel.Skills.ContainsKey("Electronics"))
			{
				_player.PlayerStatsController.Skills.UpgradableStats["Electronics"].CurrentValue = saveModel.Skills["Electronics"];	
			}
			if (saveModel.Skills.ContainsKey("Mechanics"))
			{
				_player.PlayerStatsController.Skills.UpgradableStats["Mechanics"].CurrentValue = saveModel.Skills["Mechanics"];	
			}
			if (saveModel.Skills.ContainsKey("Farming"))
			{
				_player.PlayerStatsController.Skills.UpgradableStats["Farming"].CurrentValue = saveModel.Skills["Farming"];	
			}
						
			_player.PlayerStatsController.RefreshPlayerEnergy(timeDiffFromLastLogin, saveModel.OnBed);

			// Slots are copied by index up to the saved slot count, so the live inventory needs at
			// least that many slots; an empty saved slot leaves the live slot as it is. The same
			// holds for quick slots and equipment below.
			for (int i = 0; i < saveModel.PlayerInventory.BagInventorySaveModel.SlotAmount; ++i)
			{
				ItemHolderSaveModel itemSaveModel = saveModel.PlayerInventory.BagInventorySaveModel.Slots[i].PlacedItem;
				if (itemSaveModel != null)
				{
					_player.InventoryController.PlayerInventory.BagInventory.Slots[i].PlacedItem
						= ItemHolderFactory.GetItem(itemSaveModel);
				}
			}

			for (int i = 0; i < saveModel.PlayerInventory.QuickSlotsInventorySaveModel.SlotAmount; ++i)
			{
				ItemHolderSaveModel itemSaveModel = saveModel.PlayerInventory.QuickSlotsInventorySaveModel.Slots[i].PlacedItem;
				if (itemSaveModel != null)
				{
					_player.InventoryController.PlayerInventory.QuickSlots.Slots[i].PlacedItem
						= ItemHolderFactory.GetItem(itemSaveModel);
				}
			}

			for (int i = 0; i < saveModel.PlayerInventory.EquipmentInventorySaveModel.SlotAmount; ++i)
			{
				ItemHolderSaveModel itemSaveModel = saveModel.PlayerInventory.EquipmentInventorySaveModel.Slots[i].PlacedItem;
				if (itemSaveModel != null)
				{
					_player.InventoryController.PlayerInventory.EquipmentInventory.Slots[i].PlacedItem
						= ItemHolderFactory.GetItem(itemSaveModel);
				}
				
			}

			// The craft resumes with the default speed coefficient of 1.
			if (!string.IsNullOrEmpty(saveModel.CurrentCraft.ItemName))
			{
				_player.CraftController.ResumeOldCraft(saveModel.CurrentCraft.ItemName, saveModel.CurrentCraft.ItemAmount,
					DateTime.Parse(saveModel.CurrentCraft.StartCraftTime, CultureInfo.InvariantCulture));
			}

			// Only item names are taken from the saved blueprints; a missing list results in an
			// empty list being set.
			var learnedBlueprints = new List<string>();
			if (saveModel.LearnedBlueprints != null && saveModel.LearnedBlueprints.Items != null)
			{
				foreach (var blueprintModel in saveModel.LearnedBlueprints.Items)
				{
					learnedBlueprints.Add(blueprintModel.ItemName);
				}
			}

			_player.PlayerStatsController.BlueprintsData.SetLearnedBlueprints(learnedBlueprints);
		}
	}
}
