/*
 * Warning dialog that fills its title and body labels from the show parameters and, on the back
 * button, fires an optional callback before closing itself.
 */
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuUi.MainMenuDialogs
{
    public class UiWarningDialogView : UiBaseDialogView
    {
        public GameObject BackButton;
        public UILabel TitleLabel;
        public UILabel WarningText;

        public System.Action OnWindowClosedAction;

        protected override void OnInitialize()
        {
            UIEventListener.Get(BackButton).onClick = BackButtonClicked;
            // Without parameters the labels keep whatever text the prefab already holds.
            if (ShowParams != null)
            {
                if (ShowParams.ContainsKey("text"))
                {
                    WarningText.text = Localization.Get(ShowParams["text"] as string);
                }
                // Checked after "text", so when both keys are given the ready-made localizedText
                // wins; the same order lets localizedTitle override title.
                if (ShowParams.ContainsKey("localizedText"))
                {
                    WarningText.text = ShowParams["localizedText"] as string;
                }
                if (ShowParams.ContainsKey("title"))
                {
                    TitleLabel.text = Localization.Get(ShowParams["title"] as string);
                }
                if (ShowParams.ContainsKey("localizedTitle"))
                {
                    TitleLabel.text = ShowParams["localizedTitle"] as string;
                }
            }
        }

        private void BackButtonClicked(GameObject go)
        {
            // The callback runs before Close destroys the dialog.
            if (OnWindowClosedAction != null)
            {
                OnWindowClosedAction();
            }
            Close();
        }
    }
}
