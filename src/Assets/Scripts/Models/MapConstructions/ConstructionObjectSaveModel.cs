/*
 * A save record for one construction piece, holding its transform, parent link, hp and nested
 * custom parts, converted to and from JSONObject. The JSON constructor reads the same field names
 * that GetSerializedJson writes. Hp and CustomObjects are optional on read, so records without
 * them still load.
 */
using System.Collections.Generic;
using Assets.Scripts.Tools.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    public class ConstructionObjectSaveModel
    {
        public string Id;
        public string BaseItemName;
        public string ParentId;
        public int ParentPlacerId;
        public float Hp;
        public Vector3 Position;
        public Vector3 Rotation;
        public List<CustomConstructionObjectSaveModel> CustomObjects;

        public ConstructionObjectSaveModel(JSONObject jsonObject)
        {
            BaseItemName = jsonObject["BaseItemName"].str;
            Id = jsonObject["Id"].str;
            ParentId = jsonObject["ParentId"].str;
            // JSON numbers are stored as floats, and the cast truncates toward zero.
            ParentPlacerId = (int)jsonObject["ParentPlacerId"].n;
            // A missing Hp field loads as 0.
            Hp = !jsonObject.HasField("Hp") ? 0 : jsonObject["Hp"].n;
            Position = MyJsonHelper.GetVector3Field(jsonObject, "Position");
            Rotation = MyJsonHelper.GetVector3Field(jsonObject, "Rotation");
            CustomObjects = new List<CustomConstructionObjectSaveModel>();
            // A missing CustomObjects field leaves an empty list rather than null.
            if (jsonObject.HasField("CustomObjects"))
            {
                foreach (var customObject in jsonObject.GetField("CustomObjects").list)
                {
                    CustomObjects.Add(new CustomConstructionObjectSaveModel(customObject));
                }
            }

        }

        /// <summary>
        /// Leaves CustomObjects null; it must be assigned before GetSerializedJson, which iterates
        /// it.
        /// </summary>
        public ConstructionObjectSaveModel()
        { }

        public JSONObject GetSerializedJson()
        {
            var main = new JSONObject();
            main.AddField("BaseItemName", BaseItemName);
            main.AddField("Id", Id);
            main.AddField("ParentId", ParentId);
            main.AddField("ParentPlacerId", ParentPlacerId);
            main.AddField("Hp", Hp);
            MyJsonHelper.AddVector3(main, Position, "Position");
            MyJsonHelper.AddVector3(main, Rotation, "Rotation");

            var customObjects = new JSONObject(JSONObject.Type.ARRAY);

            foreach (var customObject in CustomObjects)
            {
                customObjects.Add(customObject.GetSerializedJson());
            }

            // Always written, as an empty array when there are no custom parts.
            main.AddField("CustomObjects", customObjects);

            return main;
        }
    }
}
