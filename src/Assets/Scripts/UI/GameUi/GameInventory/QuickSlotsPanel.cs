using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    // The HUD row of the player's quick slots: a clicked slot becomes the active one and its item is taken in hand.
    public class QuickSlotsPanel : InventorySlotsPanel
    {
        public InventorySlotViewController ActiveSlotView { get; set; }

        protected override void OnInitialize()
        {
            SetInventory(Player.InventoryController.PlayerInventory.QuickSlots);
            foreach (var slotView in InventorySlotViewControllers)
            {
                UIEventListener.Get(slotView.gameObject).onClick += OnSlotClicked;
            }
            Refresh();
        }

        public bool HasActiveItem()
        {
            return ActiveSlotView != null && ActiveSlotView.ItemHolder != null;
        }

        // The hand lets go of an item moved out of the active slot.
        public override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            Player.PlayerEquipmentController.UpdateItem();
        }

        private void OnSlotClicked(GameObject go)
        {
            var slotView = go.GetComponent<InventorySlotViewController>();
            var itemHolder = slotView.ItemHolder;
            if (itemHolder != null && itemHolder.Item.IsConsumable)
            {
                // eaten or drunk at once: the hands keep what they hold
                Player.UseItem(itemHolder);
            }
            else
            {
                ActiveSlotView = slotView == ActiveSlotView || itemHolder == null ? null : slotView;
                Player.UseItem(ActiveSlotView != null ? itemHolder : null);
            }
            Refresh();
        }
    }
}
