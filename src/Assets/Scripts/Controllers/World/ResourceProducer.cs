/*
 * A hittable resource source whose product list is rolled during Init from the template for
 * ProducerType. A hit with a mining tool gives a random product to the player's inventory, adds
 * achievement progress for Wood or Stone, and adds small Strength and Agility gains. When the list
 * runs out and the template allows it, the producer unregisters from WorldObjectsCreator and
 * destroys itself one second later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Controllers.World
{
	public class ResourceProducer : HitableProducer
	{
		private bool _initialized;
		private double _timeToRefresh;
		private PlayerViewController _player;

		public ResourceProducerType ProducerType;

		public override List<KeyValuePair<ItemBase, int>> Products { get; set; }
		public override int ProductSize { get; set; }
		public int GlobalId { get; set; }
		public bool OnDestroyState { get; set; }

		public bool SelfDestroyWhenEmpty { get; set; }

		/// <summary>
		/// SetSettings creates Products here, so Hit depends on Init having run, and calling Init
		/// again rolls all products anew.
		/// </summary>
		public override void Init(GameManager gameManager)
		{
			base.Init(gameManager);
			SetSettings();
			_initialized = true;
			_player = gameManager.LevelManager.Player;
		}

		/// <summary>
		/// Only ItemTool hits do anything, and a tool without IsMining just shows a
		/// wrong-instrument message. With ProductSize 3 and miningFactor 0.5 the count is
		/// floor(1.5) = 1. A count of 0 returns a holder of amount 0, which is not given to the
		/// player.
		/// </summary>
		public override void Hit(ItemBase weaponItem, float miningFactor)
		{
			var weapon = weaponItem as ItemTool;
			if (weapon != null)
				if (Products.Count > 0)
				{
					if (weapon.IsMining)
					{
						var productIdx = UnityEngine.Random.Range(0, Products.Count);
						var prod = Products[productIdx];
						var productCount = (int)Math.Floor(ProductSize * miningFactor);
						var giveHolder = Produce(prod, productIdx, productCount);
						if (giveHolder != null)
						{
							if (giveHolder.Amount > 0)
							{
								_player.InventoryController.PlayerInventory.AddItem(giveHolder);
								_player.PlayerUiController.ShowItemAddedText(giveHolder);
								//Post achievements
								if (giveHolder.Item.Names.Contains("Wood"))
								{
									GameManager.DataManager.SocialManager.AchievementsController.Increment(AchievementType.Lumberjack, giveHolder.Amount);
								}
								else if (giveHolder.Item.Names.Contains("Stone"))
								{
									GameManager.DataManager.SocialManager.AchievementsController.Increment(AchievementType.Miner, giveHolder.Amount);
								}

								_player.PlayerStatsController.Skills.UpgradableStats["Strength"].AddPoints(0.05f);
								_player.PlayerStatsController.Skills.UpgradableStats["Agility"].AddPoints(0.025f);
							}
						}
					}
					else
					{
						_player.PlayerUiController.ShowLogText(Localization.Get("wrong_mining_instrument"));
					}
				}
		}

		public override MaterialType GetMaterialType()
		{
			if (ProducerType == ResourceProducerType.Tree || ProducerType == ResourceProducerType.WoodLogs)
				return MaterialType.Wood;
			return MaterialType.Stone;
		}

		/// <summary>
		/// Example: with 5 left, a count of 3 leaves 2 and returns 3. A count of 7 is capped at 5
		/// and the entry is removed, which may start self-destruction. An entry already at zero
		/// returns null.
		/// </summary>
		public override ItemHolder Produce(KeyValuePair<ItemBase, int> item, int idx, int count)
		{
			if (item.Value > 0)
			{
				var remainCount = item.Value - count;
				if (remainCount <= 0)
				{
					count = item.Value;
					Products.RemoveAt(idx);
					DestroyEmptyIfNeeded();
				}
				else
				{
					Products[idx] = new KeyValuePair<ItemBase, int>(item.Key, remainCount);
				}

				return new ItemHolder(item.Key, count);
			}

			DestroyEmptyIfNeeded();
			return null;
		}

		public void DestroyObject()
		{
			Object.Destroy(gameObject);
		}

		private void DestroyEmptyIfNeeded()
		{
			if (!SelfDestroyWhenEmpty || Products.Count > 0)
				return;
			StartCoroutine(SelfDestroy());
		}

		private void SetSettings()
		{
			var template = FactoryManager.ResourceProducerTemplatesPool.GetTemplate(ProducerType);
			Products = new List<KeyValuePair<ItemBase, int>>();
			foreach (var product in template.Resources)
				Products.Add(new KeyValuePair<ItemBase, int>(FactoryManager.ItemBasePool.GetItem(product.Key),
					UnityEngine.Random.Range(product.Value.Min, product.Value.Max)));

			// The integer Random.Range excludes its maximum, so Min 2 and Max 5 gives 2 to 4;
			// product amounts above are rolled the same way.
			ProductSize = UnityEngine.Random.Range(template.ProductSize.Min, template.ProductSize.Max);
			SelfDestroyWhenEmpty = template.SelfDestroyWhenEmpty;
		}

		/// <summary>
		/// OnDestroyState is set at once, while the object itself remains for one more second.
		/// </summary>
		private IEnumerator SelfDestroy()
		{
			GameManager.LevelManager.WorldObjectsCreator.RemoveResourceSpawner(this);
			OnDestroyState = true;

			yield return new WaitForSeconds(1.0f);
			DestroyObject();
		}
	}
}
