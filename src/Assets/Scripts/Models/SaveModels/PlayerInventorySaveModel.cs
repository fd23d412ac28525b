/*
 * Groups the player's bag, quick-slot and equipment inventories and maps each one to a key of the
 * same name in one JSON object. Reading is lenient: a null input or a missing key leaves that
 * inventory null. Writing is not: GetSerializedJson calls into all three, so each must be assigned
 * before saving, including after loading a save that lacked one of the keys.
 */
namespace Assets.Scripts.Models.SaveModels
{
    public class PlayerInventorySaveModel
    {
        public InventorySaveModel BagInventorySaveModel;

        public InventorySaveModel QuickSlotsInventorySaveModel;

        public InventorySaveModel EquipmentInventorySaveModel;

        public PlayerInventorySaveModel()
        {
        }

        public PlayerInventorySaveModel(JSONObject jsonObj)
        {
            // A null object yields an instance whose three inventories are all left null.
            if (jsonObj == null)
            {
                return;
            }

            if (jsonObj.HasField("BagInventorySaveModel"))
            {
                BagInventorySaveModel = new InventorySaveModel(jsonObj["BagInventorySaveModel"]);
            }

            if (jsonObj.HasField("QuickSlotsInventorySaveModel"))
            {
                QuickSlotsInventorySaveModel = new InventorySaveModel(jsonObj["QuickSlotsInventorySaveModel"]);
            }

            if (jsonObj.HasField("EquipmentInventorySaveModel"))
            {
                EquipmentInventorySaveModel = new InventorySaveModel(jsonObj["EquipmentInventorySaveModel"]);
            }
        }

        public JSONObject GetSerializedJson()
        {
            var returnObjJson = new JSONObject();
            returnObjJson.AddField("BagInventorySaveModel", BagInventorySaveModel.GetSerializedJson());
            returnObjJson.AddField("QuickSlotsInventorySaveModel", QuickSlotsInventorySaveModel.GetSerializedJson());
            returnObjJson.AddField("EquipmentInventorySaveModel", EquipmentInventorySaveModel.GetSerializedJson());
            return returnObjJson;
        }
    }
}
