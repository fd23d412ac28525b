/*
 * A spawn zone that turns its serialized list into resource producer placers. For each entry it
 * makes Amount rolls, and each successful roll records a random point in the zone, raised to just
 * above the terrain. The placers are only data: the space manager later files them into clusters,
 * and the clusters pass them to the spawn pool controller.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    public class ResourceProducersSpawnZone : SpawnZone
    {
        public List<SerializedResourceProducerSpawnType> SpawnList;

        [HideInInspector]
        public List<ResourceProducerWorldPlacer> ResourceProducerPlacers = new List<ResourceProducerWorldPlacer>();
        
        protected override void SpawnObjects()
        {
            foreach (var worldItemToSpawn in SpawnList)
            {
                for (var i = 0; i < worldItemToSpawn.Amount; i++)
                {
                    // Chance is read as a percentage. For example, Chance 25 keeps about a quarter
                    // of the rolls and Chance 100 keeps every roll.
                    var chance = UnityEngine.Random.Range(0f, 100f);
                    if (chance <= worldItemToSpawn.Chance)
                    {
                        var producerPlacer = new ResourceProducerWorldPlacer();

                        var placePos = ZoneApi.GetRandomPointVector3();
                        // The height comes from the active terrain plus 0.6, replacing whatever y
                        // value the zone point had.
                        placePos.y = Terrain.activeTerrain.SampleHeight(placePos) + 0.6f;
                        
                        producerPlacer.Position = placePos;
                        producerPlacer.ProducerType = worldItemToSpawn.ResourceProducerPlacerType;
                        
                        ResourceProducerPlacers.Add(producerPlacer);
                    }
                }
            }
        }
        
        private void Update()
        {
        }
    }
}
