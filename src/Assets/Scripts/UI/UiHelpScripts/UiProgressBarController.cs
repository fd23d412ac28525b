/*
 * Sets a bar's fill and optional text and shows the widget on any fill update. The text label
 * stays on until DisableTextLabel, even when the one-argument SetFillAmount is used later.
 */
using Assets.Scripts.UI.GameUi.HUD;

namespace Assets.Scripts.UI.UiHelpScripts
{
    public class UiProgressBarController : UiBaseWidget
    {
        public UISprite FillSprite;
        public UILabel TextLabel;

        public void SetFillAmount(float fillAmount)
        {
            FillSprite.fillAmount = fillAmount;
            if (!IsEnabled())
            {
                Enable();
            }
        }

        public void SetFillAmount(float fillAmount, string textToShow)
        {
            TextLabel.enabled = true;
            TextLabel.text = textToShow;
            SetFillAmount(fillAmount);
        }

        public void DisableTextLabel()
        {
            TextLabel.enabled = false;
        }
    }
}
