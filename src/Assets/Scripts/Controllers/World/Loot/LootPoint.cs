/*
 * Initializes the LootInventoryBox on this object or its active children, if there is one.
 */
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Loot
{
	public class LootPoint : MonoBehaviour
	{
		public void SpawnLoot(GameManager gameManager)
		{
			var currentLoot = GetComponentInChildren<LootInventoryBox>();
			if (currentLoot != null)
				currentLoot.Init(gameManager);
		}
	}
}
