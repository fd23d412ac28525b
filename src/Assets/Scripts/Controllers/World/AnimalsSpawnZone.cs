/*
 * Spawns and removes the animals of one area. Init hides the zone's mesh, derives HabitatId from
 * its position and prepares the navigation zone. InitializeZoneApi then marks the zone
 * initialized, rolls spawn points from SpawnList on the nav mesh, and spawns animals there.
 * ActivateZone and DeactivateZone create or destroy the animals, but only once the zone is
 * initialized. Placers keep their points, so reactivation puts fresh animals back on the same
 * spots, and _spawnedAnimals holds at most one live animal per placer.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Controllers.World.ZoneSystem.ZoneApi;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Controllers.World
{
    public class AnimalsSpawnZone : SpawnZone
    {
        public int HabitatId;
        
        public bool Initialized { get; private set; }
        public bool Activated { get; private set; }
        
        public List<SerializedAnimalSpawnObject> SpawnList;
        [HideInInspector]
        public NavigationZoneApi ZoneApi;
        [HideInInspector]
        public List<AnimalSpawnPlacer> PlacerObjects = new List<AnimalSpawnPlacer>();
        [HideInInspector]
        private Dictionary<AnimalSpawnPlacer, BasicLifeForm> _spawnedAnimals = new Dictionary<AnimalSpawnPlacer, BasicLifeForm>();
        

        protected PlayerViewController Player;

        private bool _animalsSpawned;

        public override void Init(GameManager gameManager)
        {
            GameManager = gameManager;
            Player = GameManager.LevelManager.Player;


            MeshRenderer r = gameObject.GetComponent<MeshRenderer>();
            if (r != null)
                r.enabled = false;

            // Example: a zone at x 10.7, z 5.6 gets floor(16.3) = 16; the aggregator keys zones by
            // this id.
            HabitatId = Mathf.FloorToInt(transform.position.x + transform.position.z);

            ZoneApi = GetComponent<NavigationZoneApi>();
            ZoneApi.Initialize(Player);

        }

        void Update()
        {

        }

        public void InitializeZoneApi()
        {
            ZoneApiOnInitialized();
        }

        /// <summary>
        /// Each call appends a new set of placers, so it runs once per zone. If the zone was
        /// activated before it was initialized, the animals are spawned here instead.
        /// </summary>
        private void ZoneApiOnInitialized()
        {
            Initialized = true;
            InitializePlacers();

            if (!Activated)
                ActivateZone();
            else if (!_animalsSpawned)
                SpawnAnimalsInPlacers();

            ZoneApi.Initialized -= ZoneApiOnInitialized;
        }

        private void InitializePlacers()
        {
            // Each entry gets Amount independent rolls, and each roll passes with Chance percent;
            // Amount 4 with Chance 50 yields 2 placers on average. Entries of type None are
            // skipped.
            foreach (var spawnAnimal in SpawnList)
            {
                if (spawnAnimal.SpawnableAnimal != AnimalType.None)
                {
                    for (int i = 0; i < spawnAnimal.Amount; i++)
                    {
                        if (Random.Range(0.0f, 100.0f) <= spawnAnimal.Chance)
                        {
                            var placer = new AnimalSpawnPlacer();
                            // The point is picked once here and reused on every respawn.
                            placer.Position = ZoneApi.GetRandomPointOnNavMeshVector3();
                            placer.IsKilled = false;
                            placer.AnimalToSpawn = spawnAnimal.SpawnableAnimal;
                            placer.SpawnZone = this;
                            PlacerObjects.Add(placer);
                        }
                    }
                }
            }
        }

        public void ActivateZone()
        {
            Activated = true;
            // Before initialization only the flag is recorded; spawning happens when
            // initialization finishes.
            if (Initialized && !_animalsSpawned)
                SpawnAnimalsInPlacers();
        }

        public void DeactivateZone()
        {
            Activated = false;
            if (Initialized && _animalsSpawned)
                RemoveAnimalsFromPlacers();
        }

        private void SpawnAnimalsInPlacers()
        {
            _animalsSpawned = true;
            foreach (var placer in PlacerObjects)
                EnablePlacer(placer);
        }

        private void RemoveAnimalsFromPlacers()
        {
            _animalsSpawned = false;
            foreach (var placer in PlacerObjects)
                DisablePlacer(placer);
        }

        private void EnablePlacer(AnimalSpawnPlacer placer)
        {
            // The key check keeps one animal per placer even if spawning is requested twice.
            if(!_spawnedAnimals.ContainsKey(placer))
            {
                _spawnedAnimals[placer] = GetAnimalInstance(placer.AnimalToSpawn);
                _spawnedAnimals[placer].Habitat = this;
                // Habitat is set before Init; position, rotation and behaviour activation come
                // after it.
                _spawnedAnimals[placer].Init(GameManager);
                _spawnedAnimals[placer].transform.position = placer.Position;
                _spawnedAnimals[placer].transform.rotation = Quaternion.identity;
                _spawnedAnimals[placer].Behaviour.Activate();
            }
        }

        private void DisablePlacer(AnimalSpawnPlacer placer)
        {
            if(_spawnedAnimals.ContainsKey(placer))
            {
                // Destroying the object and dropping the key lets a later EnablePlacer create a
                // fresh animal.
                Destroy(_spawnedAnimals[placer].gameObject);
                _spawnedAnimals.Remove(placer);
            }
        }

        /// <summary>
        /// Left empty, since this zone spawns its animals through placers.
        /// </summary>
        protected override void SpawnObjects()
        {
            
        }

        private BasicLifeForm GetAnimalInstance(AnimalType animalType)
        {
            var template = Models.FactoryManager.AnimalTemplatesPool.GetTemplate(animalType);
            var a = GameResourcesManager.InstantiateFromReference(template.AnimalPrefab).GetComponent<BasicLifeForm>();
            // Parented to the zone, so the animals sit under the zone's transform.
            a.transform.parent = transform;
            return a;
        }
    }
}
