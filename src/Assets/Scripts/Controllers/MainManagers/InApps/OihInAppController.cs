/*
 * Connects the game's coin shop to Unity IAP: it reads the MoneyShop reference JSON into money
 * pack models and shop placement lists, registers each pack as a store product, and credits coins
 * when a purchase completes. Init must run first, so the packs exist before InitializePurchasing
 * builds the product catalog from them. The store controller and extension provider are static, so
 * every instance shares them, and they stay set once UnityPurchasing reports success through
 * OnInitialized. InitializeCurrencyDepensiveData computes price-dependent values later because it
 * needs that controller. ProcessPurchase routes a bought pack through AddCaps, analytics and the
 * game server.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using Assets.Scripts.Controllers.MainManagers.GameReferences;
using Assets.Scripts.Models;
using Assets.Scripts.Models.ShopModels;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Controllers.MainManagers.InApps
{
	public class OihInAppController : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Set only in OnInitialized. A null value means the store has not finished initializing,
        /// and every product and localized price lookup goes through it.
        /// </summary>
        public static IStoreController m_StoreController;
        private static IExtensionProvider m_StoreExtensionProvider;

        private GameManager _gameManager;
        /// <summary>
        /// Makes InitializeCurrencyDepensiveData compute the bonus figures only once, after the
        /// store controller exists.
        /// </summary>
        private bool _moneyItemsReady;

        private static Action<bool> alm;

        /// <summary>
        /// Filled from the reference JSON in Init. The first entry is the baseline pack for bonus
        /// calculations, and each entry's InnerName is the product id used with the store.
        /// </summary>
        public List<ShopItemMoneyModel> MoneyItems = new List<ShopItemMoneyModel>();
        public ShopDataModel ShopData = new ShopDataModel();

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;

            // Loading runs only while the shared controller is null, so an instance initialized
            // after the store is ready keeps empty MoneyItems and ShopData. Products must be read
            // before InitializePurchasing registers them.
            if (m_StoreController == null)
            {
                InitializeProductsFromReferences();
                InitializeItemsProductsFromReferences();
                InitializePurchasing();
            }
        }

        public bool IsStoreControllerReady()
        {
            return m_StoreController != null;
        }

        public void InitializeCurrencyDepensiveData()
        {
            // Returns early until OnInitialized has stored the controller, because localized
            // prices come from store metadata. After that, MoneyItems must hold at least one pack
            // or indexing the first one throws.
            if (_moneyItemsReady || m_StoreController == null)
                return;

            // The first pack is the baseline: every other pack is compared against its
            // coins-per-price ratio, and it gets no bonus itself.
            ShopItemMoneyModel firstMoneyItem = MoneyItems[0];
            float firstPrice = Convert.ToSingle(m_StoreController.products.WithID(firstMoneyItem.InnerName).metadata.localizedPrice);
            var firstItemMoneyToAdd = firstMoneyItem.MoneyToAdd.Value;

            firstMoneyItem.Amount = firstItemMoneyToAdd;
            firstMoneyItem.RegularAmount = firstItemMoneyToAdd;
            firstMoneyItem.PlusPercent = 0;

            foreach (var moneyItemModel in MoneyItems)
            {
                if (moneyItemModel == firstMoneyItem)
                    continue;
                
                float localPrice = Convert.ToSingle(m_StoreController.products.WithID(moneyItemModel.InnerName).metadata.localizedPrice);
                // Example: the baseline costs 1.00 for 100 coins, and a pack costs 5.00, so
                // priceMpl is 5 and moneyPrice is 500, the coins the baseline rate would buy. If
                // that pack grants 600, percentExtra is floor(600/500*100) = 120, which becomes 20
                // after subtracting 100. A ratio of 100 or less is kept as is, so a pack granting
                // 400 keeps 80.
                float priceMpl = localPrice/firstPrice;
                float moneyPrice = priceMpl*firstItemMoneyToAdd;
                int percentExtra = Mathf.FloorToInt((moneyItemModel.MoneyToAdd.Value/moneyPrice)*100);
                if (percentExtra > 100)
                {
                    percentExtra -= 100;
                }

                moneyItemModel.Amount = moneyItemModel.MoneyToAdd.Value;
                // RegularAmount holds the baseline-rate coin count truncated to an int, while
                // Amount is the pack's actual grant.
                moneyItemModel.RegularAmount = (int) moneyPrice;
                moneyItemModel.PlusPercent = percentExtra;

                Debug.LogWarning(moneyItemModel.Amount);
                Debug.LogWarning(moneyItemModel.RegularAmount);
                Debug.LogWarning(moneyItemModel.PlusPercent);
            }

            _moneyItemsReady = true;
        }

        private void InitializeProductsFromReferences()
        {
            string weaponsJsonStr = _gameManager.ReferencesManager.GetReference(ReferencesNames.MoneyShop);

            // Reads the "slots" object of the MoneyShop reference. Each value becomes one
            // ShopItemMoneyModel in the dictionary's enumeration order, and the first one added
            // becomes the pricing baseline.
            Dictionary<string, JSONObject> objectDict = MyJsonHelper.ConvertToDictStringObject(new JSONObject(weaponsJsonStr));
            Dictionary<string, JSONObject> slotsDict = MyJsonHelper.ConvertToDictStringObject(objectDict["slots"]);

            foreach (KeyValuePair<string, JSONObject> obj in slotsDict)
            {
                var item = new ShopItemMoneyModel(obj.Value);
                MoneyItems.Add(item);
            }
        }

        private void InitializeItemsProductsFromReferences()
        {
            string itemsJsonStr = _gameManager.ReferencesManager.References["MoneyShop"];

            Dictionary<string, JSONObject> objectDict = MyJsonHelper.ConvertToDictStringObject(new JSONObject(itemsJsonStr));
            // Reads the same MoneyShop JSON, this time its "placed_products" object, whose values
            // are arrays of strings.
            Dictionary<string, JSONObject> itemsDict = MyJsonHelper.ConvertToDictStringObject(objectDict["placed_products"]);

            // Replaces any earlier map. Each key gets a fresh list holding the string entries of
            // its array, in array order.
            ShopData.Items = new Dictionary<string, List<string>>();

            foreach (KeyValuePair<string, JSONObject> obj in itemsDict)
            {
                ShopData.Items[obj.Key] = new List<string>();
                foreach (JSONObject j in obj.Value.list)
                {
                    ShopData.Items[obj.Key].Add(j.str);
                }
            }
        }

        public void InitializePurchasing() 
        {
            // If we have already connected to Purchasing ...
            if (IsInitialized())
            {
                // ... we are done here.
                return;
            }

            // Create a builder, first passing in a suite of Unity provided stores.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // Each pack is registered under its InnerName, with store-specific ids for Google Play
            // and the Apple App Store. Unity IAP then answers asynchronously through OnInitialized
            // or OnInitializeFailed.
            foreach (var moneyItem in MoneyItems)
            {
                builder.AddProduct(moneyItem.InnerName, moneyItem.ProductType, new IDs
                {
                    { moneyItem.GooglePlayId, GooglePlay.Name },
                    { moneyItem.AppStoreId, AppleAppStore.Name },
                });    
            }

            UnityPurchasing.Initialize(this, builder);
        }


        private bool IsInitialized()
        {
            // Needs both static references, which OnInitialized sets together, while
            // IsStoreControllerReady checks only the controller.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        public void BuyConsumable(string productId)
        {
            BuyProductID(productId);
        }

        /// <summary>
        /// When the store is not ready or the product is missing or unavailable, this only logs.
        /// Otherwise the outcome arrives later through ProcessPurchase or OnPurchaseFailed.
        /// </summary>
        private void BuyProductID(string productId)
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }

        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // Restoring is attempted only on iPhone and macOS players, through the Apple
            // extension. The callback only logs the boolean result.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");

                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions((result) => {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("OnInitialized: PASS");

            // Storing both references makes IsInitialized true and lets price calculations and
            // purchases proceed. Because they are static, later instances skip loading in Init.
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
        }


        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // The flag means only the first pack whose InnerName matches the purchased id gets
            // credited. The comparison is ordinal, so it is case-sensitive.
            bool isMoneyPaccket = false;
            foreach (var moneyItem in MoneyItems)
            {
                if (String.Equals(args.purchasedProduct.definition.id, moneyItem.InnerName,
                StringComparison.Ordinal) && !isMoneyPaccket)
                {
                    AddCaps(moneyItem.MoneyToAdd.Value);
                    SendAnalyticsEvent(args.purchasedProduct.definition.id);
                    isMoneyPaccket = true;
                    // A pack granting exactly 100000 coins also unlocks the Richman achievement.
                    if (moneyItem.MoneyToAdd.Value == 100000)
                    {
                        _gameManager.DataManager.SocialManager.AchievementsController.Unlock(AchievementType.Richman);
                    }
                }
            }

            if (isMoneyPaccket)
            {
                // The server write happens once per matched purchase and is keyed by the store
                // transaction id.
                _gameManager.GameServerApi.WriteMoneyPurchase(args.purchasedProduct.transactionID);
            }
            else
            {
                // Or ... an unknown product has been purchased by this user.
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }

            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
            // saving purchased products to the cloud, and when that save is delayed. 
            return PurchaseProcessingResult.Complete;
        }

        private void SendAnalyticsEvent(string itemId)
        {
            Product product = m_StoreController.products.WithID(itemId);
            // The event uses the product's localized title from store metadata, and the item id is
            // sent with an "Android_" prefix.
            _gameManager.DataManager.Analytics.LogEvent("Purchase", product.metadata.localizedTitle, "Android_" + itemId, 1);
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }

        public void AddCaps(int amount)
        {
            int newAmount = _gameManager.GameMoney.GetMoneyAmount();
            newAmount += amount;
            // Passes both the new total and the added amount to WriteMoney. For example, a balance
            // of 250 plus a 1000 pack writes 1250 with 1000 as the added amount.
            _gameManager.GameMoney.WriteMoney(newAmount, amount);
        }
    }
}
