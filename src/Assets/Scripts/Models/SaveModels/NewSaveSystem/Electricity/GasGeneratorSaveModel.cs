/*
 * Persists only the gas generator's type tag and the id of its control unit; a missing ecu_id key
 * loads as an empty string.
 */
namespace Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity
{
    using Assets.Scripts.Tools.WorkWithFiles;

    public class GasGeneratorSaveModel : BaseSceneSaveModel
    {
        public GasGeneratorSaveModel()
        {
            Type = SaveModelType.GasGenerator;
        }

        public sealed override SaveModelType Type { get; protected set; }

        public string EcuId { get; set; }

        public override JSONObject SerializeToJson()
        {
            var output = new JSONObject();
            output.AddField("type", Type.ToString());
            output.AddField("ecu_id", EcuId);
            return output;
        }

        public override void Deserialize(JSONObject json)
        {
            // The type key is not read back here, because the constructor has already set Type.
            EcuId = MyJsonHelper.GetStringField(json, "ecu_id", string.Empty);
        }
    }
}
