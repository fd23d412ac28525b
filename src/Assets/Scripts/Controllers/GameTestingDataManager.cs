/*
 * Reads the optional "TestConfiguration" reference. When its "enable_test_configuration" flag is
 * true, it keeps a map of item name to count. EnableIfNeeded, which GameManager calls after a
 * level scene loads, adds those items to the player's inventory. Without the reference, Enabled
 * stays false and nothing is added.
 */
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Tools.WorkWithFiles;
using System.Collections.Generic;

namespace Assets.Scripts.Controllers
{
	public class GameTestingDataManager
	{
		public bool Enabled { get; private set; }
		public Dictionary<string, int> ItemsToAdd { get; private set; }

		private GameManager _gameManager;

		public void Initialize(GameManager gameManager)
		{
			_gameManager = gameManager;
			LoadConfig();
		}

		private void LoadConfig()
		{
			if (_gameManager.ReferencesManager.References.ContainsKey("TestConfiguration"))
			{
				var testConfigData = _gameManager.ReferencesManager.References["TestConfiguration"];
				var jsonObj = new JSONObject(testConfigData);
				Enabled = jsonObj.GetField("enable_test_configuration").b;

				if (Enabled)
				{
					ItemsToAdd = MyJsonHelper.ConvertToDictStringInt(jsonObj["items_to_add"]);
				}                
			}
		}

		public void EnableIfNeeded()
		{
			if (Enabled)
			{
				foreach (var item in ItemsToAdd)
				{
					// Each key is passed to the item factory with its count, and this repeats on
					// every level scene load.
					_gameManager.LevelManager.Player.InventoryController.PlayerInventory.AddItem(ItemHolderFactory.GetItem(item.Key, item.Value));
				}
			}
		}
	}
}
