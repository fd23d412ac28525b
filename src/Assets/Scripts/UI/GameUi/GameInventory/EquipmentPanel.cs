/*
 * Equipment panel that binds four clothing slot views to the player's equipment inventory and sets
 * up a drop area. Slots 0 to 3 of that inventory map in order to head, body, legs and feet, so the
 * inventory needs at least four slots.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.ItemFactory;
using Assets.Scripts.UI.UiBaseControllers;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    public class EquipmentPanel : UiBasePanelView
    {
        public EquipmentSlotViewController HatSlotView;
        public EquipmentSlotViewController VestSlotView;
        public EquipmentSlotViewController PantsSlotView;
        public EquipmentSlotViewController BootsSlotView;

        public DropPlaceController DropPlace;

        protected override void OnInitialize()
        {
            DropPlace.Init(GameManager);

            var player = GameManager.LevelManager.Player;
            var playerInventory = player.InventoryController.PlayerInventory.EquipmentInventory;

            // Each slot view is initialized, bound to its slot, given its WearPoint and then
            // drawn. EquipmentSlotViewController accepts only clothing whose wear point matches,
            // so the WearPoint has to be set before items are placed into the slot.
            HatSlotView.Initialize(GameManager);
            HatSlotView.SetInventorySlot(playerInventory.Slots[0]);
            HatSlotView.WearPoint = WearPoint.Head;
            HatSlotView.UpdateView();

            VestSlotView.Initialize(GameManager);
            VestSlotView.SetInventorySlot(playerInventory.Slots[1]);
            VestSlotView.WearPoint = WearPoint.Body;
            VestSlotView.UpdateView();

            PantsSlotView.Initialize(GameManager);
            PantsSlotView.SetInventorySlot(playerInventory.Slots[2]);
            PantsSlotView.WearPoint = WearPoint.Legs;
            PantsSlotView.UpdateView();

            BootsSlotView.Initialize(GameManager);
            BootsSlotView.SetInventorySlot(playerInventory.Slots[3]);
            BootsSlotView.WearPoint = WearPoint.Feet;
            BootsSlotView.UpdateView();
        }

        public void UpdateEquipmentView()
        {
            // Redraws all four slots without rebinding them.
            HatSlotView.UpdateView();
            VestSlotView.UpdateView();
            PantsSlotView.UpdateView();
            BootsSlotView.UpdateView();
        }
    }
}
