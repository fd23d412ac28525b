/*
 * Drives the full-screen loading overlay. Show makes it opaque and input-blocking, an optional
 * AsyncOperation feeds the progress bar each frame, and when Unity reports a loaded level the
 * content hides and the background fades out. IsEnabled stays true from Show until the fade
 * finishes, not just until the level loads. Show may be called mid-fade: it stops the coroutine
 * and restores full opacity so the overlay reappears solid.
 */
using UnityEngine;
using Assets.Scripts.UI.UiHelpScripts;

namespace Assets.Scripts.UI.LoadingUi
{
    public class LoaderScreen : MonoBehaviour
    {
            // Unity references
            public UISprite LoaderBackground;
            public UITexture LoaderBackgroundImage;
            public BoxCollider LoaderBackgroundCollider;
            public GameObject LoaderContent;
            public UILabel PlayerIdText;
            public UiProgressBarController LoadingBar;

            // private local variables
            private Coroutine _fadeCoroutine;
            private AsyncOperation _loadLevelAsyncOperation;
            private bool _loadingLevel;

            /// <summary>
            /// This is true from Show until FadeBackground completes.
            /// </summary>
            public bool IsEnabled{ get; private set; }

            public void Initialize()
            {
                LoaderBackground.gameObject.SetActive(false);
                LoaderContent.SetActive(false);
                IsEnabled = false;
            }

            public void Show()
            {
                LoadingBar.Disable();
                if (_fadeCoroutine != null)
                {
                    StopCoroutine(_fadeCoroutine);
                    // A stopped fade may have left alpha partly reduced, so it is restored to 1
                    // here.
                    LoaderBackground.color = new Color(LoaderBackground.color.r, LoaderBackground.color.g, LoaderBackground.color.b, 1);
                    _fadeCoroutine = null;
                }
                LoaderBackground.gameObject.SetActive(true);
                LoaderBackgroundImage.enabled = true;
                LoaderBackgroundCollider.enabled = true;
                LoaderContent.SetActive(true);

                IsEnabled = true;
            }

            public void SetProgressBarFillAmount(float fillAmount)
            {
                LoadingBar.SetFillAmount(fillAmount);    
            }

            public void SetProgressBarFillAmount(float fillAmount, string textToShow)
            {
                LoadingBar.SetFillAmount(fillAmount, textToShow);
            }

            public void ShowPlayerId(string playerId)
            {
            }

            /// <summary>
            /// Unity sends this message after a scene loads. It starts the fade and hides the
            /// content and bar immediately rather than waiting for the fade.
            /// </summary>
            private void OnLevelWasLoaded(int level)
            {
                _fadeCoroutine = StartCoroutine(FadeBackground());
                LoaderContent.SetActive(false);
                LoadingBar.Disable();
            }

            /// <summary>
            /// The picture switches off at once, and the plain background stays opaque for 1 s.
            /// Alpha then falls from 1 to 0 over 2 s as fadeTime/fadeTimeMax, for example 0.5 after
            /// 1 s.
            /// </summary>
            private System.Collections.IEnumerator FadeBackground()
            {
                LoaderBackgroundImage.enabled = false;
                yield return new WaitForSeconds(1.0f);
                float fadeTimeMax = 2;
                for (float fadeTime = fadeTimeMax; fadeTime > 0; fadeTime -= Time.deltaTime)
                {
                    LoaderBackground.color = new Color(LoaderBackground.color.r, LoaderBackground.color.g, LoaderBackground.color.b, fadeTime/fadeTimeMax);
                    yield return new WaitForEndOfFrame();
                }
                LoaderBackground.gameObject.SetActive(false);
                LoaderBackgroundCollider.enabled = false;
                // Alpha goes back to 1 while the object is inactive, so the next Show starts fully
                // opaque.
                LoaderBackground.color = new Color(LoaderBackground.color.r, LoaderBackground.color.g, LoaderBackground.color.b, 1);
                IsEnabled = false;
                _fadeCoroutine = null;
            }

            void Update()
            {
                CheckIfLoadingLevel();
            }

            public void SetLoadLevelAsyncOperation(AsyncOperation asyncOper)
            {
                _loadLevelAsyncOperation = asyncOper;
            }

            /// <summary>
            /// While the operation runs, the bar follows its 0-to-1 progress. _loadingLevel makes
            /// the bar disable only once afterwards, because the finished operation stays stored.
            /// </summary>
            private void CheckIfLoadingLevel()
            {
                if (_loadLevelAsyncOperation != null && !_loadLevelAsyncOperation.isDone)
                {
                    LoadingBar.SetFillAmount(_loadLevelAsyncOperation.progress);
                    _loadingLevel = true;
                }
                else if (_loadingLevel)
                {
                    _loadingLevel = false;
                    LoadingBar.Disable();
                }
            }
    }
}
