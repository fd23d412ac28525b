/*
 * Holds the data for one animal spawn point: its zone, position and animal type, plus killed and
 * enabled flags.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    public class AnimalSpawnPlacer
    {
        public AnimalsSpawnZone SpawnZone;
        
        public Vector3 Position;
        public AnimalType AnimalToSpawn;

        public bool IsKilled;
        public bool IsEnabled;
    }
}
