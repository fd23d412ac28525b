/*
 * Owns the game's eleven achievements, loads their progress, and pushes it to the game server and
 * to the social achievement service. Init creates every entry at zero, then overlays progress from
 * an encrypted PlayerPrefs copy, which also triggers both uploads, or else from the server's
 * achievement string, which is only loaded. Increment and Unlock change progress in memory, and
 * SaveLocalAchievements writes the whole set back to PlayerPrefs, so the next Init takes the local
 * path. GetSerializedJson and FillData share one JSON layout keyed by type name.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Tools.WorkWithFiles;
using GooglePlayGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Assets.Scripts.Models
{
    public class AchievementsController : MonoBehaviour
    {
        private GameManager _gameManager;

        /// <summary>
        /// One entry per AchievementType except None; Increment, Unlock and FillData throw
        /// KeyNotFoundException for a type without an entry.
        /// </summary>
        private Dictionary<AchievementType, Achievement> _achievementsDictionary;

        /// <summary>
        /// The last JSON text loaded or saved; FillData parses this instead of taking an argument.
        /// </summary>
        public string CurrentAchievementsString { get; set; }
        /// <summary>
        /// PlayerPrefs key for the locally saved achievement set, also handed to the server API.
        /// </summary>
        private const string NOT_UPLOADED_ACHIEVEMENTS = "NotUploadedAchievements";

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;

            _achievementsDictionary = new Dictionary<AchievementType, Achievement>();
            // Google IDs, Apple IDs and finish values are fixed here; loaded data replaces only
            // the current, server and unlocked values, never these.
            _achievementsDictionary.Add(AchievementType.Lumberjack,
                new Achievement("GOOGLE_ACHIEVEMENT_ID_LUMBERJACK", "lumberjack", 0, 1000, 0,
                    AchievementType.Lumberjack, _gameManager));

            _achievementsDictionary.Add(AchievementType.Miner,
                new Achievement("GOOGLE_ACHIEVEMENT_ID_MINER", "miner", 0, 1000, 0,AchievementType.Miner, _gameManager));

            _achievementsDictionary.Add(AchievementType.BeginnerHunter,
                new Achievement("GOOGLE_ACHIEVEMENT_ID_BEGINNER_HUNTER", "beginner_hunter", 0, 3, 0, AchievementType.BeginnerHunter,
                    _gameManager));

            _achievementsDictionary.Add(AchievementType.Hunter,
                new Achievement("GOOGLE_ACHIEVEMENT_ID_HUNTER", "hunter", 0, 1, 0, AchievementType.Hunter, _gameManager));

            _achievementsDictionary.Add(AchievementType.ProfessionalHunter,
                new Achievement("GOOGLE_ACHIEVEMENT_ID_PROFESSIONAL_HUNTER", "professional_hunter", 0, 10, 0, AchievementType.ProfessionalHunter,
                    _gameManager));

            _achievementsDictionary.Add(AchievementType.Firemage,
                new Achievement("GOOGLE_ACHIEVEMENT_ID_FIREMAGE", "firemage", 0, 1, 0, AchievementType.Firemage, _gameManager));

            _achievementsDictionary.Add(AchievementType.Watermage,
                new Achievement("GOOGLE_ACHIEVEMENT_ID_WATERMAGE", "watermage", 0, 1, 0, AchievementType.Watermage, _gameManager));

            _achievementsDictionary.Add(AchievementType.Workman,
                new Achievement("GOOGLE_ACHIEVEMENT_ID_WORKMAN", "workman", 0, 500, 0, AchievementType.Workman, _gameManager));

            _achievementsDictionary.Add(AchievementType.Bowman,
                new Achievement("GOOGLE_ACHIEVEMENT_ID_BOWMAN", "bowman", 0, 100, 0, AchievementType.Bowman, _gameManager));

            _achievementsDictionary.Add(AchievementType.Richman,
                new Achievement("GOOGLE_ACHIEVEMENT_ID_RICHMAN", "richman", 0, 100000, 0, AchievementType.Richman, _gameManager));

            _achievementsDictionary.Add(AchievementType.RabbitLover,
                new Achievement("GOOGLE_ACHIEVEMENT_ID_RABBIT_LOVER", "rabbit_hunter", 0, 100000, 0, AchievementType.RabbitLover, _gameManager));

            Debug.Log("PlayerPrefs.HasKey(NOT_UPLOADED_ACHIEVEMENTS) " + PlayerPrefs.HasKey(NOT_UPLOADED_ACHIEVEMENTS));
            // The local copy takes priority over server data, and only this path uploads; FillData
            // must run first so that both sends carry the loaded values.
            if (PlayerPrefs.HasKey(NOT_UPLOADED_ACHIEVEMENTS))
            {
                var encrypt = PlayerPrefs.GetString(NOT_UPLOADED_ACHIEVEMENTS);
                CurrentAchievementsString = AES.Decrypt(encrypt, "");
                Debug.Log("ACHIEVEMENTS FROM LOCAL" + CurrentAchievementsString);

                FillData();
                SendParseAchievements();
                SendSocialAchievements();
            }
            else if (_gameManager.GameServerApi.ServerAchievements != null)
            {
                // Used only when no local copy exists; if the server string is also null, every
                // achievement keeps its zero start values.
                CurrentAchievementsString = _gameManager.GameServerApi.ServerAchievements;
                Debug.Log("ACHIEVEMENTS FROM SERVER" + CurrentAchievementsString);
                FillData();
            }
        }

        public void FillData()
        {
            // Expects a JSON object whose keys are type names and whose values follow the
            // Achievement.GetSerializedJson layout.
            var tmpAchievementsDict = MyJsonHelper.ConvertToDictStringObject(new JSONObject(CurrentAchievementsString));
            foreach (var pair in tmpAchievementsDict)
            {
                var tmpAchievement = Achievement.DeserializeJson(pair.Value, _gameManager);
                // Every key must be one of the eleven names; any other maps to
                // AchievementType.None, which has no entry, so the lookup throws. The Unlocked
                // value copied below is the constructor's recomputed one, not the stored flag.
                _achievementsDictionary[StringToAchivementType(pair.Key)].CurrentValue = tmpAchievement.CurrentValue;
                _achievementsDictionary[StringToAchivementType(pair.Key)].ServerValue = tmpAchievement.ServerValue;
                _achievementsDictionary[StringToAchivementType(pair.Key)].Unlocked = tmpAchievement.Unlocked;
            }
        }

        private void SendSocialAchievements()
        {
            Debug.Log("SendSocialAchievements()");
            // Does nothing when the player is not signed in to the social platform.
            if (Social.localUser.authenticated)
            {
                foreach (KeyValuePair<AchievementType, Achievement> pair in _achievementsDictionary)
                    switch (pair.Key)
                    {
                        // These seven types report steps through IncrementAchievement; the other
                        // four are only ever reported as fully complete.
                        case AchievementType.Lumberjack:
                        case AchievementType.Miner:
                        case AchievementType.BeginnerHunter:
                        case AchievementType.Hunter:
                        case AchievementType.ProfessionalHunter:
                        case AchievementType.Workman:
                        case AchievementType.RabbitLover:
                            {
                                int addValue;
                                // ServerValue 0 counts as nothing sent yet, so the whole
                                // CurrentValue is sent and recorded: 250 sends 250 and sets
                                // ServerValue to 250. Otherwise only the difference is sent: 300
                                // with ServerValue 200 sends 100, and ServerValue is left as it
                                // was.
                                if (pair.Value.ServerValue == 0)
                                {
                                    var value = pair.Value.CurrentValue;
                                    pair.Value.ServerValue = value;
                                    addValue = value;
                                }
                                else
                                {
                                    addValue = pair.Value.CurrentValue - pair.Value.ServerValue;
                                }
                                // The callback ignores the result, so a failed increment is not
                                // retried here.
                                PlayGamesPlatform.Instance.IncrementAchievement(pair.Value.GoolgeID, addValue, (bool success) => { });
                                break;
                            }
                        default:
                            {
                                var id = pair.Value.GoolgeID;
                                // Locked entries send nothing; unlocked ones are reported at 100
                                // percent.
                                if (pair.Value.Unlocked)
                                    Social.ReportProgress(id, 100, (bool success) => { });
                                break;
                            }
                    }
            }
        }

        private void SendParseAchievements()
        {
            Debug.Log("SendParseAchievements()");
            // Passes the whole dictionary together with the PlayerPrefs key name.
            _gameManager.GameServerApi.SetAchievementsProgress(_achievementsDictionary, NOT_UPLOADED_ACHIEVEMENTS);
        }

        public void ShowUI()
        {
            // Returns silently when the player is not signed in; the cast below throws
            // InvalidCastException if Social.Active is not the Play Games platform.
            if (!Social.localUser.authenticated)
            {
                return;
            }

            ((PlayGamesPlatform)Social.Active).ShowAchievementsUI();
        }

        /// <summary>
        /// Adds one step by default, and the entry's Unlocked flag is recomputed from the new
        /// total.
        /// </summary>
        public void Increment(AchievementType achievementType, int amount = 1)
        {
            _achievementsDictionary[achievementType].Increment(amount);
        }

        public void Unlock(AchievementType achievementType)
        {
            _achievementsDictionary[achievementType].Unlock();
        }

        public void ResetAchievements()
        {
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            foreach (var pair in _achievementsDictionary)
            {
                // Keys are enum names, which StringToAchivementType maps back when FillData reads
                // this layout.
                json.AddField(pair.Key.ToString(), pair.Value.GetSerializedJson());
            }
            return json;
        }

        public void SaveLocalAchievements()
        {
            // Also refreshes CurrentAchievementsString to the text being stored.
            CurrentAchievementsString = GetSerializedJson().ToString();
            Debug.Log("SaveLocalAchievements : " + CurrentAchievementsString);
            PlayerPrefs.SetString(NOT_UPLOADED_ACHIEVEMENTS, AES.Encrypt(CurrentAchievementsString, "ACHIEVEMENTS_ENCRYPTION_KEY"));
            // PlayerPrefs.Save writes to disk now instead of waiting for a normal application
            // exit.
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Needs an exact, case-sensitive match; any other string, null included, returns
        /// AchievementType.None.
        /// </summary>
        public static AchievementType StringToAchivementType(string input)
        {
            switch (input)
            {
                case "Lumberjack": return AchievementType.Lumberjack;
                case "Miner": return AchievementType.Miner;
                case "Hunter": return AchievementType.Hunter;
                case "BeginnerHunter": return AchievementType.BeginnerHunter;
                case "ProfessionalHunter": return AchievementType.ProfessionalHunter;
                case "Firemage": return AchievementType.Firemage;
                case "Watermage": return AchievementType.Watermage;
                case "Workman": return AchievementType.Workman;
                case "Bowman": return AchievementType.Bowman;
                case "Richman": return AchievementType.Richman;
                case "RabbitLover": return AchievementType.RabbitLover;
                default: return AchievementType.None;
            }
        }
    }
}
