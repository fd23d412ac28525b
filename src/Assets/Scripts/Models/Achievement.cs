/*
 * Tracks one achievement's progress toward a finish value, setting Unlocked to CurrentValue >=
 * FinishValue whenever the constructor, Increment or Unlock changes the counts. GetSerializedJson
 * writes the fields under fixed keys, and DeserializeJson reads those same keys back into a new
 * instance.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models
{
    public class Achievement
    {
        private readonly GameManager _gameManager;

        public Achievement(string goolgeId, string appleId, int currentValue, int finishValue, int serverValue,
            AchievementType type, GameManager gameManager)
        {
            _gameManager = gameManager;

            GoolgeID = goolgeId;
            AppleID = appleId;
            CurrentValue = currentValue;
            FinishValue = finishValue;
            AchievementType = type;
            ServerValue = serverValue;
            Unlocked = CurrentValue >= FinishValue;
        }

        public AchievementType AchievementType { get; private set; }
        /// <summary>
        /// The public setter lets callers set Unlocked directly, outside the CurrentValue &gt;=
        /// FinishValue rule.
        /// </summary>
        public bool Unlocked { get; set; }
        public int CurrentValue { get; set; }
        public string GoolgeID { get; private set; }
        public string AppleID { get; private set; }
        public int FinishValue { get; private set; }
        public int ServerValue { get; set; }

        public void Increment(int amount)
        {
            CurrentValue += amount;
            // Example: with FinishValue 1000 and CurrentValue 995, Increment(10) gives 1005 and
            // Unlocked true; a negative amount can turn it back to false.
            Unlocked = CurrentValue >= FinishValue;
        }

        public void Unlock()
        {
            CurrentValue = FinishValue;
            Unlocked = CurrentValue >= FinishValue;
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("CurrentValue", CurrentValue);
            json.AddField("Unlocked", Unlocked);
            json.AddField("GoolgeID", GoolgeID);
            json.AddField("AppleID", AppleID);
            json.AddField("FinishValue", FinishValue);
            json.AddField("Type", AchievementType.ToString());
            json.AddField("ServerValue", ServerValue);
            return json;
        }

        public static Achievement DeserializeJson(JSONObject json, GameManager gameManager)
        {
            // The stored Unlocked field is not read, because the constructor recomputes it from
            // the stored values; an unknown Type string becomes AchievementType.None.
            return new Achievement(MyJsonHelper.GetStringField(json, "GoolgeID"), MyJsonHelper.GetStringField(json, "AppleID"),
                                    MyJsonHelper.GetIntField(json, "CurrentValue"), MyJsonHelper.GetIntField(json, "FinishValue"),
                                    MyJsonHelper.GetIntField(json, "ServerValue"), AchievementsController.StringToAchivementType(MyJsonHelper.GetStringField(json, "Type")), gameManager);
        }
    }
}
