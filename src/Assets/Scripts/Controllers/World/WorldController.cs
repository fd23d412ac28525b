/*
 * Builds the world's time, sky, weather and ambient sound components on its own GameObject and
 * drives them from one Update. Init creates them in dependency order, since WeatherManager.Init
 * reads the sky controller set up by SkyTimeChangeController. Update then passes the same frame
 * delta to each component in that order, so weather and sound see the time already advanced this
 * frame.
 */
using Assets.Scripts.Controllers.World.Wheather;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class WorldController : MonoBehaviour
    {
        private GameManager _gameManager;
        private bool _initialized;
        
        public SkyTimeChangeController SkyTimeChangeController { get; private set; }
        public WeatherManager WeatherManager { get; private set; }
        public GameTimeController GameTimeController { get; private set; }
        public WorldAmbientSoundsManager AmbientSoundManager { get; private set; }

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            
            GameTimeController = gameObject.AddComponent<GameTimeController>();
            GameTimeController.Initialize(_gameManager);
            
            SkyTimeChangeController = gameObject.AddComponent<SkyTimeChangeController>();
            SkyTimeChangeController.Init(_gameManager);
            
            WeatherManager = gameObject.AddComponent<WeatherManager>();
            WeatherManager.Init(_gameManager);
            
            AmbientSoundManager = gameObject.AddComponent<WorldAmbientSoundsManager>();
            AmbientSoundManager.Initialize(_gameManager);

            _initialized = true;
        }
        
        private void Update()
        {
            // Unity can call Update before Init has run, and the components do not exist until
            // then.
            if (!_initialized)
                return;
            
            var deltaTime = Time.deltaTime;
            
            GameTimeController.ManualUpdate(deltaTime);
            SkyTimeChangeController.ManualUpdate(deltaTime);
            WeatherManager.ManualUpdate(deltaTime);
            AmbientSoundManager.ManualUpdate(deltaTime);
        }
    }
}
