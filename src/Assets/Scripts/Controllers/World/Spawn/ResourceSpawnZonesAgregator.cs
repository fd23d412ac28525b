/*
 * Collects the resource spawn zones and world item spawn zones among this object's children and
 * initializes each one with the game manager. Both lists are rebuilt on every Init call. Other
 * code, such as the space manager, then reads them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    public class ResourceSpawnZonesAgregator : MonoBehaviour
    {
        private GameManager _gameManager;

        [HideInInspector]
        public List<ResourceProducersSpawnZone> ResourceSpawnZones;
        [HideInInspector]
        public List<WorldItemsSpawnZone> WorldItemsSpawnZones;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;

            // GetComponentsInChildren also searches this object itself and, by default, skips
            // inactive children.
            ResourceSpawnZones = new List<ResourceProducersSpawnZone>(GetComponentsInChildren<ResourceProducersSpawnZone>());

            foreach (var resourceSpawnZone in ResourceSpawnZones)
            {
                resourceSpawnZone.Init(_gameManager);
            }
            
            WorldItemsSpawnZones = new List<WorldItemsSpawnZone>(GetComponentsInChildren<WorldItemsSpawnZone>());
            
            foreach (var worldItemsSpawnZone in WorldItemsSpawnZones)
            {
                worldItemsSpawnZone.Init(_gameManager);
            }
        }
    }
}
