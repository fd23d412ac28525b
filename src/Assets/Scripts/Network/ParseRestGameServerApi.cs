using System;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers.GameReferences;
using Assets.Scripts.Models;
using Assets.Scripts.Network.Models;
using Assets.Scripts.Network.Models.ACL;
using Assets.Scripts.Tools.WorkWithFiles;
using RestSharp;
using UnityEngine;

namespace Assets.Scripts.Network
{
    /// <summary>
    /// The game's client of its Parse server's REST API. The user's data is kept locally (PlayerPrefs) too,
    /// so the game goes on offline when the server does not answer.
    /// </summary>
    public class ParseRestGameServerApi : MonoBehaviour
    {
        private const string LocalUserDataKey = "LocalUserData";
        private const string LocalUserDataEncryptionKey = "AES_KEY_PLACEHOLDER_16";
        private const int ObjectNotFoundCode = 101;
        private const int TimeoutMilliseconds = 5000;

        // Settings of the server (set by the host before the game starts)
        public string ServerUrl = "http://127.0.0.1:1337/parse";
        public string ApplicationId = "PARSE_APPLICATION_ID_PLACEHOLDER";
        public string RestApiKey = "PARSE_REST_API_KEY_PLACEHOLDER";

        // Answers of the server, handled on the main thread (in Update)
        private readonly Queue<Action> _answers = new Queue<Action>();
        private RestClient _client;

        public ParseUser User { get; set; }

        /// <summary>
        /// The requests to the server are done (answered or failed): the game can go on
        /// </summary>
        public bool ReadyToPlay { get; set; }

        /// <summary>
        /// The achievements' progress that the server holds for the user (JSON text, null if none)
        /// </summary>
        public string ServerAchievements { get; private set; }

        /// <summary>
        /// The user's data kept on this device (null if none)
        /// </summary>
        public string LocalUserData
        {
            get
            {
                return PlayerPrefs.HasKey(LocalUserDataKey)
                    ? AES.Decrypt(PlayerPrefs.GetString(LocalUserDataKey), LocalUserDataEncryptionKey)
                    : null;
            }
        }

        /// <summary>
        /// Escapes the quotes of a JSON text kept in a string field of a Parse object (ParseUser reads it back by removing the backslashes)
        /// </summary>
        public static string EscapeStringValue(string value)
        {
            return value.Replace("\"", "\\\"");
        }

        public void Initialize(GameManager gameManager)
        {
            _client = new RestClient(ServerUrl) { Timeout = TimeoutMilliseconds };
        }

        private void Update()
        {
            while (true)
            {
                Action answer;
                lock (_answers)
                {
                    if (_answers.Count == 0)
                    {
                        return;
                    }

                    answer = _answers.Dequeue();
                }

                answer();
            }
        }

        /// <summary>
        /// Creates a new user of this device (random name and password)
        /// </summary>
        public void CreateDefaultUserModel()
        {
            var id = Guid.NewGuid().ToString("N");
            User = new ParseUser("player_" + id.Substring(0, 12), id.Substring(12), 0);
            SaveLocalUserData();
        }

        public void SignUpAndLogin(string userName, string password)
        {
            // the server gives a new user its ACL: all the user's fields except the ACL are sent
            var userJson = User.GetSerializedJsonToServer();
            var body = new JSONObject();
            for (var i = 0; i < userJson.keys.Count; i++)
            {
                if (userJson.keys[i] != "ACL")
                {
                    body.AddField(userJson.keys[i], userJson.list[i]);
                }
            }

            body.AddField("username", userName);
            body.AddField("password", password);
            var request = new RestRequest("users", Method.POST);
            AddJsonBody(request, body);
            Execute(request, (response, json) =>
            {
                if (response.IsSuccessful)
                {
                    OnLoggedIn(json);
                    User.UserAcl = new ACL(new List<AccesPolicy> { new AccesPolicy(User.Id, true, true) });
                    SaveUser();
                }
                else
                {
                    Debug.LogWarning("Sign up failed: " + response.StatusCode + " " + response.ErrorMessage);
                }
            });
        }

        public void LogIn(string userName, string password, string installationId)
        {
            var request = new RestRequest("login", Method.GET);
            request.AddQueryParameter("username", userName);
            request.AddQueryParameter("password", password);
            if (!string.IsNullOrEmpty(installationId))
            {
                request.AddHeader("X-Parse-Installation-Id", installationId);
            }

            Execute(request, (response, json) =>
            {
                if (response.IsSuccessful)
                {
                    OnLoggedIn(json);
                    if (User.IsDirty)
                    {
                        SaveUser();
                    }
                }
                else if (json.GetIntField("code") == ObjectNotFoundCode)
                {
                    // the user of this device is not on the server yet
                    SignUpAndLogin(userName, password);
                }
                else
                {
                    Debug.LogWarning("Log in failed, playing offline: " + response.StatusCode + " " + response.ErrorMessage);
                }

                ReadyToPlay = true;
            });
        }

        /// <summary>
        /// Keeps the user's data on this device and sends it to the server when logged in
        /// </summary>
        public void SaveUser()
        {
            User.IsDirty = true;
            SaveLocalUserData();
            if (!User.IsLoggedIn)
            {
                return;
            }

            var request = new RestRequest("users/" + User.Id, Method.PUT);
            AddJsonBody(request, User.GetSerializedJsonToServer());
            Execute(request, (response, json) =>
            {
                if (response.IsSuccessful)
                {
                    User.IsDirty = false;
                }
                else
                {
                    Debug.LogWarning("Saving the user on the server failed: " + response.StatusCode + " " + response.ErrorMessage);
                }
            });
        }

        /// <summary>
        /// Writes an item bought with the game's money
        /// </summary>
        public void WriteItemsPurchases(string itemName)
        {
            User.LocalInAppHistory.Add(itemName);
            User.BoughtItemsAfterInApp++;
            SaveUser();
        }

        /// <summary>
        /// Writes a purchase of the game's money (by its store transaction)
        /// </summary>
        public void WriteMoneyPurchase(string transactionId)
        {
            User.RealInAppHistory.Add(transactionId);
            User.BoughtItemsAfterInApp = 0;
            SaveUser();
        }

        /// <summary>
        /// Sends the achievements' progress; once the server has it, the not uploaded copy (PlayerPrefs key) is deleted
        /// </summary>
        public void SetAchievementsProgress(Dictionary<AchievementType, Achievement> achievements, string notUploadedKey)
        {
            if (!User.IsLoggedIn)
            {
                return;
            }

            var achievementsJson = new JSONObject();
            foreach (var pair in achievements)
            {
                achievementsJson.AddField(pair.Key.ToString(), pair.Value.GetSerializedJson());
            }

            var body = new JSONObject();
            body.AddField("Achievements", achievementsJson);
            var request = new RestRequest("users/" + User.Id, Method.PUT);
            AddJsonBody(request, body);
            Execute(request, (response, json) =>
            {
                if (response.IsSuccessful)
                {
                    PlayerPrefs.DeleteKey(notUploadedKey);
                }
            });
        }

        /// <summary>
        /// Gets the newest references of the server (class References: version and zip file) into the local
        /// references file, telling the loader how far it got
        /// </summary>
        public void LoadReferences(int localRefVersion, GameManager gameManager, ReferencesLoader referencesLoader)
        {
            var referencesManager = gameManager.ReferencesManager;
            referencesLoader.RefLoadStatus = RefLoadStatus.LoadingRefsInfo;

            var request = new RestRequest("classes/References", Method.GET);
            request.AddQueryParameter("order", "-version");
            request.AddQueryParameter("limit", "1");
            Execute(request, (response, json) =>
            {
                var results = json["results"];
                if (!response.IsSuccessful || results == null || results.list == null || results.list.Count == 0)
                {
                    Debug.LogWarning("References info not loaded: " + response.StatusCode + " " + response.ErrorMessage);
                    referencesLoader.RefLoadStatus = RefLoadStatus.RefsLoadFailed;
                    return;
                }

                var references = results.list[0];
                referencesManager.RemoteRefVersion = references.GetIntField("version", -1000);
                if (referencesManager.RemoteRefVersion == localRefVersion && File.Exists(referencesManager.LocalRefsPath))
                {
                    referencesLoader.RefLoadStatus = RefLoadStatus.RefsFileWritten;
                    return;
                }

                var fileUrl = references["file"].GetStringField("url");
                if (string.IsNullOrEmpty(fileUrl))
                {
                    referencesLoader.RefLoadStatus = RefLoadStatus.RefsLoadFailed;
                    return;
                }

                var fileClient = new RestClient(fileUrl) { Timeout = TimeoutMilliseconds };
                fileClient.ExecuteAsync(new RestRequest(Method.GET), fileResponse => Enqueue(() =>
                {
                    if (!fileResponse.IsSuccessful || fileResponse.RawBytes == null)
                    {
                        Debug.LogWarning("References file not loaded: " + fileResponse.StatusCode + " " + fileResponse.ErrorMessage);
                        referencesLoader.RefLoadStatus = RefLoadStatus.RefsLoadFailed;
                        return;
                    }

                    referencesLoader.RefLoadStatus = RefLoadStatus.RefsFileLoaded;
                    File.WriteAllBytes(referencesManager.LocalRefsPath, fileResponse.RawBytes);
                    referencesLoader.RefLoadStatus = RefLoadStatus.RefsFileWritten;
                }));
            });
        }

        private void OnLoggedIn(JSONObject json)
        {
            User.Id = json.GetStringField("objectId", User.Id);
            User.SessionToken = json.GetStringField("sessionToken", User.SessionToken);
            User.IsLoggedIn = true;
            ServerAchievements = json.HasField("Achievements") ? json.GetField("Achievements").ToString() : null;
            SaveLocalUserData();
        }

        private void SaveLocalUserData()
        {
            PlayerPrefs.SetString(LocalUserDataKey, AES.Encrypt(User.GetSerializedJson().ToString(), LocalUserDataEncryptionKey));
            PlayerPrefs.Save();
        }

        private static void AddJsonBody(RestRequest request, JSONObject body)
        {
            request.AddParameter("application/json", body.ToString(), ParameterType.RequestBody);
        }

        private void Execute(RestRequest request, Action<IRestResponse, JSONObject> onAnswer)
        {
            request.AddHeader("X-Parse-Application-Id", ApplicationId);
            request.AddHeader("X-Parse-REST-API-Key", RestApiKey);
            if (User != null && User.IsLoggedIn)
            {
                request.AddHeader("X-Parse-Session-Token", User.SessionToken);
            }

            _client.ExecuteAsync(request, response => Enqueue(() => onAnswer(response, ParseContent(response.Content))));
        }

        private static JSONObject ParseContent(string content)
        {
            try
            {
                return new JSONObject(content);
            }
            catch (System.Text.Json.JsonException)
            {
                return new JSONObject(JSONObject.Type.NULL);
            }
        }

        private void Enqueue(Action answer)
        {
            lock (_answers)
            {
                _answers.Enqueue(answer);
            }
        }
    }
}
