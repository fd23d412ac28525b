/*
 * Keeps a clock reading taken from a remote HTTP response and the first and last launch times
 * stored in PlayerPrefs, and derives the elapsed spans between them. GetServerTimeAsync must
 * complete and set CurrentServerTime before SetFirstLaunchTime can store anything and before
 * either span can be non-null. All state is static and shared by every caller.
 */
using System;
using System.Linq;
using RestSharp;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers
{
    public class ServerTimeManager
    {
        public static DateTime? CurrentServerTime { get; set; }
        public static DateTime? FirstLaunchTime { get; set; }
        public static RestClient Client { get; set; }

        /// <summary>
        /// Cached after the first successful computation and never reset, so later changes to
        /// CurrentServerTime do not change the returned span.
        /// </summary>
        private static TimeSpan? _timeSpanFromFirstLaunch;
        private static string LAST_LAUNCH_TIME = "LastLaunchTime";

        static ServerTimeManager()
        {
            Client = new RestClient("http://www.google.com/") {Timeout = 5000};
        }
        
        public static void SetFirstLaunchTime()
        {
            // Writes only once: after the key exists, later launches keep the original value.
            if (!PlayerPrefs.HasKey("FirstLaunchTime") && CurrentServerTime != null)
            {
                Debug.Log("SET FIRST LAUNCH TIME - " + CurrentServerTime);
                PlayerPrefs.SetString("FirstLaunchTime", CurrentServerTime.ToString());
                PlayerPrefs.Save();
            }
        }

        public static TimeSpan? GetTimeSpanFromFirstLaunch()
        {
            if (_timeSpanFromFirstLaunch != null)
            {
                return _timeSpanFromFirstLaunch;
            }

            var firstTime = GetFirstLaunchTime();
            if (firstTime != null && CurrentServerTime != null)
            {
                // Example: a stored first launch of 10:00 and a server time of 12:30 on the same
                // day give a span of 2:30.
                _timeSpanFromFirstLaunch = CurrentServerTime - firstTime;
                Debug.Log(_timeSpanFromFirstLaunch);
                return _timeSpanFromFirstLaunch;
            }

            return null;
        }

        public static void GetServerTimeAsync()
        {
            var request = new RestRequest(Method.GET);
            // The callback runs when the response arrives, which can be after this method has
            // returned; CurrentServerTime stays unchanged if the response has no Date header.
            Client.ExecuteAsync(request, response =>
            {
                var responseDate = new DateTime();
                var responseHeader = response.Headers.FirstOrDefault(x => x.Name == "Date");
                if (responseHeader == null) return;
                // Quote characters are stripped from the header value before parsing.
                DateTime.TryParse(responseHeader.Value.ToString().Replace("\"", string.Empty), out responseDate);
                CurrentServerTime = responseDate;
                Debug.Log("GOT Google TIME");
            });
        }

        public static TimeSpan? GetTimeSpanFromLastLaunch()
        {
            var lastTime = GetLastLaunchTime();
            // Lifted subtraction yields null when either the server time or the stored last launch
            // time is null.
            var timeSpan = CurrentServerTime - lastTime;
            return timeSpan;
        }

        private static DateTime? GetFirstLaunchTime()
        {
            if (!PlayerPrefs.HasKey("FirstLaunchTime"))
            {
                return null;
            }
            var s = PlayerPrefs.GetString("FirstLaunchTime");
            var time = new DateTime();
            if (DateTime.TryParse(s, out time))
            {
                return time;
            }
            return null;
        }
        
        private static DateTime? GetLastLaunchTime()
        {
            if (!PlayerPrefs.HasKey(LAST_LAUNCH_TIME))
            {
                return null;
            }

            var s = PlayerPrefs.GetString(LAST_LAUNCH_TIME);
            if (!string.IsNullOrEmpty(s))
            {
                DateTime.TryParse(s, out var time);
                return time;
            }

            return null;
        }
    }
}
