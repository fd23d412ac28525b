/*
 * Grid panel that creates one slot view per slot of an inventory and redraws them on request.
 * SetInventory stores the inventory, rebuilds the slot views and subscribes to the inventory's
 * OnChange event. Redraws also happen through OnUpdate whenever the inventory sets
 * ChangedAndNeedsRefresh.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Models.Items.ItemFactory;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    public class InventorySlotsPanel : UiBasePanelView
    {
        public int SlotsCount { get; protected set; }

        public List<InventorySlotViewController> InventorySlotViewControllers;

        public UIGrid SlotsGrid;

        protected Inventory _inventory;

        public void SetInventory(Inventory inventory)
        {
            _inventory = inventory;
            // The slot view count follows MaxSlotsAmount, so Slots must hold at least that many
            // entries for InitSlots.
            SlotsCount = _inventory.MaxSlotsAmount;

            InitSlots();
            _inventory.OnChange += OnInventoryChange;
        }

        private void OnInventoryChange()
        {
            Refresh();
        }

        protected void InitSlots()
        {
            // Old slot views are destroyed before new ones are added, so calling SetInventory
            // again replaces the grid instead of growing it.
            ClearSlots();

            for (int i = 0; i < SlotsCount; i++)
            {
                GameObject inventorySlotGo = GameResourcesManager.AddChildFromReference(SlotsGrid.gameObject, "InventorySlot");
                inventorySlotGo.name = "Slot_" + i;

                var inventoryViewController = inventorySlotGo.GetComponent<InventorySlotViewController>();
                InventorySlotViewControllers.Add(inventoryViewController);
                inventoryViewController.Initialize(GameManager);
                inventoryViewController.SetInventorySlot(_inventory.Slots[i]);
            }
            // Positions the new children in the grid once all slots exist.
            SlotsGrid.Reposition();
        }

        private void ClearSlots()
        {
            if (InventorySlotViewControllers != null)
            {
                foreach (var slotViewController in InventorySlotViewControllers)
                {
                    Destroy(slotViewController.gameObject);
                }
                InventorySlotViewControllers.Clear();
            }
            else
            {
                InventorySlotViewControllers = new List<InventorySlotViewController>();
            }
        }

        public virtual void Refresh()
        {
            if (_inventory == null)
                return;

            for (int i = 0; i < InventorySlotViewControllers.Count; i++)
            {
                // A holder whose Amount has dropped to 0 is removed from its slot before drawing,
                // so an emptied stack shows as an empty slot.
                if (InventorySlotViewControllers[i].ItemHolder != null &&
                    InventorySlotViewControllers[i].ItemHolder.Amount == 0)
                {
                    InventorySlotViewControllers[i].ItemHolder = null;
                }

                InventorySlotViewControllers[i].UpdateView();
            }
        }

        public override void OnUpdate(float deltaTime)
        {
            if (_inventory != null && _inventory.ChangedAndNeedsRefresh)
            {
                // The flag is cleared before Refresh, so each change is drawn once per time the
                // flag is set.
                _inventory.ChangedAndNeedsRefresh = false;
                Refresh();
            }
        }

        private void OnDestroy()
        {
            // Unsubscribes so the inventory no longer calls a destroyed panel.
            if (_inventory != null)
                _inventory.OnChange -= OnInventoryChange;
        }
    }
}
