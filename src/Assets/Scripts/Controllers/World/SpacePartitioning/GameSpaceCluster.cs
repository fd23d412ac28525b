/*
 * Describes one square cell of the world partition. It holds the trees, resource placers, item
 * placers and animal spawn zones that the space manager assigned to it. The manager fills the
 * lists through the Add methods during its initialization and switches IsActive on and off. The
 * cluster itself only answers point-inside tests.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Models;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.SpacePartitioning
{
    public class GameSpaceCluster
    {
        /// <summary>
        /// PosX and PosZ give the center of the cell, not a corner, because IsPointInside extends
        /// Size/2 in each direction from them.
        /// </summary>
        public float PosX;
        public float PosZ;
        public float Size;

        /// <summary>
        /// Активен ли кластер (включен ли его контент)
        /// </summary>
        public bool IsActive { get; set; }
        
        //Содержимое кластеров
        public List<BasicTreeData> TreesInstances = new List<BasicTreeData>();
        public List<ResourceProducerWorldPlacer> MineSources = new List<ResourceProducerWorldPlacer>();
        public List<WorldItemSpawnPlacer> ItemsPlacers = new List<WorldItemSpawnPlacer>();
        public List<AnimalsSpawnZone> AnimalSpawnZones = new List<AnimalsSpawnZone>();

        public bool IsPointInside(Vector3 position)
        {
            // The bounds are strict, so a point lying exactly on an edge belongs to no cluster.
            // With PosX 0 and Size 2000, the accepted x range is the open interval -1000 to 1000.
            if (position.x > PosX - Size / 2 && position.x < PosX + Size / 2
                && position.z > PosZ - Size / 2 && position.z < PosZ + Size / 2)
            {
                return true;
            }
            
            return false;
        }

        public void AddTree(BasicTreeData tree)
        {
            TreesInstances.Add(tree);
        }

        public void AddMineSources(ResourceProducerWorldPlacer mineSource)
        {
            MineSources.Add(mineSource);
        }

        public void AddItemPlacer(WorldItemSpawnPlacer placer)
        {
            ItemsPlacers.Add(placer);
        }

        public void AddAnimalSpawnZone(AnimalsSpawnZone zone)
        {
            AnimalSpawnZones.Add(zone);
        }

        public void ManualUpdate(float timeDelta, bool debugMode = false)
        {
        }
    }
}
