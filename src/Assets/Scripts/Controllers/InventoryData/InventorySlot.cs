/*
 * Represents one inventory cell holding at most one ItemHolder and the Inventory that owns it. It
 * converts its content to and from InventorySlotSaveModel so a slot can be saved and rebuilt.
 */
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.SaveModels;

namespace Assets.Scripts.Controllers.InventoryData
{
    /// <summary>
    /// Ячейка инвентаря
    /// </summary>
    public class InventorySlot
    {
        public InventorySlot(Inventory baseInventory)
        {
            BaseInventory = baseInventory;
        }

        /// <summary>
        /// Rebuilds a slot from saved data; a null saved item leaves PlacedItem null, which is how
        /// an empty slot is stored.
        /// </summary>
        public InventorySlot(InventorySlotSaveModel saveModel, Inventory baseInventory)
        {
            BaseInventory = baseInventory;
            if (saveModel.PlacedItem != null)
            {
                PlacedItem = new ItemHolder(saveModel.PlacedItem);
            }
        }

        public ItemHolder PlacedItem;

        public Inventory BaseInventory { get; protected set; }

        public InventorySlotSaveModel GetModel()
        {
            var result = new InventorySlotSaveModel();
            if (PlacedItem == null)
            {
                result.PlacedItem = null;
            }
            else
            {
                result.PlacedItem = PlacedItem.GetModel();
            }

            return result;
        }
    }
}
