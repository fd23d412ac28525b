/*
 * Type tags for BaseSceneSaveModel subclasses; the electric consumer and switch models set theirs
 * here.
 */
namespace Assets.Scripts.Models.SaveModels.NewSaveSystem
{
    public enum SaveModelType
    {
        ElectricalControlUnit,
        ElectricConsumer,
        ElectricSwitch,
        FuelTank,
        GasGenerator
    }
}
