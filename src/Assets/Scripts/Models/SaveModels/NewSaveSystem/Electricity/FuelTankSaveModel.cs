/*
 * Stores a fuel tank's control unit id, its fuel amount and an optional inventory, and round-trips
 * them through JSON under the type tag that SceneSaveModel uses to pick the class. The inventory
 * is written only when it is present, and it is read only when its key exists and is not JSON
 * null. A save without an inventory therefore loads with InventorySaveModel left null.
 */
namespace Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity
{
    using Assets.Scripts.Tools.WorkWithFiles;

    public class FuelTankSaveModel : BaseSceneSaveModel
    {
        public FuelTankSaveModel()
        {
            Type = SaveModelType.FuelTank;
        }

        public sealed override SaveModelType Type { get; protected set; }

        public string EcuId { get; set; }

        public float CurrentFuelAmount { get; set; }

        public InventoryBaseListSaveModel InventorySaveModel { get; set; }

        public override JSONObject SerializeToJson()
        {
            var output = new JSONObject();
            output.AddField("type", Type.ToString());
            output.AddField("ecu_id", EcuId);
            output.AddField("fuel_amount", CurrentFuelAmount);

            if (InventorySaveModel != null)
            {
                output.AddField("InventoryList", InventorySaveModel.GetSerializedJson());
            }

            return output;
        }

        public override void Deserialize(JSONObject json)
        {
            EcuId = MyJsonHelper.GetStringField(json, "ecu_id", string.Empty);
            CurrentFuelAmount = MyJsonHelper.GetFloatField(json, "fuel_amount", 0f);

            // Both checks are needed: HasField covers a missing key and IsNull covers a key that
            // is present but holds null.
            if (json.HasField("InventoryList") && !json["InventoryList"].IsNull)
            {
                InventorySaveModel = new InventoryBaseListSaveModel(json["InventoryList"]);
            }
        }
    }
}
