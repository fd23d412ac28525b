using System;
using System.Globalization;
using Assets.Scripts.Controllers;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace Assets.Scripts.Models.GameSettings
{
    /// <summary>
    /// Keeps the user's settings preset (in the user's Settings JSON) and applies it
    /// </summary>
    public class SettingsManager
    {
        // Languages the game is translated into, in the order the language selector goes through them
        private static readonly string[] Languages = { "English", "Russian", "Italian", "German", "French", "Spanish", "Portuguese", "Turkish", "Polish" };

        private const float MinDrawDistance = 200f;
        private const float MaxDrawDistance = 1000f;

        private GameManager _gameManager;

        public GameSettingsPreset CurrentPreset { get; private set; }

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            CurrentPreset = new GameSettingsPreset(_gameManager.GameServerApi.User.Settings, string.Empty);
        }

        /// <summary>
        /// The language of the system if the game has it, English otherwise
        /// </summary>
        public static string GetSystemLanguage()
        {
            var systemLanguage = CultureInfo.CurrentUICulture.EnglishName;
            foreach (var language in Languages)
            {
                if (systemLanguage.StartsWith(language, StringComparison.Ordinal))
                {
                    return language;
                }
            }

            return Languages[0];
        }

        public string GetCurrentLanguage()
        {
            return CurrentPreset.Language;
        }

        /// <summary>
        /// Switches to the next language and returns it
        /// </summary>
        public string SetNextLanguage()
        {
            var index = (Array.IndexOf(Languages, CurrentPreset.Language) + 1) % Languages.Length;
            CurrentPreset.Language = Languages[index];
            Localization.language = CurrentPreset.Language;
            SendSettings();
            return CurrentPreset.Language;
        }

        /// <summary>
        /// Writes the current preset into the user's settings and saves the user
        /// </summary>
        public void SendSettings()
        {
            _gameManager.GameServerApi.User.Settings = CurrentPreset.GetSerializedJson();
            _gameManager.GameServerApi.SaveUser();
        }

        public void ApplyMainSettings()
        {
            QualitySettings.SetQualityLevel(CurrentPreset.GraphicsQuality);
            Localization.language = CurrentPreset.Language;
            _gameManager.SoundManager.SetCommonMusicVolume(CurrentPreset.MusicVolume);
            _gameManager.SoundManager.SetCommonFxVolume(CurrentPreset.SoundVolume);
        }

        public void ApplyInGameSettings()
        {
            ApplyMainSettings();

            var player = _gameManager.LevelManager.Player;
            player.PlayerMovementController.SensivityMult = CurrentPreset.ControlSensivity;

            var playerCamera = player.PlayerCameraFxController.PlayerCamera;
            playerCamera.farClipPlane = Mathf.Lerp(MinDrawDistance, MaxDrawDistance, CurrentPreset.DrawDistance);
            var sunShafts = playerCamera.GetComponent<SunShafts>();
            if (sunShafts != null)
            {
                sunShafts.enabled = CurrentPreset.SunShafts > 0;
            }
        }
    }
}
