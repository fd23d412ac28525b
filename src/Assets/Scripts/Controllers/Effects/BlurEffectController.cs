/*
 * Fades a blur shader on this object's renderer in and out. Initialize caches the renderer and its
 * material. EnableEffect and DisableEffect each stop any running fade of either kind before
 * starting their own, so at most one fade runs and the last call wins. A fraction is mapped by
 * Lerp onto a blur size of 0 to 10 for "_blurSizeXY". Enabling turns the renderer on at the start
 * of the fade, and disabling turns it off at the end.
 */
namespace Assets.Scripts.Controllers.Effects
{
    using System.Collections;

    using UnityEngine;

    public class BlurEffectController : MonoBehaviour
    {
        #region Info fields
        private GameManager _gameManager;

        private Transform _cachedTransform;
        private Material _material;
        private Renderer _renderer;
        /// <summary>
        /// The last fraction applied; a fade-out starts from this value.
        /// </summary>
        private float _effectValue;

        private Coroutine _enableCoroutine;
        private Coroutine _disableCoroutine;

        /// <summary>
        /// Used both as a Lerp bound and as a fraction passed to SetEffectValue; both uses mean
        /// zero.
        /// </summary>
        private const float MIN_EFFECT_VALUE = 0f;
        private const float MAX_EFFECT_VALUE = 10f;

        #endregion

        #region Public methods
        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;

            _cachedTransform = transform;
            _renderer = _cachedTransform.GetComponent<Renderer>();
            // Renderer.material returns this renderer's own material instance, so shader changes
            // do not touch the shared asset.
            _material = _renderer.material;
        }

        public void EnableEffect(float effectValue, float adjustTime)
        {
            if (_disableCoroutine != null)
            {
                StopCoroutine(_disableCoroutine);
            }
            if (_enableCoroutine != null)
            {
                StopCoroutine(_enableCoroutine);
            }

            _enableCoroutine = StartCoroutine(EnableEffectCoroutine(effectValue, adjustTime));
        }

        public void DisableEffect(float adjustTime)
        {
            if (_enableCoroutine != null)
            {
                StopCoroutine(_enableCoroutine);
            }
            if (_disableCoroutine != null)
            {
                StopCoroutine(_disableCoroutine);
            }

            _disableCoroutine = StartCoroutine(DisableEffectCoroutine(adjustTime));
        }
        #endregion

        #region Private methods
        private void SetEffectValue(float effectValue)
        {
            _effectValue = effectValue;
            // Mathf.Lerp clamps its t to 0..1: a fraction of 0.5 gives blur 5, and any fraction
            // above 1 gives 10.
            _material.SetFloat("_blurSizeXY", Mathf.Lerp(MIN_EFFECT_VALUE, MAX_EFFECT_VALUE, effectValue));
        }

        private IEnumerator EnableEffectCoroutine(float effectValue, float adjustTime)
        {
            // Every fade-in restarts from zero, even when the blur is already partly visible.
            SetEffectValue(MIN_EFFECT_VALUE);
            _renderer.enabled = true;
            
            float changeTime = 0f;
            while (changeTime < adjustTime)
            {
                // For example, effectValue 1 and adjustTime 0.5 give fraction 0.5 (blur 5) after
                // 0.25 s. An adjustTime of zero or less skips the loop and jumps straight to the
                // final value.
                SetEffectValue(effectValue * (changeTime / adjustTime));
                changeTime += Time.deltaTime;
                // Resumes once per frame, after rendering.
                yield return new WaitForEndOfFrame();
            }

            SetEffectValue(effectValue);
            _enableCoroutine = null;
        }

        private IEnumerator DisableEffectCoroutine(float adjustTime)
        {
            float changeTime = adjustTime;
            // Capturing the current value lets a fade-out that starts mid-fade-in fall from
            // wherever it is. For example, start 0.8 with adjustTime 1 gives 0.4 after 0.5 s.
            float startEffectValue = _effectValue;
            while (changeTime > 0)
            {
                SetEffectValue(startEffectValue * (changeTime / adjustTime));
                changeTime -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            SetEffectValue(MIN_EFFECT_VALUE);
            _renderer.enabled = false;
            _disableCoroutine = null;
        }
        #endregion
    }
}
