// Stand-in for Unity's UnityEngine.Social and UnityEngine.SocialPlatforms ILocalUser and ISocialPlatform
// (engine stand-in; not Unity's code). There is no sign-in service here: the local user is never
// authenticated and progress reports fail.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static readonly LocalUser _user = new LocalUser();

        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser => _user;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            callback?.Invoke(false);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            callback?.Invoke(false);
        }

        public static void ShowLeaderboardUI()
        {
            Debug.LogWarning("Social: not signed in, no leaderboard to show");
        }

        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated => false;

            public string userName => "";

            public void Authenticate(Action<bool> callback)
            {
                callback?.Invoke(false);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        string userName { get; }

        void Authenticate(System.Action<bool> callback);
    }

    public interface ISocialPlatform
    {
    }
}
