/*
 * Widget that shows a flag for the current game language and steps to the next language on click;
 * a fixed table built at initialization maps each language name from the settings manager to a
 * flag sprite name.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.UI.GameUi.HUD;

namespace Assets.Scripts.UI.MainMenuUi.MainMenuOthers
{
    public class LanguageSelector : UiBaseWidget
    {
        public UISprite FlagSprite;

        private Dictionary<string, string> _langToFlag;

        protected override void OnInitialize()
        {
            InitializeSprites();

            GetLanguageFromSettings();
        }

        private void GetLanguageFromSettings()
        {
            // Any language name the settings return must be one of the nine table keys, or the
            // dictionary lookup throws KeyNotFoundException.
            FlagSprite.spriteName = _langToFlag[GameManager.DataManager.SettingsManager.GetCurrentLanguage()];
        }

        /// <summary>
        /// Reached by name through NGUI's OnClick message rather than a bound delegate.
        /// </summary>
        private void OnClick()
        {
            string flag = GameManager.DataManager.SettingsManager.SetNextLanguage();
            FlagSprite.spriteName = _langToFlag[flag];
        }

        private void InitializeSprites()
        {
            _langToFlag = new Dictionary<string, string>();
            _langToFlag["English"] = "Flag_UsEng";
            _langToFlag["Russian"] = "Flag_Russia";
            _langToFlag["Italian"] = "Flag_Italy";
            _langToFlag["German"] = "Flag_Germany";
            _langToFlag["French"] = "Flag_France";
            _langToFlag["Spanish"] = "Flag_Spain";
            _langToFlag["Portuguese"] = "Flag_Portugal";
            _langToFlag["Turkish"] = "Flag_Turkey";
            _langToFlag["Polish"] = "Flag_Poland";
        }
    }
}
