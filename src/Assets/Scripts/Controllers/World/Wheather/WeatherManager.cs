/*
 * Owns the rain particle object and the current weather event, and hands the sky controller, rain
 * emitter and base light intensities to events. Init must run after the sky controller exists,
 * because it reads it from SkyTimeChangeController. ManualUpdate copies the sky fog color to the
 * player's camera and advances the current event with the smoothed day-night value, clearing the
 * event once it reports Stopped. It also keeps the rain object 15 units above the player.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Wheather
{
    public class WeatherManager : MonoBehaviour
    {
        private GameManager _gameManager;
        private Transform _rainPlace;
        private BaseWeatherEvent _currentEvent;
        public float DayLightIntens;
        public float NightLightIntens;
        
        public TOD_Sky SkyController { get; private set; }
        public GameObject RainObject { get; private set; }
        public MeshParticleEmitter RainDropsEmitter { get; private set; }
        public ParticleRenderer RainParticleRenderer { get; private set; }

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            SkyController = _gameManager.LevelManager.WorldController.SkyTimeChangeController.SkyController;
            
            // Base intensities that rain events fade from and reset to.
            DayLightIntens = SkyController.Day.LightIntensity;
            NightLightIntens = SkyController.Night.LightIntensity;
            
            RainObject = GameResourcesManager.InstantiateFromReference("Rain", gameObject, false);
            _rainPlace = RainObject.transform;
            RainDropsEmitter = RainObject.GetComponent<MeshParticleEmitter>();
            RainParticleRenderer = RainObject.GetComponent<ParticleRenderer>();
            // Clear-weather clouds, matching BaseWeatherEvent's defaults, so a new rain event
            // fades in from what is already shown.
            SkyController.Clouds.Brightness = 1f;
            SkyController.Clouds.Coverage = 0.1f;
            SkyController.Clouds.Opacity = 0.2f;
            SkyController.Clouds.Size = 3f;
            _rainPlace.gameObject.SetActive(false);
            
            var lensFlare = SkyController.gameObject.GetComponentInChildren<LensFlare>();
            if(lensFlare != null)
                lensFlare.enabled = true;
        }

        public void ManualUpdate(float deltaTime)
        {
            _gameManager.LevelManager.Player.PlayerCameraFxController.SetFogColor(SkyController.FogColor);

            if (_currentEvent != null)
            {
                if (_currentEvent.Status == WeatherStatus.Stopped)
                    _currentEvent = null;
                else
                    _currentEvent.ManualUpdate(_gameManager.LevelManager.WorldController.GameTimeController.GetDayNightCycleSmoothPercent());
            }
            
            var playerPosition = _gameManager.LevelManager.Player.CachedTransform.position;
            playerPosition.y += 15;
            _rainPlace.position = playerPosition;
        }
        
        /// <summary>
        /// Replaces any current event; the replaced one receives no more ManualUpdate calls from
        /// here.
        /// </summary>
        public void AddWeatherEvent(BaseWeatherEvent weatherEvent)
        {
            _currentEvent = weatherEvent;
        }

        private void OnDestroy()
        {
            _gameManager.SoundManager.StopAtmoshere("rain_looped", 0f);
            Destroy(RainObject);
            StopAllCoroutines();
        }
    }
}
