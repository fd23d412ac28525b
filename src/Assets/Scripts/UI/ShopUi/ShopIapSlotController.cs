/*
 * Shop slot for a real-money currency pack: Init stores the model, fills icon, name and amount,
 * sets up the bonus fields and writes the price, then binds the buy button to the in-app
 * controller's consumable purchase. The price comes from the Unity IAP store controller's product
 * metadata when that controller exists, otherwise from the model's default price.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers.InApps;
using Assets.Scripts.Models.ShopModels;
using Assets.Scripts.UI.UiHelpScripts;
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts.UI.ShopUi
{
    public class ShopIapSlotController : MonoBehaviour
    {
        public UISprite Icon;
        public UILabel NameLabel;
        public UILabel AmountLabel;
        public UILabel PlusPercentLabel;

        public GameObject RegularAmountObject;
        public UILabel RegularAmountLabel;

        public GameObject TagObject;
        public UILabel TagLabel;

        public ButtonController BuyButton;

        private GameManager _gameManager;
        private ShopItemMoneyModel _itemModel;

        public void Init(GameManager gameManager, ShopItemMoneyModel shopItem)
        {
            _gameManager = gameManager;
            _itemModel = shopItem;

            Icon.spriteName = _itemModel.Icon;
            Icon.MakePixelPerfect();

            NameLabel.text = Localization.Get(_itemModel.LocalizedName);
            AmountLabel.text = _itemModel.Amount.ToString();

            InitializeProfitFields();

            SetPrice();

            UIEventListener.Get(BuyButton.gameObject).onClick += BuyClicked;
        }

        private void InitializeProfitFields()
        {
            // The regular amount appears only when it differs from the granted amount.
            if (_itemModel.Amount != _itemModel.RegularAmount)
            {
                RegularAmountLabel.text = _itemModel.RegularAmount.ToString();
                RegularAmountLabel.enabled = true;
                RegularAmountObject.SetActive(true);
            }
            else
            {
                RegularAmountObject.SetActive(false);
                RegularAmountLabel.enabled = false;
            }

            if (_itemModel.PlusPercent > 0)
            {
                int val = _itemModel.PlusPercent;
                // Drops the remainder mod 5 and adds 5: 12 becomes 15, and 15 becomes 20.
                int round = ((val - val % 5) + 5);
                PlusPercentLabel.text = "+" + round + "%";
            }
            else
            {
                PlusPercentLabel.enabled = false;
            }

            // The tag text is a localization key; an empty or null tag hides the whole tag object.
            if (!String.IsNullOrEmpty(_itemModel.Tag))
            {
                TagObject.SetActive(true);
                TagLabel.text = Localization.Get(_itemModel.Tag);
            }
            else
            {
                TagObject.SetActive(false);
            }
        }

        private void SetPrice()
        {
            if (OihInAppController.m_StoreController != null)
            {
                // Products are looked up by the model's InnerName, the same id later passed to
                // BuyConsumable.
                Product product = OihInAppController.m_StoreController.products.WithID(_itemModel.InnerName);
                BuyButton.Label.text = product.metadata.localizedPriceString + " " + product.metadata.isoCurrencyCode;
            }
            else
            {
                // Fallback label from the model's default price; a DefaultPriceTag of 2 gives
                // "2USD".
                BuyButton.Label.text = _itemModel.DefaultPriceTag.ToString() + "USD";
            }
        }

        public void BuyClicked(GameObject go)
        {
            // Completing the purchase is left to the in-app controller; this slot only starts it.
            _gameManager.ShopManager.InAppController.BuyConsumable(_itemModel.InnerName);
        }
    }
}
