/*
 * Slot widget that draws one InventorySlot and handles NGUI pointer events for it. Clicking shows
 * the item in the player's selected item info widget. Dragging spawns an InventoryDraggableItem
 * that follows the pointer while the slot itself looks empty. Dropping another slot onto this one
 * merges stacks, swaps items, or opens a panel to choose an amount. SetInventorySlot must be
 * called before any drawing or event, since ItemHolder reads straight through InventorySlot.
 * Subclasses override the ItemHolder setter and AnotherSlotDropped to restrict what the slot
 * accepts.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.GameUi.HUD;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    public class InventorySlotViewController : UiBaseWidget
    {
        public UILabel ItemAmountLabel;

        public UISprite ItemIcon;

        public UISprite CategoryIcon;

        public GameObject ConditionObject;

        public UISprite ConditionSprite;

        public InventorySlot InventorySlot { get; protected set; }

        protected GameObject DragObject;

        /// <summary>
        /// Icon height restored on each redraw. It is taken from the icon in OnInitialize unless a
        /// subclass replaces it afterwards.
        /// </summary>
        protected int StartImageHeight;

        protected override void OnInitialize()
        {
            StartImageHeight = ItemIcon.height;

            if (ConditionObject != null)
            {
                ConditionObject.SetActive(false);
            }
        }

        /// <summary>
        /// Reads and writes pass straight through to the bound slot; the view keeps no copy of its
        /// own.
        /// </summary>
        public virtual ItemHolder ItemHolder
        {
            get { return InventorySlot.PlacedItem; }
            set { InventorySlot.PlacedItem = value; }
        }

        public virtual void SetInventorySlot(InventorySlot inventorySlot)
        {
            InventorySlot = inventorySlot;
        }

        public void UpdateView()
        {
            if (ItemHolder != null)
            {
                ItemIcon.enabled = true;
                ItemIcon.spriteName = ItemHolder.Item.Icon;
                if (!string.IsNullOrEmpty(ItemHolder.Item.CategoryIcon))
                {
                    CategoryIcon.gameObject.SetActive(true);
                    CategoryIcon.spriteName = ItemHolder.Item.CategoryIcon;
                    GameHelper.SetSpriteSizeByHeight(CategoryIcon, 40, 40);
                }
                else
                {
                    CategoryIcon.gameObject.SetActive(false);
                }

                if (ItemHolder.Item.IsStackable)
                {
                    ItemAmountLabel.text = ItemHolder.Amount.ToString();
                }
                else
                {
                    ItemAmountLabel.text = string.Empty;
                }
                
                GameHelper.SetSpriteSizeByHeight(ItemIcon, StartImageHeight, StartImageHeight);

                // The condition bar is optional in the prefab. Breakable items fill it with
                // condition over max condition, fluid cans with current fluid over can volume, and
                // any other item hides it.
                if (ConditionObject != null)
                {
                    if (ItemHolder.Item.IsBreakable)
                    {
                        ConditionObject.SetActive(true);
                        ConditionSprite.fillAmount = (ItemHolder.Condition / ItemHolder.Item.MaxConditionPoints);
                    }
                    else if(ItemHolder.Item is ItemFluidCan)
                    {
                        ConditionObject.SetActive(true);
                        ConditionSprite.fillAmount = (ItemHolder.FluidAmount / (ItemHolder.Item as ItemFluidCan).CanVolume);
                    }
                    else
                    {
                        ConditionObject.SetActive(false);
                    }
                }
            }
            else
            {
                ClearView();
            }
        }

        private void InstantiateDragObject()
        {
            // Created as a child of this slot at its centre with unit scale, then filled from the
            // same slot.
            DragObject = GameResourcesManager.AddChildFromReference(gameObject, "InventoryDraggableItem");

            DragObject.transform.localPosition = Vector3.zero;
            DragObject.transform.localScale = Vector3.one;
            var drag = DragObject.GetComponent<InventoryDraggableItem>();

            drag.Init(InventorySlot);
        }

        private void ClearView()
        {
            ItemIcon.enabled = false;
            ItemAmountLabel.text = string.Empty;

            if (CategoryIcon.gameObject != null)
            {
                CategoryIcon.gameObject.SetActive(false);
            }

            if (ConditionObject != null)
            {
                ConditionObject.SetActive(false);
            }
        }

        private void OnDragStart()
        {
            // Any open item info is cleared first, even for an empty slot. For a filled slot the
            // drag copy is created and the slot view is blanked so the item looks lifted out; the
            // slot's data is not changed.
            ClearItemInfoData();

            if (ItemHolder == null)
                return;

            InstantiateDragObject();
            ClearView();
        }

        private void OnDrag(Vector2 delta)
        {
            if (ItemHolder == null)
                return;

            var localPosition = DragObject.transform.localPosition;
            // Delta is in screen pixels, and the UI root's pixel size adjustment turns it into
            // local units. With an adjustment of 2, a 10 pixel move shifts the copy by 20.
            float pixelSizeAdjustment = GameManager.DisplayManager.UIRoot.pixelSizeAdjustment;
            localPosition.x += delta.x * pixelSizeAdjustment;
            localPosition.y += delta.y * pixelSizeAdjustment;
            DragObject.transform.localPosition = localPosition;
        }

        private void OnDragEnd()
        {
            // Destroyed before the null check, so the copy goes away whatever the slot holds. The
            // redraw brings back the icon hidden in OnDragStart.
            Destroy(DragObject);

            if (ItemHolder == null)
                return;

            UpdateView();
        }

        private void OnDrop(GameObject go)
        {
            // Runs on the slot under the pointer with the dragged object. Drops from objects
            // without a slot view, or from empty slots, are ignored.
            var viewController = go.GetComponent<InventorySlotViewController>();
            if (viewController != null)
            {
                if (viewController.ItemHolder != null)
                {
                    AnotherSlotDropped(viewController);
                }
            }
        }

        private void OnClick()
        {
            var infoWidget = GameManager.LevelManager.Player.PlayerUiController.GameScreenView.PlayerPanel.SelectedItemInfoWidget;
            if (null != infoWidget)
            {
                // Only sets the item when it differs from the one already shown.
                if (infoWidget.GetCurrentItem() != ItemHolder)
                {
                    infoWidget.SetItem(ItemHolder);
                }
            }
        }

        /// <summary>
        /// If the item comes from a different inventory a movement from one inventory to another is performed.
        /// Specific inventory action (moving in same inventory) is performed if the items are of the same inventory.
        /// </summary>
        protected virtual void AnotherSlotDropped(InventorySlotViewController slotViewContr)
        {
            if (slotViewContr.InventorySlot.BaseInventory == InventorySlot.BaseInventory)
            {
                MoveInsideInventory(slotViewContr);
            }
            else
            {
                MoveFromAnotherInventory(slotViewContr);
            }
        }

        /// <summary>
        /// If it is click and drag from a slot to another, the items are only moved around.
        /// Stack implementation also takes place
        /// </summary>
        protected void MoveInsideInventory(InventorySlotViewController slotViewContr)
        {
            // Merge case: this slot must hold an item of the same stackable type with room for
            // both amounts. The dragged holder is then removed from the inventory and its slot
            // emptied. For example, 3 dropped onto 4 with MaxInSlot 10 becomes one stack of 7.
            if (ItemHolder != null && IsSameStackType(ItemHolder, slotViewContr.ItemHolder))
            {
                ItemHolder.Amount += slotViewContr.ItemHolder.Amount;
                
                InventorySlot.BaseInventory.Remove(slotViewContr.ItemHolder);
                slotViewContr.ItemHolder = null;
                
                UpdateView();
                slotViewContr.UpdateView();
            }
            else
            {
                // Otherwise the two holders swap. This also moves an item into an empty target
                // slot, because ItemHolder may be null.
                var temp = slotViewContr.ItemHolder;
                slotViewContr.ItemHolder = ItemHolder;
                ItemHolder = temp;

                slotViewContr.UpdateView();
                UpdateView();
            }
        }

        /// <summary>
        /// If there is a single item to it just gets dragged to another inventory slot.
        /// The origin slot becomes empty.
        /// If the dragged item form another inventory is stackable and this slot has an item - it gets added to the already existing item.
        /// This view is updated after the action.
        /// If there are more than one items in the stack a helper dialog show up which gives you the opportunity to specify how many items should get dragged.
        /// </summary>
        protected void MoveFromAnotherInventory(InventorySlotViewController slotViewContr)
        {
            // A single item is merged or swapped at once. Larger stacks go through
            // MoveToInventoryPanel, which gets both the source slot and this target slot.
            if (slotViewContr.ItemHolder.Amount == 1)
            {
                if (ItemHolder != null && IsSameStackType(ItemHolder, slotViewContr.ItemHolder))
                {
                    ItemHolder.Amount += slotViewContr.ItemHolder.Amount;
                    slotViewContr.InventorySlot.BaseInventory.Remove(slotViewContr.ItemHolder);
                    slotViewContr.ItemHolder = null;
                    UpdateView();
                    slotViewContr.UpdateView();
                }
                else
                {
                    var temp = ItemHolder;
                    var dragged = slotViewContr.ItemHolder;
                    slotViewContr.ItemHolder = temp;
                    // The source slot's setter may refuse the item, as EquipmentSlotViewController
                    // does for clothing of another wear point. This slot takes the dragged item
                    // only when the source accepted the swap; otherwise both slots keep their
                    // items.
                    if (slotViewContr.ItemHolder == temp) ItemHolder = dragged;

                    slotViewContr.UpdateView();
                    UpdateView();
                }
            }
            else
            {
                var movePanel = GameManager.DisplayManager.ShowPanelView("MoveToInventoryPanel") as MoveToInventoryPanel;

                movePanel.SetData(slotViewContr, this);
            }
        }

        private bool IsSameStackType(ItemHolder itemHolder1, ItemHolder itemHolder2)
        {
            // Stackable only when the first holder's names contain the second item's first name,
            // the first item is stackable, and the combined amount fits MaxInSlot. For example, 6
            // + 4 with MaxInSlot 10 passes and 6 + 5 fails. The & operator evaluates all three
            // parts.
            return itemHolder1.Item.Names.Contains(itemHolder2.Item.Names[0]) & itemHolder1.Item.IsStackable & itemHolder1.Amount + itemHolder2.Amount <= itemHolder1.Item.MaxInSlot;
        }

        private void ClearItemInfoData()
        {
            var infoWidget = GameManager.LevelManager.Player.PlayerUiController.GameScreenView.PlayerPanel.SelectedItemInfoWidget;
            if (null != infoWidget)
            {
                infoWidget.SetItem(null);
            }
        }
    }
}
