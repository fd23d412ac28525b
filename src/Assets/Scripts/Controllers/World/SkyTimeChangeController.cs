/*
 * Drives the sky component's clock from game time. Init caches the world controller and looks up
 * the sky and its camera, and each later ManualUpdate call copies the smoothed day-night value
 * into the sky's hour. Init must run first, and ManualUpdate does nothing while either reference
 * is null.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class SkyTimeChangeController : MonoBehaviour
    {
        public TOD_Sky SkyController;
        public GameObject SkyboxCamera;
        
        private WorldController _worldController;
        
        private float _cyclePercentSmooth;

        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _worldController = gameManager.LevelManager.WorldController;
            
            InitSkyController();
        }

        private void InitSkyController()
        {
            // Replaces any sky assigned in the inspector with the first one found in the scene,
            // which is null when the scene has none.
            SkyController = FindObjectOfType<TOD_Sky>();

            if (SkyController != null)
            {
                // If no camera is found under the sky object, SkyboxCamera keeps whatever value it
                // already had.
                var cam = SkyController.gameObject.GetComponentInChildren<Camera>();

                if (cam != null)
                {
                    SkyboxCamera = cam.gameObject;
                }
            }
        }

        public void ManualUpdate(float deltaTime)
        {
            if (_worldController != null && SkyController != null)
            {
                _cyclePercentSmooth = _worldController.GameTimeController.GetDayNightCycleSmoothPercent();
                
                // The smoothed value is treated as a fraction of a day, so 0.25 becomes hour 6.
                SkyController.Cycle.Hour = _cyclePercentSmooth * 24f;
            }
        }
    }
}
