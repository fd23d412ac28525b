/*
 * Shop slot for an in-game item bought with game money: Init stores the item, fills icon, name,
 * description and price, and binds the two buttons. Clicks are not handled here; each button
 * raises an event carrying this slot, which the owning shop view subscribes to and handles using
 * SlotItem.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.UI.ShopUi
{
    public class ShopSlotController : MonoBehaviour
    {
        public UISprite IconSprite;
        public UILabel NameLabel;
        public UILabel DescriptionLabel;
        public UILabel PriceLabel;

        public GameObject BuyButton;
        public GameObject BuyAndUseButton;

        /// <summary>
        /// Set in Init; handlers read it to price and grant the item.
        /// </summary>
        public ItemBase SlotItem { get; protected set; }

        public Action<ShopSlotController> OnSlotBuyClicked;
        public Action<ShopSlotController> OnSlotBuyAndUseClicked;

        private GameManager _gameManager;

        public void Init(ItemBase item, GameManager gameManager)
        {
            _gameManager = gameManager;
            SlotItem = item;

            InitItemInfo();

            UIEventListener.Get(BuyButton).onClick += BuyClicked;
            UIEventListener.Get(BuyAndUseButton).onClick += BuyAndUseClicked;
        }

        private void InitItemInfo()
        {
            string packagePostfix = string.Empty;
            // Package items get their Description appended to the localized name after a space.
            var package = SlotItem as ItemShopPackageOfItems;
            if (package != null)
            {
                packagePostfix = " " + package.Description;
            }

            IconSprite.spriteName = SlotItem.Icon;
            GameHelper.SetSpriteSizeByHeight(IconSprite,132,132);

            NameLabel.text = Localization.Get(SlotItem.LocalizedName) + packagePostfix;

            // With no type key the description label keeps its prefab text.
            if (!string.IsNullOrEmpty(SlotItem.LocalizedType))
            {
                DescriptionLabel.text = Localization.Get(SlotItem.LocalizedType);
            }

            PriceLabel.text = SlotItem.ShopPrice.Value.ToString();
            // Buy-and-use is offered only for consumable items.
            BuyAndUseButton.SetActive(SlotItem.IsConsumable);
        }

        /// <summary>
        /// With no subscriber the click does nothing.
        /// </summary>
        public void BuyClicked(GameObject go)
        {
            if (OnSlotBuyClicked != null)
            {
                OnSlotBuyClicked(this);
            }
        }

        public void BuyAndUseClicked(GameObject go)
        {
            if (OnSlotBuyAndUseClicked != null)
            {
                OnSlotBuyAndUseClicked(this);
            }
        }
    }
}
