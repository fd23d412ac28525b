/*
 * Plain data for a processing item's fuel and conversion timers, passed through
 * IProcessingItemThing; it has no JSON methods of its own.
 */
namespace Assets.Scripts.Models.SaveModels
{
    public class ItemProcessingSaveModel
    {
        public string ItemFuel;

        public string ItemProcessing;

        public float CurrentFuelBurnTime;

        public float FullFuelBurnTime;

        public float CurrentResourceConversionTime;

        public float FullResourceConversionTime;

        public bool OnProgress;
    }
}
