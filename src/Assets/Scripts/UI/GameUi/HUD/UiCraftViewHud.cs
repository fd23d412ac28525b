/*
 * Sets up the craft HUD section. It passes the GameManager to its craft progress widget and hides
 * the workbench marker, which PlayerUiController toggles later.
 */
using Assets.Scripts.UI.GameUi.Craft;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiCraftViewHud : UiBaseWidget
    {
        public GameObject WorkbenchMarker;
        public CraftProgressWidget CraftProgressWidget;

        protected override void OnInitialize()
        {
            CraftProgressWidget.Initialize(GameManager);
            WorkbenchMarker.SetActive(false);
        }
    }
}
