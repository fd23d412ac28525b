/*
 * Keeps six player ratings in PlayerPrefs as one JSON object under a single key. When the platform
 * user is signed in, it also reports each rating to its leaderboard through Unity's Social API.
 * SerializeRatings writes all six fields from the player's stats and saves the prefs.
 * DeserializeRatingsToModel reads them back into the same stats object, so the level's player must
 * exist. SaveLoadManager calls SerializeRatings on every game save.
 */
using System.Collections.Generic;
using Assets.Scripts.Tools.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Keeps the player's ratings between games and reports them to the leaderboards
    /// </summary>
    public class RatingsController
    {
        private const string RatingsKey = "RatingsValues";

        private readonly GameManager _gameManager;

        public RatingsController(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public void ShowUI()
        {
            // Returns without showing anything when the local user is not signed in.
            if (!Social.localUser.authenticated)
            {
                return;
            }

            Social.ShowLeaderboardUI();
        }

        /// <summary>
        /// Puts the kept ratings into the player's ratings
        /// </summary>
        public void DeserializeRatingsToModel()
        {
            var ratings = _gameManager.LevelManager.Player.PlayerStatsController.Ratings;
            // Field names must match those written in SerializeRatings. The walked and driven
            // distances are floats; the other four are ints.
            var json = new JSONObject(PlayerPrefs.GetString(RatingsKey));
            ratings.PlayerHunted = json.GetIntField("PlayerHunted");
            ratings.PlayerMined = json.GetIntField("PlayerMined");
            ratings.PlayerWalked = json.GetFloatField("PlayerWalked");
            ratings.PlayerBuilded = json.GetIntField("PlayerBuilded");
            ratings.PlayerFarmed = json.GetIntField("PlayerFarmed");
            ratings.PlayerDrived = json.GetFloatField("PlayerDrived");
        }

        /// <summary>
        /// Keeps the player's ratings and reports them to the leaderboards
        /// </summary>
        public void SerializeRatings()
        {
            var ratings = _gameManager.LevelManager.Player.PlayerStatsController.Ratings;
            var json = new JSONObject();
            json.AddField("PlayerHunted", ratings.PlayerHunted);
            json.AddField("PlayerMined", ratings.PlayerMined);
            json.AddField("PlayerWalked", ratings.PlayerWalked);
            json.AddField("PlayerBuilded", ratings.PlayerBuilded);
            json.AddField("PlayerFarmed", ratings.PlayerFarmed);
            json.AddField("PlayerDrived", ratings.PlayerDrived);
            PlayerPrefs.SetString(RatingsKey, json.ToString());
            // Save writes the prefs to disk now instead of waiting for the application to quit.
            PlayerPrefs.Save();

            if (Social.localUser.authenticated)
            {
                // Walked and driven distances are truncated to whole units for the leaderboards,
                // so 152.9 reports as 152. The other four widen from int to long.
                var scores = new Dictionary<string, long>
                {
                    { "GOOGLE_LEADERBOARD_ID_HUNTED", ratings.PlayerHunted },
                    { "GOOGLE_LEADERBOARD_ID_MINED", ratings.PlayerMined },
                    { "GOOGLE_LEADERBOARD_ID_WALKED", (long)ratings.PlayerWalked },
                    { "GOOGLE_LEADERBOARD_ID_BUILDED", ratings.PlayerBuilded },
                    { "GOOGLE_LEADERBOARD_ID_FARMED", ratings.PlayerFarmed },
                    { "GOOGLE_LEADERBOARD_ID_DRIVED", (long)ratings.PlayerDrived }
                };
                foreach (var score in scores)
                {
                    // Each report is sent without waiting. The callback ignores whether the score
                    // was accepted.
                    Social.ReportScore(score.Value, score.Key, success => { });
                }
            }
        }
    }
}
