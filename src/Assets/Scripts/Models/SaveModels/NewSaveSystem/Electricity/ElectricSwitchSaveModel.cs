/*
 * Scene save model for a placed switch: placement, item name, a line id, a bool State and an
 * EcuId. SerializeToJson writes snake_case keys plus the type tag. Deserialize reads every key
 * except "type", which the constructor already fixed.
 */
namespace Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity
{
    using Assets.Scripts.Tools.WorkWithFiles;
    using UnityEngine;

    public class ElectricSwitchSaveModel : BaseSceneSaveModel
    {
        public ElectricSwitchSaveModel()
        {
            Type = SaveModelType.ElectricSwitch;
        }

        /// <summary>
        /// Sealed, so subclasses cannot redefine the tag set in the constructor.
        /// </summary>
        public sealed override SaveModelType Type { get; protected set; }

        public Vector3 Position { get; set; }

        public Vector3 Rotation { get; set; }

        public string ItemName { get; set; }

        /// <summary>
        /// The property LinedId is stored under the key "line_id", and both methods must keep using
        /// that key.
        /// </summary>
        public string LinedId { get; set; }

        public bool State { get; set; }

        public string EcuId { get; set; }

        public override JSONObject SerializeToJson()
        {
            var output = new JSONObject();
            output.AddField("type", Type.ToString());
            MyJsonHelper.AddVector3(output, Position, "position");
            MyJsonHelper.AddVector3(output, Rotation, "rotation");
            output.AddField("item_name", ItemName);
            output.AddField("line_id", LinedId);
            output.AddField("state", State);
            output.AddField("ecu_id", EcuId);
            return output;
        }

        public override void Deserialize(JSONObject json)
        {
            Position = MyJsonHelper.GetVector3Field(json, "position");
            Rotation = MyJsonHelper.GetVector3Field(json, "rotation");
            // Defaults differ by key: "item_name" and "line_id" use string.Empty, "state" uses
            // false and "ecu_id" uses "none".
            ItemName = MyJsonHelper.GetStringField(json, "item_name", string.Empty);
            LinedId = MyJsonHelper.GetStringField(json, "line_id", string.Empty);
            State = MyJsonHelper.GetBoolField(json, "state", false);
            EcuId = MyJsonHelper.GetStringField(json, "ecu_id", "none");
        }
    }
}
