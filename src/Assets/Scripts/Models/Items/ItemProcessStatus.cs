/*
 * Holds the shared state of a fuel-and-conversion process: the current fuel and source items,
 * their elapsed and full times, the skip prices and the running flag. It also turns that state
 * into a save model and back. Items are saved by their first name and looked up again by that name
 * in the item pool when restored.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    /*
     информация о процессе консьюма топлива и конвертации предмета
     */
    public class ItemProcessStatus
    {
        public ItemBase ItemFuel;
        public ItemBase ItemProcessing;

        /// <summary>
        /// FullSkipPrice is the price at the start of a conversion. SkipPrice is the current value,
        /// recalculated while an item converts.
        /// </summary>
        public int FullSkipPrice;
        public int SkipPrice;
        
        public float FullFuelBurnTime;
        public float CurrentFuelBurnTime;

        public float FullResourceConversionTime;
        public float CurrentResourceConversionTime;

        public bool OnProgress;

        /// <summary>
        /// Items are saved as their first entry in Names, or null when absent. The skip prices are
        /// not part of the model.
        /// </summary>
        public ItemProcessingSaveModel GetSaveModel()
        {
            var processStatus = new ItemProcessingSaveModel();
            processStatus.ItemFuel = ItemFuel != null ? ItemFuel.Names[0] : null;
            processStatus.ItemProcessing = ItemProcessing != null ? ItemProcessing.Names[0] : null;
            processStatus.CurrentFuelBurnTime = CurrentFuelBurnTime;
            processStatus.FullFuelBurnTime = FullFuelBurnTime;
            processStatus.CurrentResourceConversionTime = CurrentResourceConversionTime;
            processStatus.FullResourceConversionTime = FullResourceConversionTime;
            processStatus.OnProgress = OnProgress;
            
            return processStatus;
        }

        /// <summary>
        /// An empty or missing name leaves the current item as it is instead of clearing it. All
        /// timers and the running flag are copied as stored.
        /// </summary>
        public void RestoreFromModel(ItemProcessingSaveModel saveModel)
        {
            if (!string.IsNullOrEmpty(saveModel.ItemProcessing))
                ItemProcessing = FactoryManager.ItemBasePool.GetItem(saveModel.ItemProcessing);

            if (!string.IsNullOrEmpty(saveModel.ItemFuel))
                ItemFuel = FactoryManager.ItemBasePool.GetItem(saveModel.ItemFuel);

            CurrentFuelBurnTime = saveModel.CurrentFuelBurnTime;
            FullFuelBurnTime = saveModel.FullFuelBurnTime;
            CurrentResourceConversionTime = saveModel.CurrentResourceConversionTime;
            FullResourceConversionTime = saveModel.FullResourceConversionTime;
            OnProgress = saveModel.OnProgress;
        }
    }
}
