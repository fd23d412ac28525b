/*
 * Main menu screen that initializes its button panel with the screen's own show parameters, starts
 * the main theme music, and maps two screen mode names to showing or hiding the panel.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuUi
{
    public class UiMainMenuScreenView : UiBaseScreenView
    {
        public UiMainMenuButtonsPanel MenuButtonsPanel;

        protected override void OnInitialize()
        {
            MenuButtonsPanel.Init(GameManager, ShowParams);

            SoundManager.Instance.PlayMusic("main_theme_music", 0f, 1, true);
        }

        public override void SetScreenMode(string screenModeName)
        {
            // Any other mode name is ignored.
            if (screenModeName == "HideMainMenuButtons")
            {
                MenuButtonsPanel.Hide();
            }
            else if (screenModeName == "ShowMainMenuButtons")
            {
                MenuButtonsPanel.Show();
            }
        }

        public override void OnClose()
        {
        }
    }
}
