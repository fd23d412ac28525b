/*
 * Splits the world into square clusters and switches each cluster's content on or off according to
 * the player's distance. Initialize builds the grid and files every resource placer, item placer,
 * terrain tree and animal spawn zone into a cluster. It then pushes every cluster into its current
 * state, and only after that does ManualUpdate do any work. Each ManualUpdate checks every cluster
 * against the player. A cluster whose state changes passes its placers to the level's spawn pool
 * controller and switches its animal zones on or off. The forced enable and disable methods keep
 * each cluster's IsActive flag and the active list in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.SpacePartitioning
{
    /// <summary>
    /// Разделяем пространство на ячейки, чтобы:
    /// 1. Упростить классификацию и выборку нужных растений по координате
    /// 2. Дилегировать приём сообщения о том что игрок вошёл в зону
    /// 3. Включать/выключать объекты
    /// </summary>
    public class GameSpaceManager : MonoBehaviour
    {
        private GameManager _gameManager;
        /// <summary>
        /// Set only at the very end of Initialize, and ManualUpdate returns early until it is true.
        /// </summary>
        private bool _initialized;
        
        private const float MAX_DISTANCE_TO_SPACE_PART = 4000f;
        private const float DIST_TO_ENABLE_CLUSTER = 2000f;
        /// <summary>
        /// The side length of each cluster and the step between cluster centers on both axes.
        /// FastClusterSearch rounds coordinates to multiples of this value.
        /// </summary>
        private const float CLUSTER_SIZE = 2000f;
        private const float CLUSTER_SIZE_HALF = 1000f;
        
        /// <summary>
        /// Equal to DIST_TO_ENABLE_CLUSTER squared, so distances can be compared as squares without
        /// taking a square root.
        /// </summary>
        private const float SQR_DIST_TO_ENABLE = 4000000f;
        
        /// <summary>
        /// Holds every generated cluster in generation order. The update loop and the fallback
        /// searches walk this list.
        /// </summary>
        private List<GameSpaceCluster> _gameSpaceClusters;
        /// <summary>
        /// Holds the clusters whose content is currently enabled. GetActiveClusters hands out this
        /// list itself.
        /// </summary>
        private List<GameSpaceCluster> _gameSpaceClustersActive;

        /// <summary>
        /// Maps each cluster's integer center coordinates to the cluster. FastClusterSearch
        /// rebuilds this key from a world position.
        /// </summary>
        private Dictionary<IntVector2, GameSpaceCluster> _clustersByPos;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _gameSpaceClusters = new List<GameSpaceCluster>();
            _gameSpaceClustersActive = new List<GameSpaceCluster>();
            
            _clustersByPos = new Dictionary<IntVector2, GameSpaceCluster>();
            
            
            //generation
            GenerateClusters();
            
            // Clusters must exist before these passes can file content into them. Content must be
            // filed before RefreshClustersState so that the forced enable or disable reaches it.
            RefreshResourceSpawners();
            RefreshItemsSpawners();
            RefreshTrees();
            RefreshAnimalsSpawnZones();
            
            // New clusters start with IsActive false, so this first pass force-disables every
            // cluster and hands its producers and items back to the pool. The first ManualUpdate
            // then enables the clusters near the player.
            RefreshClustersState();

            _initialized = true;
        }

        public void ManualUpdate(float timeDelta)
        {
            if (!_initialized)
            {
                return;
            }
            
            var debug = _gameManager.LevelManager.EnableDebug;
            
            // Needs the level manager's player to be set on every call.
            var playerPos = _gameManager.LevelManager.Player.CachedTransform.position;
            
            // Every cluster is tested on every call, but the Set methods act only when the state
            // changes, so clusters that stay in range cost just the distance test.
            foreach (var cluster in _gameSpaceClusters)
            {
                var enable = CheckIfEnabledByDistanceToPlayer(cluster, playerPos);
         
                if (enable)
                {
                    SetClusterActive(cluster);
                }
                else
                {
                    SetClusterDisabled(cluster);
                }

                // The cluster is updated whether or not it is active.
                cluster.ManualUpdate(timeDelta, debug);
            }
        }

        private bool CheckIfEnabledByDistanceToPlayer(GameSpaceCluster cluster, Vector3 playerPos)
        {
            // Only x and z are used, so height is ignored. For example, a player at x 1500, z 0
            // and a cluster at (0, 0) give 1500² = 2,250,000. That is below 4,000,000, so the
            // cluster is enabled.
            var del = new Vector2(playerPos.x - cluster.PosX, playerPos.z - cluster.PosZ);
            return del.sqrMagnitude < SQR_DIST_TO_ENABLE;
        }

        /// <summary>
        /// Used to find clusters on load or when player add new objects
        /// </summary>
        /// <param name="posInGameWorld"></param>
        /// <returns></returns>
        public GameSpaceCluster FastClusterSearch(Vector3 posInGameWorld)
        {
            // Rounds each coordinate to the nearest multiple of 2000. For example, x 2900 gives
            // 1.45, which rounds to 1 and becomes 2000, and x -1200 gives -0.6, which rounds to -1
            // and becomes -2000.
            var clusterXPos = Mathf.RoundToInt(posInGameWorld.x / CLUSTER_SIZE) * CLUSTER_SIZE;
            var clusterZPos = Mathf.RoundToInt(posInGameWorld.z / CLUSTER_SIZE) * CLUSTER_SIZE;

            var key = new IntVector2((int)clusterXPos, (int)clusterZPos);

            // Returns null when the rounded key matches no generated cluster. For example, x 2900
            // maps to 2000, and no cluster has that key.
            if (_clustersByPos.ContainsKey(key))
            {
                return _clustersByPos[key];
            }

            return null;
        }

        private void GenerateClusters()
        {
            // Both loops take only the values -2000 and 0, which gives four clusters centered at
            // (-2000,-2000), (-2000,0), (0,-2000) and (0,0). Together their squares cover x and z
            // from -3000 to 1000.
            for(var posX = -2000f; posX < 2000f; posX += CLUSTER_SIZE)
            {
                for (var posZ = -2000f; posZ < 2000f; posZ += CLUSTER_SIZE)
                {
                    var cluster = new GameSpaceCluster();
                    cluster.PosX = posX;
                    cluster.PosZ = posZ;
                    cluster.Size = CLUSTER_SIZE;

                    _gameSpaceClusters.Add(cluster);

                    // The key uses the same integer conversion as FastClusterSearch, so that
                    // lookups match the stored keys.
                    var key = new IntVector2((int)posX, (int)posZ);
                    _clustersByPos[key] = cluster;
                }
            }
        }

        private void RefreshResourceSpawners()
        {
            var resourceSpawnZonesAgregator = _gameManager.LevelManager.ResourceSpawnZonesAgregator;

            // With no aggregator, this only logs a warning and leaves the clusters without
            // producers.
            if (resourceSpawnZonesAgregator == null)
            {
                Debug.LogWarning("ResourceSpawnZonesAgregator for Resource Spawn Zones not found!");
                return;
            }

            foreach (var resourceSpawnZone in resourceSpawnZonesAgregator.ResourceSpawnZones)
            {
                foreach (var placer in resourceSpawnZone.ResourceProducerPlacers)
                {
                    // The fast lookup is tried first. If it misses, a linear scan tests each
                    // cluster's square, and the break files a placer into at most one cluster. A
                    // placer that lies inside no cluster is never enabled by this manager.
                    var cluster = FastClusterSearch(placer.Position);
                    
                    if (cluster != null)
                    {
                        cluster.AddMineSources(placer);
                    }
                    else
                    {
                        //try to find cluster in total array
                        foreach (var gameCluster in _gameSpaceClusters)
                        {
                            if (gameCluster.IsPointInside(placer.Position))
                            {
                                gameCluster.AddMineSources(placer);
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        private void RefreshItemsSpawners()
        {
            var resourceSpawnZonesAgregator = _gameManager.LevelManager.ResourceSpawnZonesAgregator;

            if (resourceSpawnZonesAgregator == null)
            {
                Debug.LogWarning("ResourceSpawnZonesAgregator for Item Spawners not found!");
                return;
            }

            foreach (var itemSpawnZone in resourceSpawnZonesAgregator.WorldItemsSpawnZones)
            {
                foreach (var placer in itemSpawnZone.WorldItemsPlacers)
                {
                    // Uses the same fast lookup with a linear fallback as the resource placers,
                    // filing each placer into at most one cluster.
                    var cluster = FastClusterSearch(placer.Position);
                    if (cluster != null)
                    {
                        cluster.AddItemPlacer(placer);
                    }
                    else
                    {
                        //try to find cluster in total array
                        foreach (var gameCluster in _gameSpaceClusters)
                        {
                            if (gameCluster.IsPointInside(placer.Position))
                            {
                                gameCluster.AddItemPlacer(placer);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A zone is filed by its center only, so a zone that spans several clusters follows the
        /// single cluster that holds its center. This method is public, and calling it again
        /// appends every zone a second time, because AddAnimalSpawnZone does not check for entries
        /// already present.
        /// </summary>
        public void RefreshAnimalsSpawnZones()
        {
            var animalsSpawnZonesAggregator = _gameManager.LevelManager.AnimalsSpawnZonesAggregator;

            if (animalsSpawnZonesAggregator == null)
            {
                Debug.LogWarning("AnimalsSpawnZonesAggregator for Animals Spawn Zones not found!");
                return;
            }

            foreach (var animalSpawnZone in animalsSpawnZonesAggregator.SpawnZones)
            {
                var zoneCenter = animalSpawnZone.ZoneApi.Center;
                
                var cluster = FastClusterSearch(zoneCenter);
                
                if (cluster != null)
                {
                    cluster.AddAnimalSpawnZone(animalSpawnZone);
                }
                else
                {
                    //try to find cluster in total array
                    foreach (var gameCluster in _gameSpaceClusters)
                    {
                        if (gameCluster.IsPointInside(zoneCenter))
                        {
                            gameCluster.AddAnimalSpawnZone(animalSpawnZone);
                            break;
                        }
                    }
                }
            }
        }

        private void RefreshTrees()
        {
            // Needs an active terrain in the scene.
            var trees = Terrain.activeTerrain.terrainData.treeInstances;

            var terrainPos = Terrain.activeTerrain.transform.position;
            var terrainSize = Terrain.activeTerrain.terrainData.size;

            for (var treeIndex = 0; treeIndex < trees.Length; treeIndex++)
            {
                var tree = trees[treeIndex];
                
                // Terrain tree positions are normalized within the terrain, so they are scaled by
                // the terrain size and offset by its position. For example, (0.5, 0, 0.25) on a
                // 1000×600×1000 terrain placed at (-500, 0, -500) gives the world position (0, 0,
                // -250).
                Vector3 worldPosition = Vector3.Scale(terrainSize, tree.position) + terrainPos;

                var cluster = FastClusterSearch(worldPosition);
                if (cluster != null)
                {
                    // Keeps treeIndex so that the tree can be traced back to its slot in the
                    // terrain's instance array.
                    var basicDataTree = new BasicTreeData(worldPosition, tree.heightScale, treeIndex);
                    cluster.AddTree(basicDataTree);
                }
                else
                {
                    //try to find cluster in total array
                    foreach (var gameCluster in _gameSpaceClusters)
                    {
                        if (gameCluster.IsPointInside(worldPosition))
                        {
                            var basicDataTree = new BasicTreeData(worldPosition, tree.heightScale, treeIndex);
                            gameCluster.AddTree(basicDataTree);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-applies each cluster's current flag through the forced methods, so content is enabled
        /// or pooled again even when the flag has not changed.
        /// </summary>
        public void RefreshClustersState()
        {
            foreach (var cluster in _gameSpaceClusters)
            {
                if (cluster.IsActive)
                {
                    EnableClusterForced(cluster);
                }
                else
                {
                    DisableClusterForced(cluster);
                }
            }
        }

        public List<GameSpaceCluster> GetActiveClusters()
        {
            // Returns the internal list itself, so callers see later changes made by ManualUpdate.
            return _gameSpaceClustersActive;
        }
        
        public void SetClusterActive(GameSpaceCluster cluster)
        {
            // The forced path touches every placer and zone in the cluster, so this guard lets it
            // run only on a change of state.
            if (cluster.IsActive == false)
            {
                EnableClusterForced(cluster);
            }
        }

        public void SetClusterDisabled(GameSpaceCluster cluster)
        {
            if (cluster.IsActive)
            {
                DisableClusterForced(cluster);
            }
        }
        
        private void EnableClusterForced(GameSpaceCluster cluster)
        {
            cluster.IsActive = true;

            // This check keeps a cluster from appearing twice in the active list when it is
            // enabled by force more than once.
            if (!_gameSpaceClustersActive.Contains(cluster))
            {
                _gameSpaceClustersActive.Add(cluster);
            }

            EnableResourceProducersForced(cluster);
            EnableWorldItemsForced(cluster);
            EnableAnimalSpawnersForced(cluster);
        }

        private void DisableClusterForced(GameSpaceCluster cluster)
        {
            cluster.IsActive = false;
            
            if (_gameSpaceClustersActive.Contains(cluster))
            {
                _gameSpaceClustersActive.Remove(cluster);
            }
            
            DisableResourceProducersForced(cluster);
            DisableWorldItemsForced(cluster);
            DisableAnimalSpawnersForced(cluster);
        }

        private void EnableResourceProducersForced(GameSpaceCluster cluster)
        {
            foreach (var producerPlacer in cluster.MineSources)
            {
                // Each producer placer is passed to the level's spawn pool controller.
                // DisableResourceProducersForced below hands the same placers back on disable.
                _gameManager.LevelManager.SpawnPoolController
                    .EnableProducerPlacerAndAddResourceProducerToIt(producerPlacer);
            }
        }
        
        private void DisableResourceProducersForced(GameSpaceCluster cluster)
        {
            foreach (var producerPlacer in cluster.MineSources)
            {
                _gameManager.LevelManager.SpawnPoolController
                    .RemoveResourceProducerFromPlacerAndAddToPool(producerPlacer);
            }
        }

        private void EnableWorldItemsForced(GameSpaceCluster cluster)
        {
            foreach (var worldItemPlacer in cluster.ItemsPlacers)
            {
                _gameManager.LevelManager.SpawnPoolController
                    .EnableWorldItemPlacerAndPlaceItemInIt(worldItemPlacer);
            }
        }
        
        private void DisableWorldItemsForced(GameSpaceCluster cluster)
        {
            foreach (var worldItemPlacer in cluster.ItemsPlacers)
            {
                _gameManager.LevelManager.SpawnPoolController
                    .DisableWorldItemPlacerAndAddItemToPool(worldItemPlacer);
            }
        }

        private void EnableAnimalSpawnersForced(GameSpaceCluster cluster)
        {
            foreach (var animalSpawnZone in cluster.AnimalSpawnZones)
            {
                // Animal zones are switched on directly rather than through the spawn pool
                // controller.
                animalSpawnZone.ActivateZone();
            }
        }

        private void DisableAnimalSpawnersForced(GameSpaceCluster cluster)
        {
            foreach (var animalSpawnZone in cluster.AnimalSpawnZones)
            {
                animalSpawnZone.DeactivateZone();
            }
        }
    }
}
