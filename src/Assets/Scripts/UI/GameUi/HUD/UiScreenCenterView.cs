/*
 * Holds the scene references for the screen-centre HUD (info log, crosshair and central label) and
 * has no behaviour of its own.
 */
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiScreenCenterView : UiBaseWidget
    {
        // Unity references
        public InfoLogTextController InfoLog;
        public UISprite Crosshair;
        public UILabel CentralInfoLabel;
    }
}
