/*
 * Loading screen panel adding nothing to the base hideable panel.
 */
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuUi
{
    public class UiLoadingScreenPanel : UiBasePanelView
    {
    }
}
