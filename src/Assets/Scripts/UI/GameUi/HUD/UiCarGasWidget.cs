/*
 * Shows a car's gas as current/max text and a fill fraction of the maximum.
 */
using Assets.Scripts.Controllers.World.Technics;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiCarGasWidget : UiBaseWidget
    {
        public UILabel GasAmountLabel;
        public UISprite IconSprite;
        public UISprite FilledSprite;

        public void Refresh(OihCarController carController)
        {
            // Zero or negative gas shows 0 with an empty fill. Otherwise both values are printed
            // without decimals, e.g. 25 of 60 shows "25/60".
            if (carController.GasLevel > 0)
            {
                GasAmountLabel.text = carController.GasLevel.ToString("F0") +
                                      "/" +
                                      carController.MaxGasLevel.ToString("F0");

                FilledSprite.fillAmount = carController.GasLevel/carController.MaxGasLevel;
            }
            else
            {
                GasAmountLabel.text = 0 + "/" + carController.MaxGasLevel;
                FilledSprite.fillAmount = 0;
            }
        }
    }
}
