/*
 * Holds the saved state of one garden bed and converts it to and from a JSON object using matching
 * keys. StartTime is written and read with the invariant culture, so the text parses the same way
 * on any device.
 */
namespace Assets.Scripts.Models.SaveModels
{
    using System;
    using System.Globalization;
    using Assets.Scripts.Tools.WorkWithFiles;
    using UnityEngine;

    public class GardenBedSaveModel
    {
        public string BaseItemName;

        public string CurrentPlant;

        public DateTime StartTime;

        public Vector3 Position;

        public Vector3 Rotation;

        public InventoryBaseListSaveModel InventoryList;

        /// <summary>
        /// Empty constructor for building a new record in code before serializing it.
        /// </summary>
        public GardenBedSaveModel()
        {
        }

        public GardenBedSaveModel(JSONObject jsonObj)
        {
            BaseItemName = MyJsonHelper.GetStringField(jsonObj, "BaseItemName", string.Empty);
            CurrentPlant = MyJsonHelper.GetStringField(jsonObj, "CurrentPlant", string.Empty);
            // The default passed for StartTime is the current time. DateTime.Parse throws on text
            // it cannot read, and the invariant general format keeps whole seconds only.
            StartTime = DateTime.Parse(MyJsonHelper.GetStringField(jsonObj, "StartTime", DateTime.Now.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
            Position = MyJsonHelper.GetVector3Field(jsonObj, "Position");
            Rotation = MyJsonHelper.GetVector3Field(jsonObj, "Rotation");
            // An inventory stored as JSON null is treated like a missing one and leaves
            // InventoryList null.
            if (jsonObj.HasField("InventoryList") && !jsonObj["InventoryList"].IsNull)
            {
                InventoryList = new InventoryBaseListSaveModel(jsonObj["InventoryList"]);
            }
        }

        public JSONObject GetSerializedJson()
        {
            var returnObjJson = new JSONObject();
            returnObjJson.AddField("BaseItemName", BaseItemName);
            returnObjJson.AddField("CurrentPlant", CurrentPlant);
            returnObjJson.AddField("StartTime", StartTime.ToString(CultureInfo.InvariantCulture));
            MyJsonHelper.AddVector3(returnObjJson, Position, "Position");
            MyJsonHelper.AddVector3(returnObjJson, Rotation, "Rotation");
            // A null inventory writes no key, which the JSON constructor reads back as null.
            if (InventoryList != null)
            {
                returnObjJson.AddField("InventoryList", InventoryList.GetSerializedJson());
            }

            return returnObjJson;
        }
    }
}
