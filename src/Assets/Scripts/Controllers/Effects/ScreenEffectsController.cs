/*
 * Sets up screen effects for a level. Initialize initializes the blur controller. When the scene
 * contains a RealSunPlaceController, Initialize also initializes it and points the player camera's
 * SunShafts effect at its transform. ShowDamageEffect starts the damage animation coroutine on
 * every call. Both it and StopDamageEffect stop a previous run only while BloodAnimationPlayed is
 * true. The animation coroutine ends at once.
 */
namespace Assets.Scripts.Controllers.Effects
{
    using System.Collections;

    using Assets.Scripts.Controllers.World;

    using UnityEngine;

    using UnityStandardAssets.ImageEffects;

    public class ScreenEffectsController : MonoBehaviour
    {
        #region controllers
        public BlurEffectController BlurEffect;

        #endregion

        #region Info fields
        private GameManager _gameManager;
        /// <summary>
        /// Gates the stopping of a running damage animation; in this class it is only ever set to
        /// false.
        /// </summary>
        public bool BloodAnimationPlayed { get; set; }
        private SunShafts _sunShaftsController;
        private Coroutine _bloodAnimationCoroutine;

        #endregion

        #region Public methods
        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            BlurEffect.Initialize(_gameManager);

            RealSunPlaceController sunPlaceController = FindObjectOfType<RealSunPlaceController>();
            if (sunPlaceController != null)
            {
                sunPlaceController.Initialize(_gameManager);
                // The level's player must already exist; SunShafts is configured only when the
                // player camera has that component.
                _sunShaftsController = _gameManager.LevelManager.Player.PlayerCameraFxController.PlayerCamera.GetComponent<SunShafts>();
                if (_sunShaftsController != null)
                {
                    _sunShaftsController.sunTransform = sunPlaceController.transform;
                }
            }
        }

        /// <summary>
        /// Shows the damage effect.
        /// </summary>
        public void ShowDamageEffect()
        {
            // The old coroutine is stopped only if the flag is set and a handle exists; a new one
            // is started regardless.
            if (BloodAnimationPlayed && _bloodAnimationCoroutine != null)
            {
                BloodAnimationPlayed = false;
                StopCoroutine(_bloodAnimationCoroutine);
            }

            _bloodAnimationCoroutine = StartCoroutine(ShowDamageEffectAnimation());
        }

        /// <summary>
        /// Stops the damage effect.
        /// </summary>
        public void StopDamageEffect()
        {
            if (BloodAnimationPlayed && _bloodAnimationCoroutine != null)
            {
                BloodAnimationPlayed = false;
                StopCoroutine(_bloodAnimationCoroutine);
            }
        }
        
        #endregion

        #region Private methods

        /// <summary>
        /// Shows the damage effect animation.
        /// </summary>
        /// <returns>
        /// The damage effect animation.
        /// </returns>
        private IEnumerator ShowDamageEffectAnimation()
        {
            yield break;
        }
        #endregion
    }
}
