/*
 * Save form of one inventory slot, holding at most one placed item.
 */
namespace Assets.Scripts.Models.SaveModels
{
    public class InventorySlotSaveModel
    {
        public ItemHolderSaveModel PlacedItem;

        public InventorySlotSaveModel()
        {
        }

        public InventorySlotSaveModel(JSONObject jsonObj)
        {
            // A missing or JSON-null "PlacedItem" leaves the slot empty.
            if (jsonObj.HasField("PlacedItem") && !jsonObj["PlacedItem"].IsNull)
            {
                PlacedItem = new ItemHolderSaveModel(jsonObj["PlacedItem"]);
            }
        }

        public JSONObject GetSerializedJson()
        {
            var returnObjJson = new JSONObject();
            // An empty slot serializes as an empty object, {}, which reads back as an empty slot.
            if (PlacedItem != null)
            {
                returnObjJson.AddField("PlacedItem", PlacedItem.GetSerializedJson());
            }

            return returnObjJson;
        }
    }
}
