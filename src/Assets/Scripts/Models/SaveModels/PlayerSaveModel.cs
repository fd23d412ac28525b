/*
 * Holds the player's part of a save: cycle time and game day, logout time, play time, current
 * scene, transform, stat and skill tables, the craft in progress, inventories and learned
 * blueprints. The JSON constructor reads each key with a default and builds the nested models from
 * their sub-objects, and GetSerializedJson writes the same keys back. SavedCraft is the only key
 * whose name differs from its field, CurrentCraft. The parameterless constructor leaves the
 * reference fields null, and GetSerializedJson calls into CurrentCraft, PlayerInventory and
 * LearnedBlueprints, so these must be filled first.
 */
namespace Assets.Scripts.Models.SaveModels
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Assets.Scripts.Tools.WorkWithFiles;
    using UnityEngine;

    public class PlayerSaveModel
    {
        public int SaveVersion;

        public bool OnBed;

        public float CurrentCycleTime;

        public int CurrentGameDay;

        public DateTime LogoutTs;

        public int TotalSecondsPlayed;

        public int LastAirDropDay;

        public string CurrentScene;

        public Vector3 Position;

        public Vector3 Rotation;

        public Dictionary<string, float> Stats;

        public Dictionary<string, float> Skills;

        public CurrentCraftSaveModel CurrentCraft;

        public PlayerInventorySaveModel PlayerInventory;

        public ListItemBaseSaveModel LearnedBlueprints;

        public PlayerSaveModel(JSONObject jsonObj)
        {
            // Missing keys take fixed defaults; for example, a save with no CurrentScene loads
            // into SmallIsland at cycle time 450 on day 122.
            SaveVersion = MyJsonHelper.GetIntField(jsonObj, "SaveVersion", 1);
            OnBed = MyJsonHelper.GetBoolField(jsonObj, "OnBed", false);
            CurrentScene = MyJsonHelper.GetStringField(jsonObj, "CurrentScene", "SmallIsland");
            CurrentCycleTime = MyJsonHelper.GetFloatField(jsonObj, "CurrentCycleTime", 450f);
            CurrentGameDay = MyJsonHelper.GetIntField(jsonObj, "CurrentGameDay", 122);
            // The timestamp is written and parsed with the invariant culture, so a save made under
            // one locale still parses under another. When the key is missing, the current local
            // time is formatted and parsed back, and that invariant format drops fractions of a
            // second.
            LogoutTs = DateTime.Parse(MyJsonHelper.GetStringField(jsonObj, "LogoutTs", DateTime.Now.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            TotalSecondsPlayed = MyJsonHelper.GetIntField(jsonObj, "TotalSecondsPlayed", 0);
            LastAirDropDay = MyJsonHelper.GetIntField(jsonObj, "LastAirDropDay", 0);
            Position = MyJsonHelper.GetVector3Field(jsonObj, "Position");
            Rotation = MyJsonHelper.GetVector3Field(jsonObj, "Rotation");
            Stats = MyJsonHelper.GetDictStringFloat(jsonObj, "Stats");
            Skills = MyJsonHelper.GetDictStringFloat(jsonObj, "Skills");

            // A save without SavedCraft still gets an empty craft model, so CurrentCraft is never
            // null after this constructor.
            CurrentCraft = !jsonObj.HasField("SavedCraft")
                ? new CurrentCraftSaveModel()
                : new CurrentCraftSaveModel(jsonObj["SavedCraft"]);

            PlayerInventory = new PlayerInventorySaveModel(jsonObj["PlayerInventory"]);
            LearnedBlueprints = new ListItemBaseSaveModel(jsonObj["LearnedBlueprints"]);
        }

        public PlayerSaveModel()
        {
        }

        public JSONObject GetSerializedJson()
        {
            var saveObjJson = new JSONObject();
            saveObjJson.AddField("SaveVersion", SaveVersion);
            saveObjJson.AddField("OnBed", OnBed);
            saveObjJson.AddField("CurrentCycleTime", CurrentCycleTime);
            saveObjJson.AddField("CurrentGameDay", CurrentGameDay);
            // This must stay in the invariant format that DateTime.Parse in the constructor
            // expects.
            saveObjJson.AddField("LogoutTs", LogoutTs.ToString(CultureInfo.InvariantCulture));
            saveObjJson.AddField("TotalSecondsPlayed", TotalSecondsPlayed);
            saveObjJson.AddField("LastAirDropDay", LastAirDropDay);
            saveObjJson.AddField("CurrentScene", CurrentScene);
            MyJsonHelper.AddVector3(saveObjJson, Position, "Position");
            MyJsonHelper.AddVector3(saveObjJson, Rotation, "Rotation");
            MyJsonHelper.AddDictionaryStringFloat(saveObjJson, Stats, "Stats");
            MyJsonHelper.AddDictionaryStringFloat(saveObjJson, Skills, "Skills");
            saveObjJson.AddField("SavedCraft", CurrentCraft.GetSerializedJson());
            saveObjJson.AddField("PlayerInventory", PlayerInventory.GetSerializedJson());
            saveObjJson.AddField("LearnedBlueprints", LearnedBlueprints.GetSerializedJson());
            return saveObjJson;
        }
    }
}
