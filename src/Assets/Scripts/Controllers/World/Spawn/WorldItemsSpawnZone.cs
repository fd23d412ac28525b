/*
 * Fills a zone with world item spawn records: each SpawnList entry makes Amount independent chance
 * rolls, and every roll that passes gives a placer at a random point in the zone, set on the
 * terrain surface.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    /// <summary>
    /// Holds only data: a target position, an item name and a collected flag; creating one does not
    /// create any scene object.
    /// </summary>
    public class WorldItemSpawnPlacer
    {
        public Vector3 Position;
        public string ItemName;

        public bool IsCollected;
    }

    public class WorldItemsSpawnZone : SpawnZone
    {
        public List<SerializedWorldItemSpawnType> SpawnList;

        [HideInInspector]
        public List<WorldItemSpawnPlacer> WorldItemsPlacers = new List<WorldItemSpawnPlacer>();


        protected override void SpawnObjects()
        {
            foreach (var spawnType in SpawnList)
            {
                for (int i = 0; i < spawnType.Amount; i++)
                {
                    // Chance is a percentage; for example, Amount 4 with Chance 25 gives about one
                    // placer on average.
                    if (Random.Range(0f, 100f) <=(spawnType.Chance))
                    {
                        WorldItemSpawnPlacer placer = new WorldItemSpawnPlacer();
                        Vector3 pos = ZoneApi.GetRandomPointVector3();
                        // The height is taken from the active terrain at that x/z, plus 0.1 so the
                        // item sits just above the ground.
                        pos.y = Terrain.activeTerrain.SampleHeight(pos) + 0.1f;
                        placer.Position = pos;
                        placer.ItemName = spawnType.WorldItemToSpawn.ItemType;
                        WorldItemsPlacers.Add(placer);
                    }
                }
            }
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
