/*
 * Briefly shows the icon, localized name and "+amount" of an item just received, then hides it two
 * seconds after the latest SetItem. Only one fade coroutine is kept at a time.
 */
using UnityEngine;
using Assets.Scripts.Controllers.World.Base;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiResourceIncomeWidget : UiBaseWidget
    {
            public UISprite ResourceIcon;
            public UILabel ResourceNameLabel;
            public UILabel ResChangedAmount;

            private Coroutine _fadeCoroutine;

            public void SetItem(ItemHolder addedItem)
            {
                // Stopping the pending fade restarts the timer. Items arriving 1.5 s apart keep
                // the widget up until 2 s after the second one.
                if (_fadeCoroutine != null)
                {
                    StopCoroutine(_fadeCoroutine);
                }

                ResourceIcon.spriteName = addedItem.Item.Icon;
                ResourceNameLabel.text = Localization.Get(addedItem.Item.LocalizedName);
                ResChangedAmount.text = "+" + addedItem.Amount;
                Enable();
                _fadeCoroutine = StartCoroutine(FadeCoroutine());
            }

            private System.Collections.IEnumerator FadeCoroutine()
            {
                yield return new WaitForSeconds(2.0f);
                Disable();
            }

            private void OnDestroy()
            {
                if (_fadeCoroutine != null)
                {
                    StopCoroutine(_fadeCoroutine);
                }
            }
    }
}
