/*
 * Init collects every LootZone under this object and initializes each one. SpawnLoot then has
 * every zone show or hide its loot points by player distance, so Init must come before SpawnLoot.
 */
using System.Collections.Generic;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Loot
{
	public class LootManager : MonoBehaviour
	{
		public List<LootZone> LootZones { get; set; }
		private GameManager _gameManager;

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
			LootZones = new List<LootZone>(GetComponentsInChildren<LootZone>());
			foreach (var lootZone in LootZones)
			{
				lootZone.Init(_gameManager);
			}
		}

		public void SpawnLoot()
		{
			foreach (var lootZone in LootZones)
			{
				lootZone.CheckPlayer();
			}
		}
	}
}
