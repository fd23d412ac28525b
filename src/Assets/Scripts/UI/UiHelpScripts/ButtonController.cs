/*
 * Press feedback for a button: shrinks the object by ScaleSize on press, optionally playing a
 * click sound, and restores unit scale on release.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.UiHelpScripts
{
    public class ButtonController : MonoBehaviour
    {
        public UISprite IconSprite;
        public UISprite BackgroundSprite;
        public UISprite FillSprite;
        public UILabel Label;

        public bool PlaySound;

        public float ScaleSize = -0.2f;

        public string ButtonMessage { get; set; }

        private void Start()
        {
            UIEventListener.Get(gameObject).onPress += OnButtonPress;
        }

        private void OnButtonPress(GameObject go, bool state)
        {
            if (state)
            {
                // With the default -0.2 a unit-scaled button goes to 0.8 on each axis.
                go.transform.localScale += new Vector3(ScaleSize, ScaleSize, ScaleSize);

                if (PlaySound)
                {
                    SoundManager.Instance.PlayUiSound("button_click");
                }
            }
            else
            {
                // Release sets scale 1 outright rather than undoing the press offset.
                go.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }
}
