/*
 * Save form of a list of inventories, built either from live Inventory objects or from a JSON
 * array. It is written back as a bare JSON array in the same order.
 */
namespace Assets.Scripts.Models.SaveModels
{
    using System.Collections.Generic;
    using Assets.Scripts.Controllers.InventoryData;

    public class InventoryBaseListSaveModel
    {
        public List<InventorySaveModel> InventoryList;

        public InventoryBaseListSaveModel(List<Inventory> inventories)
        {
            InventoryList = new List<InventorySaveModel>();
            foreach (var inventory in inventories)
            {
                InventoryList.Add(inventory.GetInventoryBaseSaveModel());
            }
        }

        public InventoryBaseListSaveModel(JSONObject jsonObj)
        {
            InventoryList = new List<InventorySaveModel>();
            // Each array element becomes one InventorySaveModel; an empty array gives an empty
            // list.
            foreach (var inventory in jsonObj.list)
            {
                InventoryList.Add(new InventorySaveModel(inventory));
            }
        }

        public JSONObject GetSerializedJson()
        {
            // The result is an array, not an object, so callers store it under their own key, as
            // CarSaveModel and GroundItemSaveModel do.
            var inventoriesJsonArray = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var inventory in InventoryList)
            {
                inventoriesJsonArray.Add(inventory.GetSerializedJson());
            }

            return inventoriesJsonArray;
        }
    }
}
