/*
 * Holds a bullet hit controller reference set from outside and stores the game manager passed to
 * Initialize; it does nothing else with either.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.Effects
{

    /// <summary>
    /// Holds the effect controllers.
    /// </summary>
    public class EffectsController : MonoBehaviour
    {
        #region controllers
        public BulletHitController BulletHitController;

        #endregion

        #region Info fields
        private GameManager _gameManager;

        #endregion

        #region Public methods  
        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
        }
        #endregion
    }
}
