// Stand-in for Google Play Games' GooglePlayGames.PlayGamesPlatform (written from the game's calls, not the product's code).
// There is no Google Play sign-in here: the local user is never signed in, achievement updates fail and
// saved-game requests answer with an authentication error.
using System;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform _instance;

        private readonly ILocalUser _localUser = new SignedOutUser();
        private readonly ISavedGameClient _savedGame = new SignedOutSavedGameClient();

        private PlayGamesPlatform()
        {
        }

        public static PlayGamesPlatform Instance => _instance ?? (_instance = new PlayGamesPlatform());

        // Makes Google Play Games the platform behind Social.
        public static void Activate()
        {
            Social.Active = Instance;
        }

        public ILocalUser localUser => _localUser;

        public ISavedGameClient SavedGame => _savedGame;

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            callback?.Invoke(false);
        }

        public void ShowAchievementsUI()
        {
            Debug.LogWarning("ShowAchievementsUI: not signed in to Google Play Games.");
        }

        private sealed class SignedOutUser : ILocalUser
        {
            public bool authenticated => false;

            public string userName => "";

            public void Authenticate(System.Action<bool> callback)
            {
                callback?.Invoke(false);
            }
        }
    }
}
