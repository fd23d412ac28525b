/*
 * Keeps a small pool of fish objects around the player and tracks the fish closest to a fishing
 * rod. Initialize creates the pool only if CheckPlayerMagnitude passes; otherwise Update never
 * does anything. Every five seconds Update replaces destroyed fish, frees fish that are done or
 * have strayed far, and tries to place one free fish in water just ahead of the player. While the
 * player holds a rod, Update also refreshes NearFish every frame. The pool maps each fish object
 * to a busy flag, which is true while that fish is placed in the world.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Underwater;
using Assets.Scripts.Models.PlayerItems.ItemControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    public class FishSpawnController : MonoBehaviour
    {
        public GameObject FishPrefab;
        private GameManager _gameManager;
        private float _updateTimer;
        /// <summary>
        /// The bool value here and the fish controller's SetBusy state are set together whenever
        /// UpdateSpawnedFish places or resets a fish.
        /// </summary>
        private Dictionary<GameObject, bool> _fishPool;
        private bool _initialized;
        private GameObject _fishRoot;
        public int FishSpawnCount;

        /// <summary>
        /// The closest living, placed fish within 3 units of the rod, or null if there is none. It
        /// is refreshed only while a rod is equipped and otherwise keeps its last value.
        /// </summary>
        public FishController NearFish { get; set; }

        public void Initialize(GameManager gameManager)
        {
            // This is assigned first because CheckPlayerMagnitude reads the player through it.
            _gameManager = gameManager;
            
            // Nothing retries this check, so if it fails on the first call the controller stays
            // inactive.
            if (CheckPlayerMagnitude())
            {
                CreateFishPool();
                _initialized = true;
            }
            else
            {
                _initialized = false;
            }

            // Set to 5 whether or not the pool was created.
            FishSpawnCount = 5;
        }

        private void CreateFishPool()
        {
            _fishRoot = new GameObject("FishPool");
            _fishRoot.transform.position = Vector3.zero;
            _fishRoot.transform.rotation = Quaternion.identity;
            
            _fishPool = new Dictionary<GameObject, bool>();

            // Three fish are made up front. CheckFish later keeps the pool at this size by
            // creating one new fish for every destroyed entry.
            for (var i = 0; i < 3; i++)
            {
                CreateNewFish();
            }
        }
        
        // Update is called once per frame
        void Update()
        {
            if (!_initialized)
            {
                return;
            }
            
            // The timer starts at 0, so the first initialized frame runs the spawn pass at once.
            // After that the pass runs every 5 seconds of frame time.
            if (_updateTimer > 0f)
            {
                _updateTimer -= Time.deltaTime;
            }
            else
            {
                UpdateSpawnedFish();
                
                _updateTimer = 5f;
            }

            var player = _gameManager.LevelManager.Player;

            if (player != null && player.PlayerEquipmentController != null)
            {
                var equipment = player.PlayerEquipmentController.GetCurrentItemController();
           
                if (equipment is RodItemController)
                {
                    UpdateDistToFishingRod();
                }
            }
        }

        private void UpdateDistToFishingRod()
        {
            // A starting upper bound only, since the 9 check below, which is 3 units, is the
            // tighter limit.
            var minSqrDist = 10000f;
            
            NearFish = null;
            
            foreach (var fishInfo in _fishPool)
            {
                var fish = fishInfo.Key.GetComponent<FishController>();

                if (fish.IsDead)
                {
                    continue;
                }

                var isBusy = fishInfo.Value;

                // Only fish currently placed in the world can become NearFish.
                if (!isBusy)
                {
                    continue;
                }
                
                if (fish.SqrDistToFishingRod < 9f)
                {
                    if (fish.SqrDistToFishingRod < minSqrDist)
                    {
                        minSqrDist = fish.SqrDistToFishingRod;
                        NearFish = fish;
                    }
                }
            }
        }

        private void UpdateSpawnedFish()
        {
            // Runs first so that destroyed fish are replaced before the loop below calls
            // GetComponent on each key.
            CheckFish();

            var freeFish = new List<GameObject>();
            var needToRemove = new List<GameObject>();
            
            foreach (var fishInfo in _fishPool)
            {
                var fish = fishInfo.Key.GetComponent<FishController>();

                // A fish flagged NeedToBeFree is reset below but is not offered for spawning in
                // this pass.
                if (fish.NeedToBeFree)
                {
                    needToRemove.Add(fishInfo.Key);
                    continue;
                }

                if (fish.IsDead)
                {
                    continue;
                }
                
                var isBusy = fishInfo.Value;
                if (!isBusy)
                {
                    freeFish.Add(fishInfo.Key);
                }
                else
                {
                    // A placed fish that is far from the player is both reset and offered for
                    // spawning again in the same pass.
                    if (fish.IsFarFromPlayer())
                    {
                        freeFish.Add(fishInfo.Key);
                        needToRemove.Add(fishInfo.Key);
                    }
                }
            }

            if (needToRemove.Count > 0)
            {
                // Clears the busy, free and dead flags on both the pool entry and the fish
                // controller, so the fish returns to the same state as a new one.
                foreach (var fish in needToRemove)
                {
                    _fishPool[fish] = false;
                    var fishController = fish.GetComponent<FishController>();
                    fishController.SetBusy(false);
                    fishController.NeedToBeFree = false;
                    fishController.IsDead = false;
                }
            }
            
            // Only the first free fish is placed per pass, so at most one fish appears every five
            // seconds.
            if (freeFish.Count > 0)
            {
                var player = _gameManager.LevelManager.Player;
                var playerPos = player.CachedTransform.position;
                
                // The probe starts 2 units ahead of the player and 5 units up, then casts 10 units
                // down. It therefore reaches surfaces from about 5 units above to about 5 units
                // below the player's height at that spot.
                var spawnCheckPoint = playerPos + player.CachedTransform.forward * 2f;

                spawnCheckPoint.y += 5f;

                var ray = new Ray(spawnCheckPoint, Vector3.down);

                if (Physics.Raycast(ray, out var hitInfo, 10f))
                {
                    if (hitInfo.collider != null)
                    {
                        // A fish is placed only when the first collider hit carries a water
                        // volume. Land, or no hit at all, means no spawn in this pass.
                        var checkWater = hitInfo.collider.GetComponent<WaterVolumeController>();
                        if (checkWater != null)
                        {
                            freeFish[0].GetComponent<FishController>().SetBusy(true);
                            var placePos = hitInfo.point;
                            // The fish is set half a unit below the point where the ray hit the
                            // water collider.
                            placePos.y -= 0.5f;
                            freeFish[0].GetComponent<FishController>().SetPosition(placePos);
                            
                            Debug.DrawLine(placePos, placePos + Vector3.up * 10f, Color.cyan, 30f);

                            _fishPool[freeFish[0]] = true;
                        }

                    }
                }
            }
        }

        private void CheckFish()
        {
            var needToRemove = new List<GameObject>();
            
            foreach (var fishInfo in _fishPool)
            {
                // Unity's overloaded null check also catches fish objects that have been
                // destroyed.
                if (fishInfo.Key == null)
                {
                    needToRemove.Add(fishInfo.Key);
                }
            }

            // Entries are removed after the scan because the dictionary cannot change while it is
            // being enumerated. Each removed entry is replaced by a new, unplaced fish.
            if (needToRemove.Count > 0)
            {
                foreach (var fish in needToRemove)
                {
                    _fishPool.Remove(fish);
                    
                    CreateNewFish();
                }
            }
        }

        private void CreateNewFish()
        {
            // A new fish starts at the origin under the FishPool root, is marked free, and is
            // initialized with the game manager.
            var fish = Instantiate(FishPrefab, Vector3.zero, Quaternion.identity);
            fish.transform.parent = _fishRoot.transform;

            _fishPool.Add(fish, false);
            
            var fishController = fish.GetComponent<FishController>();
            fishController.Initialize(_gameManager);
        }

        public bool CheckPlayerMagnitude()
        {
            var diff = transform.position - _gameManager.LevelManager.Player.transform.position;

            // Compares squared distance: 175003 squared units is about 418 units, so the pool is
            // built only when this object is farther than that from the player.
            return diff.sqrMagnitude > 175003f;
        }
    }
}
