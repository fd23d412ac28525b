/*
 * Holds the player's settings. Each one is read from the settings JSON, with a default when its
 * key is missing, and written back under the same key, so a preset comes through a save and load
 * unchanged.
 */
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.GameSettings
{
    /// <summary>
    /// Settings of the game (video, audio, controls, language) as kept in the user's Settings JSON
    /// </summary>
    public class GameSettingsPreset
    {
        public int GraphicsQuality;
        public int WaterQuality;
        /// <summary>
        /// Sun shafts are turned on for any value above zero.
        /// </summary>
        public int SunShafts;
        /// <summary>
        /// A fraction from 0 to 1 that SettingsManager maps onto a far clip plane from 200 to 1000,
        /// so the default 0.5 gives 600.
        /// </summary>
        public float DrawDistance;
        public float GrassAmount;
        public float MusicVolume;
        public float SoundVolume;
        public float ControlSensivity;
        public string Language;

        /// <param name="language">Language to use; empty to take the one of the JSON</param>
        public GameSettingsPreset(JSONObject json, string language)
        {
            GraphicsQuality = json.GetIntField("graphics_quality", 2);
            WaterQuality = json.GetIntField("water_quality", 1);
            SunShafts = json.GetIntField("sun_shafts", 1);
            DrawDistance = json.GetFloatField("draw_distance", 0.5f);
            GrassAmount = json.GetFloatField("grass_amount", 0.5f);
            MusicVolume = json.GetFloatField("music_volume", 1f);
            SoundVolume = json.GetFloatField("sound_volume", 1f);
            ControlSensivity = json.GetFloatField("control_sensivity", 1f);
            // A non-empty language argument overrides the saved one; with neither, the system
            // language is used.
            Language = string.IsNullOrEmpty(language) ? json.GetStringField("language", SettingsManager.GetSystemLanguage()) : language;
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            // The key names here must match those read in the constructor, or the value falls back
            // to its default on the next load.
            json.AddField("graphics_quality", GraphicsQuality);
            json.AddField("water_quality", WaterQuality);
            json.AddField("sun_shafts", SunShafts);
            json.AddField("draw_distance", DrawDistance);
            json.AddField("grass_amount", GrassAmount);
            json.AddField("music_volume", MusicVolume);
            json.AddField("sound_volume", SoundVolume);
            json.AddField("control_sensivity", ControlSensivity);
            json.AddField("language", Language);
            return json;
        }
    }
}
