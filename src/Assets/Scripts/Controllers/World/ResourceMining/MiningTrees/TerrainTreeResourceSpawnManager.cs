/*
 * Moves a single ResourceProducer, loaded from the TreeBaseResSpawner resource, onto whichever
 * tree in the active space clusters is nearest the player, so one producer serves the closest
 * tree. Init must run first. After that, checks happen once a second, following an initial wait of
 * five seconds.
 */
using Assets.Scripts.Controllers.World.SpacePartitioning;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.ResourceMining.MiningTrees
{
	public class TerrainTreeResourceSpawnManager : MonoBehaviour
	{
		private GameManager _gameManager;
		private float _refreshTimerCurrent = 5;
		private ResourceProducer _treeResSpawner;
		private float _refreshTimer;
		private Vector3 _defaultResSpawnerScale;
		Vector3 _prevTreePosition;

		private bool _initialized;

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
			var treeResSpawnerTemplate = Resources.Load<GameObject>("TreeBaseResSpawner");
			_treeResSpawner = Instantiate(treeResSpawnerTemplate, Vector3.zero, Quaternion.identity).GetComponent<ResourceProducer>();
			_defaultResSpawnerScale = _treeResSpawner.transform.localScale;
			_refreshTimer = 1;
			_prevTreePosition = Vector3.zero;
			_initialized = true;
		}

		void Update()
		{
			if (!_initialized)
				return;
			if (_refreshTimerCurrent <= 0)
			{
				UpdateTrees();
			}

			_refreshTimerCurrent -= Time.deltaTime;
		}

		void UpdateTrees()
		{
			// The timer is reset first so that the early returns below still wait a full interval.
			_refreshTimerCurrent = _refreshTimer;

			if (Terrain.activeTerrain.terrainData.treeInstanceCount == 0)
				return;

			var minDist = 99999999f;

			var clusters = _gameManager.LevelManager.GameSpaceManager.GetActiveClusters();
			BasicTreeData closestTree = null;
			var found = false;
			foreach (var cluster in clusters)
			{
				foreach (var tree in cluster.TreesInstances)
				{
					var dist = (tree.Position - _gameManager.LevelManager.Player.CachedTransform.position).sqrMagnitude;

					if (dist < minDist)
					{
						found = true;
						minDist = dist;
						closestTree = tree;
					}
				}
			}

			// The 0.25 squared threshold skips a nearest tree that lies within half a unit of the
			// last one used.
			if (!found || (closestTree.Position - _prevTreePosition).sqrMagnitude < 0.25f)
			{
				return;
			}

			if (found)
			{
				// Running Init again rolls a fresh product list, so each tree the producer moves
				// to starts full. The producer is scaled by the tree's HeightScale and raised by
				// its own scaled height.
				if ((closestTree.Position - _treeResSpawner.transform.position).sqrMagnitude > 1.0f)
				{
					_treeResSpawner.Init(_gameManager);
					_treeResSpawner.transform.localScale = _defaultResSpawnerScale * closestTree.HeightScale;
					var correctProducerPos = closestTree.Position;
					correctProducerPos.y += _treeResSpawner.transform.localScale.y;
					_treeResSpawner.transform.position = correctProducerPos;
					_prevTreePosition = closestTree.Position;
				}
			}
		}
	}
}
