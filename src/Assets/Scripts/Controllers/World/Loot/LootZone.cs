/*
 * Groups the LootPoint objects under it and switches them on or off by the player's distance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Loot
{
	public class LootZone : MonoBehaviour
	{
		public List<LootPoint> LootPoints;
		private GameManager _gameManager;

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
			LootPoints = new List<LootPoint>(GetComponentsInChildren<LootPoint>());
		}

		public void CheckPlayer()
		{
			var playerPos = _gameManager.LevelManager.Player.transform.position;
			// A squared distance above 10000 means the player is more than 100 units away. In that
			// case the points are activated and their loot initialized; when the player is closer,
			// the points are deactivated.
			if ((transform.position - playerPos).sqrMagnitude > 10000)
			{
				SpawnItems(true);
			}
			else
			{
				SpawnItems(false);
			}
		}

		public void SpawnItems(bool needSpawn)
		{
			if (needSpawn)
			{
				foreach (var lootPoint in LootPoints)
				{
					// Activation comes first because GetComponentInChildren finds components only
					// on active objects.
					lootPoint.gameObject.SetActive(true);
					lootPoint.SpawnLoot(_gameManager);
				}
			}
			else
			{
				foreach (var lootPoint in LootPoints)
				{
					lootPoint.gameObject.SetActive(false);
				}
			}
		}
	}
}
