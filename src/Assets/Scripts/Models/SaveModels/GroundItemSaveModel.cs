/*
 * Saved state of one item placed in the world: base item name, hit points, placement and an
 * optional inventory list. Reading and writing use the field names as JSON keys.
 */
namespace Assets.Scripts.Models.SaveModels
{
    using Assets.Scripts.Tools.WorkWithFiles;
    using UnityEngine;

    public class GroundItemSaveModel
    {
        public string BaseItemName;

        public float Hp;

        public Vector3 Position;

        public Vector3 Rotation;

        public InventoryBaseListSaveModel InventoryList;

        public GroundItemSaveModel()
        {
        }

        public GroundItemSaveModel(JSONObject jsonObj)
        {
            BaseItemName = MyJsonHelper.GetStringField(jsonObj, "BaseItemName", string.Empty);
            Hp = MyJsonHelper.GetFloatField(jsonObj, "Hp", 0f);
            Position = MyJsonHelper.GetVector3Field(jsonObj, "Position");
            Rotation = MyJsonHelper.GetVector3Field(jsonObj, "Rotation");
            // The inventory is optional. It is read only when the key is present and not JSON
            // null; otherwise InventoryList stays null.
            if (jsonObj.HasField("InventoryList") && !jsonObj["InventoryList"].IsNull)
            {
                InventoryList = new InventoryBaseListSaveModel(jsonObj["InventoryList"]);
            }
        }

        public JSONObject GetSerializedJson()
        {
            var returnObjJson = new JSONObject();
            returnObjJson.AddField("BaseItemName", BaseItemName);
            returnObjJson.AddField("Hp", Hp);
            MyJsonHelper.AddVector3(returnObjJson, Position, "Position");
            MyJsonHelper.AddVector3(returnObjJson, Rotation, "Rotation");
            // A null InventoryList writes no key at all, which the constructor reads back as null,
            // so the absence round-trips.
            if (InventoryList != null)
            {
                returnObjJson.AddField("InventoryList", InventoryList.GetSerializedJson());
            }

            return returnObjJson;
        }
    }
}
