/*
 * Visual copy of an inventory slot's item that follows the pointer while a slot is dragged. Init
 * takes the icon from the slot, plus the amount for stackable items.
 */
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    public class InventoryDraggableItem : MonoBehaviour
    {
        public Transform CachedTransform { get; private set; }
        public UISprite IconSprite;
        public UILabel ItemAmountLabel;

        public void Init(InventorySlot inventorySlot)
        {
            // The slot must hold an item; the slot view creates this object only after checking
            // that.
            var itemHolder = inventorySlot.PlacedItem;

            if (itemHolder.Item.IsStackable)
            {
                ItemAmountLabel.text = itemHolder.Amount.ToString();
            }
            else
            {
                ItemAmountLabel.text = string.Empty;
            }

            IconSprite.spriteName = itemHolder.Item.Icon;

            GameHelper.SetSpriteSizeByHeight(IconSprite, IconSprite.height, IconSprite.height);
        }
    }
}
