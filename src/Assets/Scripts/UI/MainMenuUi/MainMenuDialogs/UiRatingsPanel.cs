/*
 * Dialog whose only behavior is closing itself when the wired ExitButton is clicked; the click
 * handler is bound during initialization.
 */
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuUi.MainMenuDialogs
{
    public class UiRatingsPanel : UiBaseDialogView
    {
        public GameObject ExitButton;

        protected override void OnInitialize()
        {
            UIEventListener.Get(ExitButton).onClick = ExitButtonClicked;
        }

        private void ExitButtonClicked(GameObject go)
        {
            Close();
        }
    }
}
