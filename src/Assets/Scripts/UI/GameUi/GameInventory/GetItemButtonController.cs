/*
 * Each time the object is enabled, resizes the icon sprite through GameHelper with both size
 * values set to 90.
 */
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    public class GetItemButtonController : MonoBehaviour
    {
        public UISprite IconSprite;

        private void OnEnable()
        {
            GameHelper.SetSpriteSizeByHeight(IconSprite, 90, 90);
        }
    }
}
