/*
 * Initializes every AnimalsSpawnZone under this object in two waves, ordered by distance to the
 * player. Init finds and initializes the zones, registers each by HabitatId, and sorts them into
 * near and far lists. A coroutine initializes the near zones and checks once a second until all of
 * them report Initialized, then starts a second coroutine for the far zones. Update copies changes
 * of EnableDebug to each registered zone's navigation API.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class AnimalsSpawnZonesAggregator : MonoBehaviour
    {
        public bool EnableDebug;

        private bool _enableDebug;

        [HideInInspector]
        public List<AnimalsSpawnZone> SpawnZones;
        [HideInInspector]
        public Dictionary<int, AnimalsSpawnZone> IdsToObject = new Dictionary<int, AnimalsSpawnZone>();

        private GameManager _gameManager;
        private List<AnimalsSpawnZone> _highPriorityZones = new List<AnimalsSpawnZone>();
        private List<AnimalsSpawnZone> _lowPriorityZones = new List<AnimalsSpawnZone>();
        /// <summary>
        /// Squared distance, so zones within 500 units of the player load first.
        /// </summary>
        private const float MIN_SQR_DIST_TO_ENABLE = 250000.0f;

        private Coroutine _calcHighPriorityZonesCoroutine;
        private Coroutine _calcLowPriorityZonesCoroutine;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            FindAllChildSpawnZones();
            InitializeAllSpawnZones();

            CalculateLoadPriorityByDistanceToPlayer();
            
            _calcHighPriorityZonesCoroutine = StartCoroutine(CalculateHighPriorityZones());

            // Applied after registration, because SetDebugMode walks IdsToObject.
            _enableDebug = EnableDebug;
            SetDebugMode(_enableDebug);
        }

        private void Update()
        {
            if (_enableDebug != EnableDebug)
            {
                _enableDebug = EnableDebug;
                SetDebugMode(_enableDebug);
            }
        }

        private void FindAllChildSpawnZones()
        {
            SpawnZones = new List<AnimalsSpawnZone>(GetComponentsInChildren<AnimalsSpawnZone>());
        }

        private void InitializeAllSpawnZones()
        {
            foreach (var zone in SpawnZones)
            {
                zone.Init(_gameManager);
                // Zones sharing a HabitatId replace one another here, so SetDebugMode reaches only
                // the last of them.
                IdsToObject[zone.HabitatId] = zone;
            }
        }

        private void CalculateLoadPriorityByDistanceToPlayer()
        {
            foreach (var spawnZone in SpawnZones)
            {
                var distToPlayer = (spawnZone.transform.position - _gameManager.LevelManager.Player.CachedTransform.position).sqrMagnitude;
                if (distToPlayer < MIN_SQR_DIST_TO_ENABLE)
                    _highPriorityZones.Add(spawnZone);
                else
                    _lowPriorityZones.Add(spawnZone);
            }
        }

        private IEnumerator CalculateHighPriorityZones()
        {
            foreach (var spawnZone in _highPriorityZones)
                spawnZone.InitializeZoneApi();

            var zonesDataCalculated = false;
            // Zones set Initialized synchronously inside InitializeZoneApi, so the check passes
            // the first time, but the one-second wait still runs before the far zones start.
            while (!zonesDataCalculated)
            {
                zonesDataCalculated = true;
                foreach (var spawnZone in _highPriorityZones)
                {
                    if (!spawnZone.Initialized)
                        zonesDataCalculated = false;
                }

                yield return new WaitForSeconds(1f);
            }

            _calcLowPriorityZonesCoroutine = StartCoroutine(CalculateLowPriorityZones());
        }

        /// <summary>
        /// Same polling as the near wave, with nothing started afterwards.
        /// </summary>
        private IEnumerator CalculateLowPriorityZones()
        {
            foreach (var spawnZone in _lowPriorityZones)
                spawnZone.InitializeZoneApi();

            var zonesDataCalculated = false;
            while (!zonesDataCalculated)
            {
                zonesDataCalculated = true;
                foreach (var spawnZone in _lowPriorityZones)
                {
                    if (!spawnZone.Initialized)
                        zonesDataCalculated = false;
                }

                yield return new WaitForSeconds(1f);
            }
        }

        private void SetDebugMode(bool debugModeOn)
        {
            foreach (var animZone in IdsToObject.Values)
            {
                animZone.ZoneApi.EnableDebug = debugModeOn;
            }
        }

        private void OnDestroy()
        {
            if(_calcHighPriorityZonesCoroutine != null)
                StopCoroutine(_calcHighPriorityZonesCoroutine);
            if (_calcLowPriorityZonesCoroutine != null)
                StopCoroutine(_calcLowPriorityZonesCoroutine);
        }
    }
}
