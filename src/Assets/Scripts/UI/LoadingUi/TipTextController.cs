/*
 * Shows a random localized loading tip each time the object is enabled.
 */
using UnityEngine;

namespace Assets.Scripts.UI.LoadingUi
{
    public class TipTextController : MonoBehaviour
    {
        // Unity references
        public UILabel TipText;

        // private local variables
        private const int TipsCount = 12;

        void OnEnable()
        {
            // The int Random.Range excludes its upper bound, so keys run from tip_text_0 to
            // tip_text_11.
            TipText.text = Localization.Get("tip_text_" + Random.Range(0, TipsCount));
        }
    }
}
