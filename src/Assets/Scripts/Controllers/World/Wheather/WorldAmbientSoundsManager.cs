/*
 * Chooses one looped ambient track based on where the player is and plays it with cross-fades.
 * Every 5 seconds, starting on the first update, it looks for water around the player (beach); if
 * there is none, it picks night or day forest from the time of day. Being underwater is checked
 * every frame and overrides all of these. ChangeAmbientSoundState is the single place that stops
 * the old zone's loop and starts the new one.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Wheather
{
    public class WorldAmbientSoundsManager : MonoBehaviour
    {
        private GameManager _gameManager;
        private WorldController _worldController;
        private PlayerViewController _player;
        private SoundManager _soundManager;
        private bool _initialized;
        private float _refreshTimer;
        /// <summary>
        /// Used both as the horizontal distance of each probe ray from the player and as the length
        /// of the ray.
        /// </summary>
        private const float _raycastOffset = 40f;

        private PlayerSoundZone _zone = PlayerSoundZone.None;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _worldController = gameManager.LevelManager.WorldController;
            _player = _gameManager.LevelManager.Player;
            _soundManager = gameManager.SoundManager;
            _zone = PlayerSoundZone.None;

            _initialized = true;
        }

        public void ManualUpdate(float deltaTime)
        {
            if (!_initialized)
                return;
            
            _refreshTimer -= deltaTime;

            // _refreshTimer starts at 0, so the first update checks at once.
            if (_refreshTimer < 0)
            {
                _refreshTimer = 5f;
                CheckPlayerPlace();
            }

            //Под водой всегда
            if (_player.PlayerStatsController.IsUnderWater)
            {
                // Underwater overrides everything every frame. Once the player surfaces while the
                // zone is still UnderWater, the else branch re-checks at once rather than waiting
                // up to 5 seconds with no loop playing, since the underwater zone starts none.
                ChangeAmbientSoundState(PlayerSoundZone.UnderWater);
                return;
            }
            else if (_zone == PlayerSoundZone.UnderWater)
                CheckPlayerPlace();
        }
        
        private void CheckPlayerPlace()
        {
            var pos = _player.CachedTransform.position;
            
            if (_player.PlayerStatsController.IsUnderWater)
            {
                ChangeAmbientSoundState(PlayerSoundZone.UnderWater);
                return;
            }

            // Four probes start 10 units above the player at the corners of an 80 by 80 square
            // around it, and each casts 40 units down, reaching 30 units below the player's
            // height. The first probe that hits a WaterVolumeController collider ends the search.
            if (CheckWater(new Vector3(pos.x + _raycastOffset, pos.y + 10f, pos.z + _raycastOffset)))
                return;
            if (CheckWater(new Vector3(pos.x - _raycastOffset, pos.y + 10f, pos.z + _raycastOffset)))
                return;
            if (CheckWater(new Vector3(pos.x + _raycastOffset, pos.y + 10f, pos.z - _raycastOffset)))
                return;
            if (CheckWater(new Vector3(pos.x - _raycastOffset, pos.y + 10f, pos.z - _raycastOffset)))
                return;
            
            var dayTimePercent = _worldController.GameTimeController.GetDayNightCycleSmoothPercent();
            
            // The last tenth and the first tenth of the cycle count as night: 0.95 or 0.05 gives
            // NightForest, while 0.5 gives Forest.
            if(dayTimePercent > 0.9f || dayTimePercent < 0.1f)
                ChangeAmbientSoundState(PlayerSoundZone.NightForest);
            else
                ChangeAmbientSoundState(PlayerSoundZone.Forest);
        }

        private bool CheckWater(Vector3 rayOriginPoint)
        {
            var ray = new Ray(rayOriginPoint, Vector3.down);
            var hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit, _raycastOffset) && hit.collider.gameObject.GetComponent<WaterVolumeController>() != null)
            {
                ChangeAmbientSoundState(PlayerSoundZone.Beach);
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Nothing happens if the zone is already set. Going underwater cuts the old loop at once
        /// (fade 0), and coming out starts the new loop at once; other changes fade over 10
        /// seconds. Example: Forest to UnderWater stops birds_sounds with no fade and starts
        /// nothing.
        /// </summary>
        private void ChangeAmbientSoundState(PlayerSoundZone zone)
        {
            if (zone == _zone)
                return;
            
            var fadeOutTime = 10f;
            if (zone == PlayerSoundZone.UnderWater)
                fadeOutTime = 0;
            
            if(_zone == PlayerSoundZone.Beach)
                _soundManager.StopAtmoshere("sea_shore_sounds", fadeOutTime);
            if(_zone == PlayerSoundZone.Forest)
                _soundManager.StopAtmoshere("birds_sounds", fadeOutTime);
            if(_zone == PlayerSoundZone.NightForest)
                _soundManager.StopAtmoshere("night_nature_sounds", fadeOutTime);

            var fadeInTime = 10f;
            // This is read before _zone is overwritten, so it still holds the zone being left.
            if (_zone == PlayerSoundZone.UnderWater)
                fadeInTime = 0;
            
            _zone = zone;
            
            if(_zone == PlayerSoundZone.Beach)
                _soundManager.PlayAtmoshere("sea_shore_sounds", fadeInTime, 1f, true);
            if(_zone == PlayerSoundZone.Forest)
                _soundManager.PlayAtmoshere("birds_sounds", fadeInTime, 1f, true);
            if(_zone == PlayerSoundZone.NightForest)
                _soundManager.PlayAtmoshere("night_nature_sounds", fadeInTime, 1f, true);
        }

        private void OnDestroy()
        {
            _soundManager.StopAtmoshere("sea_shore_sounds", 0f);
            _soundManager.StopAtmoshere("birds_sounds", 0f);
            _soundManager.StopAtmoshere("night_nature_sounds", 0f);
        }
    }
}
