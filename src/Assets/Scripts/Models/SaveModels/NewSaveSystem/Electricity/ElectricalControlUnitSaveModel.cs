/*
 * Holds the saved state of an electrical control unit and converts it to and from one flat JSON
 * object. SerializeToJson writes a type tag followed by position, rotation, id, state and current
 * power draw, and Deserialize reads the same keys back. SceneSaveModel reads the type tag to
 * choose this class when it loads a scene's baseSaveModels list, so the key names must stay the
 * same in both methods.
 */
namespace Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity
{
    using Assets.Scripts.Tools.WorkWithFiles;
    using UnityEngine;

    public class ElectricalControlUnitSaveModel : BaseSceneSaveModel
    {
        public ElectricalControlUnitSaveModel()
        {
            Type = SaveModelType.ElectricalControlUnit;
        }

        /// <summary>
        /// The constructor sets this and Deserialize never reads the type key back; because the
        /// property is sealed, subclasses cannot change the tag this model writes.
        /// </summary>
        public sealed override SaveModelType Type { get; protected set; }

        public Vector3 Position { get; set; }

        public Vector3 Rotation { get; set; }

        public string Id { get; set; }

        public int State { get; set; }

        public float CurrentPowerConsumption { get; set; }

        public override JSONObject SerializeToJson()
        {
            var output = new JSONObject();
            output.AddField("type", Type.ToString());
            MyJsonHelper.AddVector3(output, Position, "position");
            MyJsonHelper.AddVector3(output, Rotation, "rotation");
            output.AddField("id", Id);
            output.AddField("state", State);
            output.AddField("cur_power_consumption", CurrentPowerConsumption);
            return output;
        }

        public override void Deserialize(JSONObject json)
        {
            Position = MyJsonHelper.GetVector3Field(json, "position");
            Rotation = MyJsonHelper.GetVector3Field(json, "rotation");
            // Missing keys fall back to defaults: an empty id, state 0 and zero power consumption.
            Id = MyJsonHelper.GetStringField(json, "id", string.Empty);
            State = MyJsonHelper.GetIntField(json, "state", 0);
            CurrentPowerConsumption = MyJsonHelper.GetFloatField(json, "cur_power_consumption", 0f);
        }
    }
}
