// Stand-in for Google Play Games' GooglePlayGames.PlayGamesPlatform (written from the game's calls, not the product's code).
// There is no Google Play sign-in here: the local user (Social's) is never signed in, achievement updates
// fail and saved-game requests answer with an authentication error.
using System;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private PlayGamesPlatform()
        {
        }

        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        // Makes Google Play Games the platform behind Social.
        public static void Activate()
        {
            Social.Active = Instance;
        }

        public ILocalUser localUser => Social.localUser;

        public ISavedGameClient SavedGame { get; } = new SignedOutSavedGameClient();

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            callback?.Invoke(false);
        }

        public void ShowAchievementsUI()
        {
            Debug.LogWarning("ShowAchievementsUI: not signed in to Google Play Games.");
        }
    }
}
