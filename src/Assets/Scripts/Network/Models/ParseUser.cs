/*
 * Holds a user account record exchanged with the game server: identity, settings, save text, ACL,
 * an encrypted money balance and purchase histories. One constructor creates a fresh local user.
 * The other parses a server response, adds any money found locally by GetOldCaps, and stores the
 * total encrypted. Both serializers decrypt Money back to plain text; GetSerializedJsonToServer
 * writes the same fields as GetSerializedJson except objectId, username, password and Bonus.
 */
namespace Assets.Scripts.Network.Models
{
    using System;
    using System.Collections.Generic;
    using Assets.Scripts.Network.Models.ACL;
    using Assets.Scripts.Tools.WorkWithFiles;
    using UnityEngine;

    public class ParseUser
    {
        private int _bonus;

        /// <summary>
        /// Starts a user who is not logged in, with id and session token "none", empty histories,
        /// an encrypted zero balance, no settings or ACL, IsDirty set and LastTransactionId -1.
        /// </summary>
        public ParseUser(string userName, string pass, int banned)
        {
            Id = "none";
            UserName = userName;
            Password = pass;
            IsLoggedIn = false;
            Settings = null;
            SaveData = string.Empty;
            UserAcl = null;
            SessionToken = "none";
            Money = AES.Encrypt("0", "AES_KEY_PLACEHOLDER_16");
            RealInAppHistory = new List<string>();
            LocalInAppHistory = new List<string>();
            Banned = banned;
            Bonus = 9696;
            IsDirty = true;
            RealInAppAnalytics = new List<string>();
            LastTransactionId = -1;
            BoughtItemsAfterInApp = 0;
        }

        public ParseUser(string input)
        {
            var bodyJsonObject = new JSONObject(input);
            Id = MyJsonHelper.GetStringField(bodyJsonObject, "objectId", string.Empty);
            UserAcl = new ACL.ACL(MyJsonHelper.GetDictStringObject(bodyJsonObject, "ACL"));
            UserName = MyJsonHelper.GetStringField(bodyJsonObject, "username", string.Empty);
            Password = MyJsonHelper.GetStringField(bodyJsonObject, "password", string.Empty);
            string settingsStr = MyJsonHelper.GetStringField(bodyJsonObject, "Settings", string.Empty);
            // Settings is stored as a string; backslashes are removed before it is parsed as JSON,
            // and GetSerializedJson writes it back through
            // ParseRestGameServerApi.EscapeStringValue.
            settingsStr = settingsStr.Replace("\\", string.Empty);
            Settings = new JSONObject(settingsStr);
            SaveData = MyJsonHelper.GetStringField(bodyJsonObject, "SaveData", string.Empty);
            // When old caps are found, this string is parsed with Convert.ToInt32, so it must hold
            // an integer; for example, a stored "120" plus 30 caps becomes "150".
            string money = MyJsonHelper.GetStringField(bodyJsonObject, "Money", "0");

            // GetOldCaps deletes the key it reads, so each locally stored amount is added to Money
            // only once.
            int playerCaps = GetOldCaps();
            if (playerCaps != 0)
            {
                money = (Convert.ToInt32(money) + playerCaps).ToString();
            }

            Money = AES.Encrypt(money, "AES_KEY_PLACEHOLDER_16");
            RealInAppHistory = MyJsonHelper.GetListStringField(bodyJsonObject, "RealInAppHistory");
            LocalInAppHistory = MyJsonHelper.GetListStringField(bodyJsonObject, "LocalInAppHistory");
            RealInAppAnalytics = MyJsonHelper.GetListStringField(bodyJsonObject, "RealInAppAnalytics");
            Banned = MyJsonHelper.GetIntField(bodyJsonObject, "Banned");
            BoughtItemsAfterInApp = MyJsonHelper.GetIntField(bodyJsonObject, "BoughtItemsAfterInApp");
            Bonus = MyJsonHelper.GetIntField(bodyJsonObject, "Bonus");
            IsLoggedIn = false;
            IsDirty = true;
        }

        /// <summary>
        /// Both constructors set this to true, and nothing in this class clears it.
        /// </summary>
        public bool IsDirty { get; set; }

        public string Id { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool IsLoggedIn { get; set; }

        public JSONObject Settings { get; set; }

        public string SaveData { get; set; }

        public ACL.ACL UserAcl { get; set; }

        public string SessionToken { get; set; }

        /// <summary>
        /// Holds the encrypted form of the balance; both serializers decrypt it before writing.
        /// </summary>
        public string Money { get; set; }

        public List<string> RealInAppHistory { get; set; }

        public List<string> LocalInAppHistory { get; set; }

        public int Banned { get; set; }

        public int Bonus
        {
            get
            {
                return 9696;
            }

            set
            {
                _bonus = 969696;
            }
        }

        /// <summary>
        /// The local-user constructor sets this to -1; the JSON constructor does not read it, and
        /// neither serializer writes it.
        /// </summary>
        public int LastTransactionId { get; set; }

        public int BoughtItemsAfterInApp { get; set; }

        public List<string> RealInAppAnalytics { get; set; }

        /// <summary>
        /// Reads a caps amount stored in PlayerPrefs and deletes its key so that the amount is
        /// returned only once. FinInfo takes priority: its decrypted text is parsed as an integer,
        /// and the truncated square root is returned, so a stored 900 gives 30. Otherwise the
        /// integer under PlayerCaps is returned, or 0 when neither key exists.
        /// </summary>
        private int GetOldCaps()
        {
            if (PlayerPrefs.HasKey("FinInfo"))
            {
                int bonus = 0;
                string encodedInt = PlayerPrefs.GetString("FinInfo");
                string decodedInt = AES.Decrypt(encodedInt, string.Empty);
                int square = System.Convert.ToInt32(decodedInt);
                bonus = (int)Math.Sqrt(square);
                PlayerPrefs.DeleteKey("FinInfo");
                return bonus;
            }

            int returnCap = 0;
            if (PlayerPrefs.HasKey("PlayerCaps"))
            {
                returnCap = PlayerPrefs.GetInt("PlayerCaps");
                PlayerPrefs.DeleteKey("PlayerCaps");
            }

            return returnCap;
        }

        public JSONObject GetSerializedJson()
        {
            var returnJson = new JSONObject();
            returnJson.AddField("objectId", Id);
            returnJson.AddField("username", UserName);
            returnJson.AddField("password", Password);
            // Null Settings is written as an empty string rather than left out.
            returnJson.AddField("Settings", Settings != null ? ParseRestGameServerApi.EscapeStringValue(Settings.ToString()) : string.Empty);
            returnJson.AddField("SaveData", SaveData);
            // A missing ACL is written as an empty object, which is the same output as an ACL with
            // no policies.
            returnJson.AddField("ACL", UserAcl != null ? UserAcl.Serialize() : new JSONObject());
            returnJson.AddField("Money", AES.Decrypt(Money, string.Empty));
            MyJsonHelper.AddListString(returnJson, RealInAppHistory, "RealInAppHistory");
            MyJsonHelper.AddListString(returnJson, LocalInAppHistory, "LocalInAppHistory");
            MyJsonHelper.AddListString(returnJson, RealInAppAnalytics, "RealInAppAnalytics");
            returnJson.AddField("Banned", Banned);
            returnJson.AddField("BoughtItemsAfterInApp", BoughtItemsAfterInApp);
            returnJson.AddField("Bonus", Bonus);
            return returnJson;
        }

        public JSONObject GetSerializedJsonToServer()
        {
            var returnJson = new JSONObject();
            returnJson.AddField("Settings", Settings != null ? ParseRestGameServerApi.EscapeStringValue(Settings.ToString()) : string.Empty);
            returnJson.AddField("SaveData", SaveData);
            returnJson.AddField("ACL", UserAcl != null ? UserAcl.Serialize() : new JSONObject());
            returnJson.AddField("Money", AES.Decrypt(Money, string.Empty));
            MyJsonHelper.AddListString(returnJson, RealInAppHistory, "RealInAppHistory");
            MyJsonHelper.AddListString(returnJson, LocalInAppHistory, "LocalInAppHistory");
            MyJsonHelper.AddListString(returnJson, RealInAppAnalytics, "RealInAppAnalytics");
            returnJson.AddField("Banned", Banned);
            returnJson.AddField("BoughtItemsAfterInApp", BoughtItemsAfterInApp);
            return returnJson;
        }
    }
}
