/*
 * Shows a log message: the label bobs up and back down, stays visible, then fades out. A new
 * message replaces the running one only while _canInterrupt is true. The flag is false during the
 * bob, so messages that arrive then are dropped.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class InfoLogTextController : MonoBehaviour
    {
        public UIWidget WidgetToFade;
        public UILabel TextLabel;
        public float TextShowTime;

        private bool _canInterrupt = true;

        public void ShowText(string textToShow)
        {
            if (_canInterrupt)
            {
                StopAllCoroutines();
                TextLabel.text = textToShow;
                StartCoroutine(ShowTextCoroutine());
            }
        }

        private IEnumerator ShowTextCoroutine()
        {
            // During the bob the label rises for about 0.25 s to about 10 units (0.25 * 40), then
            // falls back over the same time.
            _canInterrupt = false;
            WidgetToFade.alpha = 1f;

            var currPosition = Vector3.zero;
            TextLabel.transform.localPosition = currPosition;

            var fadeTime = 0f;
            while (fadeTime < 0.25f)
            {
                fadeTime += Time.deltaTime;
                currPosition.y = fadeTime*40;
                TextLabel.transform.localPosition = currPosition;
                yield return new WaitForEndOfFrame();
            }

            while (fadeTime > 0)
            {
                fadeTime -= Time.deltaTime;
                currPosition.y = fadeTime*40;
                TextLabel.transform.localPosition = currPosition;
                yield return new WaitForEndOfFrame();
            }

            TextLabel.transform.localPosition = Vector3.zero;
            _canInterrupt = true;

            // The hold lasts TextShowTime minus 1.5 seconds, followed by a one-second fade. E.g.
            // TextShowTime 4 gives a 0.5 s bob, a 2.5 s hold and a 1 s fade, 4 s in all.
            yield return new WaitForSeconds(TextShowTime - 1.5f);

            fadeTime = 1f;
            while (fadeTime > 0)
            {
                fadeTime -= Time.deltaTime;
                WidgetToFade.alpha = fadeTime;
                yield return new WaitForEndOfFrame();
            }

            WidgetToFade.alpha = 0f;
        }

        private void OnDisable()
        {
            // Deactivation halts the coroutine, possibly mid-bob. Resetting the flag here keeps
            // the controller from refusing every later message.
            _canInterrupt = true;
        }
    }
}
