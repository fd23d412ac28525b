using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.ItemFactory;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    /// <summary>
    /// Slot view that accepts only ItemClothing whose WearPointType equals this slot's WearPoint.
    /// </summary>
    public class EquipmentSlotViewController : InventorySlotViewController
    {
        public WearPoint WearPoint;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Equipment slots start at an image height of 90. This is assigned after
            // base.OnInitialize so the base setup cannot overwrite it.
            StartImageHeight = 90;
        }

        /// <summary>
        /// The ItemHolder that contains an ItemClothing and is placed into a specific WearPoint.
        /// When an item that is not clothing for this WearPoint is added nothing happens.
        /// </summary>
        public override ItemHolder ItemHolder
        {
            get { return GetCurrentItem(); }
            set
            {
                // Null always clears the slot. A non-null holder that fails the clothing check
                // leaves the current item in place instead of clearing it.
                if (value != null)
                {
                    var wearable = value.Item as ItemClothing;
                    if (wearable != null && wearable.WearPointType == WearPoint)
                    {
                        SetCurrentItem(value);
                    }
                }
                else {
                    SetCurrentItem(null);
                }
            }
        }

        public ItemHolder GetCurrentItem()
        {
            return InventorySlot.PlacedItem;
        }

        public void SetCurrentItem(ItemHolder itemHolder)
        {
            InventorySlot.PlacedItem = itemHolder;
        }
        
        /// <summary>
        /// When an item from possibly another inventory is placed into this slot.
        /// Only clothing that matches this slot's WearPoint is accepted.
        /// </summary>
        protected override void AnotherSlotDropped(InventorySlotViewController slotViewContr)
        {
            // A drop that is not matching clothing is ignored. The base handling is skipped, so
            // nothing is placed here.
            var clothing = slotViewContr.ItemHolder.Item as ItemClothing;
            if (clothing != null && clothing.WearPointType == WearPoint)
            {
                base.AnotherSlotDropped(slotViewContr);
            }
        }
    }
}
