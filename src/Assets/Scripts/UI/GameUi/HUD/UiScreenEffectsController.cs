/*
 * Plays a damage overlay with one coroutine that fades a widget's alpha up, holds it, then fades
 * it down. Repeat calls restart the effect only after the fade-in, because _canInterrupt stays
 * false until then.
 */
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiScreenEffectsController : MonoBehaviour
    {
        // Unity references
        public UIWidget WidgetToFade;
        public float WidgetShowTime;

        // private local variables
        private const float MAX_ALPHA = 0.5f;
        private bool _canInterrupt = true;

        public void ShowDamageEffect()
        {
            if (_canInterrupt)
            {
                StopAllCoroutines();
                StartCoroutine(ShowEffectCoroutine());
            }
        }

        /// <summary>
        /// With WidgetShowTime 2, alpha rises to MAX_ALPHA over 0.25 s (fadeTime*4 reaches 1). It
        /// then holds for 1.5 s and falls from 0.5 to 0 over 1 s.
        /// </summary>
        private System.Collections.IEnumerator ShowEffectCoroutine()
        {
            _canInterrupt = false;
            WidgetToFade.alpha = 1;
            float fadeTime = 0;
            while (fadeTime < 0.25f)
            {
                fadeTime += Time.deltaTime;
                WidgetToFade.alpha = fadeTime*4*MAX_ALPHA;
                yield return new WaitForEndOfFrame();
            }
            _canInterrupt = true;
            yield return new WaitForSeconds(WidgetShowTime - 0.5f);
            fadeTime = 1;
            while (fadeTime > 0)
            {
                fadeTime -= Time.deltaTime;
                WidgetToFade.alpha = fadeTime*MAX_ALPHA;
                yield return new WaitForEndOfFrame();
            }
            // Setting exactly 0 matters because the last step can push fadeTime, and so alpha,
            // slightly below zero.
            WidgetToFade.alpha = 0;
        }
    }
}
