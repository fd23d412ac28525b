/*
 * Wraps item names as ItemBaseSaveModel objects, built from a string list or from JSON, and writes
 * them back as strings in the same order.
 */
namespace Assets.Scripts.Models.SaveModels
{
    using System.Collections.Generic;

    // Item names, kept in JSON as an array of strings.
    public class ListItemBaseSaveModel
    {
        public List<ItemBaseSaveModel> Items = new List<ItemBaseSaveModel>();

        public ListItemBaseSaveModel(List<string> itemNames)
        {
            foreach (var itemName in itemNames)
            {
                Items.Add(new ItemBaseSaveModel { ItemName = itemName });
            }
        }

        public ListItemBaseSaveModel(JSONObject jsonObj)
        {
            // Anything but a JSON array, including null, yields an empty list; each element's str
            // value is taken as the name.
            if (jsonObj != null && jsonObj.type == JSONObject.Type.ARRAY)
            {
                foreach (var itemName in jsonObj.list)
                {
                    Items.Add(new ItemBaseSaveModel { ItemName = itemName.str });
                }
            }
        }

        public JSONObject GetSerializedJson()
        {
            var itemsJsonArray = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var item in Items)
            {
                // Names are written as bare JSON strings, not objects, which matches how the
                // constructor reads them.
                itemsJsonArray.Add(JSONObject.StringObject(item.ItemName));
            }

            return itemsJsonArray;
        }
    }
}
