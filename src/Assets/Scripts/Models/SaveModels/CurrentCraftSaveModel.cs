/*
 * Saved craft record holding an item name, an amount and a start time. It is read from and written
 * to JSON, using the field names as keys.
 */
namespace Assets.Scripts.Models.SaveModels
{
    using Assets.Scripts.Tools.WorkWithFiles;

    public class CurrentCraftSaveModel
    {
        public string ItemName;

        public int ItemAmount;

        /// <summary>
        /// The start time is kept as text; this class neither parses nor checks its format.
        /// </summary>
        public string StartCraftTime;

        public CurrentCraftSaveModel()
        {
        }

        public CurrentCraftSaveModel(JSONObject jsonObj)
        {
            ItemName = MyJsonHelper.GetStringField(jsonObj, "ItemName", string.Empty);
            ItemAmount = MyJsonHelper.GetIntField(jsonObj, "ItemAmount", 0);
            StartCraftTime = MyJsonHelper.GetStringField(jsonObj, "StartCraftTime", string.Empty);
        }

        public JSONObject GetSerializedJson()
        {
            var returnObjJson = new JSONObject();
            returnObjJson.AddField("ItemName", ItemName);
            returnObjJson.AddField("ItemAmount", ItemAmount);
            returnObjJson.AddField("StartCraftTime", StartCraftTime);
            return returnObjJson;
        }
    }
}
