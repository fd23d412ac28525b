/*
 * Sends the game's analytics through Unity Analytics. Readiness is just whether Analytics is
 * enabled. A session start, an event or a screen each becomes one custom event with its fields in
 * a dictionary: the session start carries the current game version, and an event's category
 * becomes the event name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace Assets.Scripts.Controllers.Aanlytics
{
    /// <summary>
    /// Sends the game's analytics events to Unity Analytics
    /// </summary>
    public class UnityAnalyticsAdapter : MonoBehaviour, IAnalyticsAdapter
    {
        public bool PrepareAnalyticsSystem()
        {
            return Analytics.enabled;
        }

        public void StartSession()
        {
            Analytics.CustomEvent("SessionStart", new Dictionary<string, object> { { "version", GameVersionInfo.CurrentVersion } });
        }

        public void LogEvent(string category, string action, string label, long value)
        {
            Analytics.CustomEvent(category, new Dictionary<string, object> { { "action", action }, { "label", label }, { "value", value } });
        }

        public void LogScreen(string screenName)
        {
            Analytics.CustomEvent("Screen", new Dictionary<string, object> { { "name", screenName } });
        }
    }
}
