/*
 * A save record for one custom part, holding its id, item name, parent construction id, slot index
 * and hp, converted to and from a flat JSONObject.
 */
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.MapConstructions
{
    public class CustomConstructionObjectSaveModel
    {
        public string Id;
        public string BaseItemName;
        public string ParentId;
        public int ParentPlacerId;
        public float Hp;

        public CustomConstructionObjectSaveModel(JSONObject jsonObject)
        {
            BaseItemName = jsonObject.GetField("BaseItemName").str;
            Id = jsonObject.GetField("Id").str;
            ParentId = jsonObject.GetField("ParentId").str;
            // The float is truncated to an int and used as an index into the parent's custom slot
            // list on load.
            ParentPlacerId = (int)jsonObject.GetField("ParentPlacerId").n;
            // Records without Hp load with 0 hp.
            Hp = !jsonObject.HasField("Hp") ? 0 : jsonObject["Hp"].n;
        }

        public CustomConstructionObjectSaveModel()
        {
            
        }

        public JSONObject GetSerializedJson()
        {
            var main = new JSONObject();
            main.AddField("BaseItemName", BaseItemName);
            main.AddField("Id", Id);
            main.AddField("ParentId", ParentId);
            main.AddField("ParentPlacerId", ParentPlacerId);
            main.AddField("Hp", Hp);

            return main;
        }
    }
}
