/*
 * Scene save model holding a consumer's switch id. The constructor sets the type tag, which
 * SerializeToJson writes as "type". Deserialize does not read the tag back.
 */
namespace Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity
{
    using Assets.Scripts.Tools.WorkWithFiles;

    public class ElectricConsumerSaveModel : BaseSceneSaveModel
    {
        public ElectricConsumerSaveModel()
        {
            Type = SaveModelType.ElectricConsumer;
        }

        public sealed override SaveModelType Type { get; protected set; }

        public string SwitchId { get; set; }

        public override JSONObject SerializeToJson()
        {
            var output = new JSONObject();
            output.AddField("type", Type.ToString());
            output.AddField("switch_id", SwitchId);
            return output;
        }

        public override void Deserialize(JSONObject json)
        {
            // The default argument here is "none", the same default ElectricSwitchSaveModel uses
            // for "ecu_id".
            SwitchId = MyJsonHelper.GetStringField(json, "switch_id", "none");
        }
    }
}
