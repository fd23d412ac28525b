/*
 * One ingredient row in a recipe: icon, localized name, the amount required and the amount the
 * player owns.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Craft
{

    public class CraftRecipeItemView : MonoBehaviour
    {
        public UISprite ItemIcon;
        public UILabel AmountLabel;
        public UILabel AmountInInventoryLabel;
        public UILabel ItemNameLabel;

        /// <summary>
        /// Green when the inventory covers the requirement, red otherwise.
        /// </summary>
        private readonly Color _canCraftColor = new Color(0f, 0.8f, 0.2f, 1f);
        private readonly Color _cannotCraftColor = new Color(0.8f, 0.1f, 0.1f, 1f);

        public void SetItem(ItemBase item, int amount, int amountInInventory)
        {
            ItemIcon.spriteName = item.Icon;
            GameHelper.SetSpriteSizeByHeight(ItemIcon, 120, 120);
            ItemNameLabel.text = Localization.Get(item.LocalizedName);
            AmountLabel.text = "x" + amount;
            AmountInInventoryLabel.text = "(" + amountInInventory + ")";
            // Red only when more is needed than is owned. For example, x6 needed with (6) owned
            // stays green, while x7 turns red.
            AmountLabel.color = amount > amountInInventory ? _cannotCraftColor : _canCraftColor;
        }
    }
}
