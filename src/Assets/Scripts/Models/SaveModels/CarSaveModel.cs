/*
 * Saved state of one car: named condition values, a fuel level, its placement and its inventories.
 * The JSON constructor and GetSerializedJson both use the field names as keys. Changing a key on
 * one side only would stop existing saves from loading that value. Position and Rotation go
 * through MyJsonHelper's Vector3 helpers. InventoryList is handled by InventoryBaseListSaveModel,
 * which stores it as a JSON array.
 */
namespace Assets.Scripts.Models.SaveModels
{
    using Assets.Scripts.Tools.WorkWithFiles;
    using UnityEngine;

    public class CarSaveModel
    {
        public string PrefabName;

        public float BodyCondition;

        public float OilCondition;

        public float BeltCondition;

        public float SparkPlugsCondition;

        public float GasLevel;

        public float WheelFLCondition;

        public float WheelFRCondition;

        public float WheelRLCondition;

        public float WheelRRCondition;

        public Vector3 Position;

        public Vector3 Rotation;

        public InventoryBaseListSaveModel InventoryList;

        /// <summary>
        /// Leaves every field at its default, including a null InventoryList, for callers that fill
        /// the fields themselves.
        /// </summary>
        public CarSaveModel()
        {
        }

        public CarSaveModel(JSONObject jsonObj)
        {
            PrefabName = MyJsonHelper.GetStringField(jsonObj, "PrefabName", string.Empty);
            BodyCondition = MyJsonHelper.GetFloatField(jsonObj, "BodyCondition", 0f);
            OilCondition = MyJsonHelper.GetFloatField(jsonObj, "OilCondition", 0f);
            BeltCondition = MyJsonHelper.GetFloatField(jsonObj, "BeltCondition", 0f);
            SparkPlugsCondition = MyJsonHelper.GetFloatField(jsonObj, "SparkPlugsCondition", 0f);
            GasLevel = MyJsonHelper.GetFloatField(jsonObj, "GasLevel", 0f);
            WheelFLCondition = MyJsonHelper.GetFloatField(jsonObj, "WheelFLCondition", 0f);
            WheelFRCondition = MyJsonHelper.GetFloatField(jsonObj, "WheelFRCondition", 0f);
            WheelRLCondition = MyJsonHelper.GetFloatField(jsonObj, "WheelRLCondition", 0f);
            WheelRRCondition = MyJsonHelper.GetFloatField(jsonObj, "WheelRRCondition", 0f);
            Position = MyJsonHelper.GetVector3Field(jsonObj, "Position");
            Rotation = MyJsonHelper.GetVector3Field(jsonObj, "Rotation");
            // The inventory list is read with no presence check, so a car entry is expected to
            // carry "InventoryList"; GetSerializedJson always writes it.
            InventoryList = new InventoryBaseListSaveModel(jsonObj["InventoryList"]);
        }

        public JSONObject GetSerializedJson()
        {
            var returnObjJson = new JSONObject();
            returnObjJson.AddField("PrefabName", PrefabName);
            returnObjJson.AddField("BodyCondition", BodyCondition);
            returnObjJson.AddField("OilCondition", OilCondition);
            returnObjJson.AddField("BeltCondition", BeltCondition);
            returnObjJson.AddField("SparkPlugsCondition", SparkPlugsCondition);
            returnObjJson.AddField("GasLevel", GasLevel);
            returnObjJson.AddField("WheelFLCondition", WheelFLCondition);
            returnObjJson.AddField("WheelFRCondition", WheelFRCondition);
            returnObjJson.AddField("WheelRLCondition", WheelRLCondition);
            returnObjJson.AddField("WheelRRCondition", WheelRRCondition);
            MyJsonHelper.AddVector3(returnObjJson, Position, "Position");
            MyJsonHelper.AddVector3(returnObjJson, Rotation, "Rotation");
            // InventoryList must be set before serializing. The parameterless constructor leaves
            // it null, and this line dereferences it.
            returnObjJson.AddField("InventoryList", InventoryList.GetSerializedJson());
            return returnObjJson;
        }
    }
}
