/*
 * Contract for things whose processing state is read into, and restored from, an
 * ItemProcessingSaveModel.
 */
using Assets.Scripts.Models.SaveModels;

namespace Assets.Scripts.Models.Interactive.Interfaces
{
    public interface IProcessingItemThing
    {
        ItemProcessingSaveModel GetSaveModel();
        void SetProcessingData(ItemProcessingSaveModel saveModel);
    }
}
