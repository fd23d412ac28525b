/*
 * Shop dialog that builds one paged slide screen per category and switches between them with
 * category buttons. Initialization refreshes currency-dependent store data, shows and tracks the
 * money balance, creates the currency-pack screen when the store is ready and, only in scenes with
 * build index above 1, the four item screens, then selects the currency screen or the main one.
 * Item purchases check price and inventory room, deduct money, grant the items, save, and report
 * to the server and analytics; a shortfall opens a confirm dialog that jumps to the currency
 * screen. Closing reverses the camera, ad and money subscription changes made while open.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.UI.UiBaseControllers;
using Assets.Scripts.UI.UiHelpScripts;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.ShopModels;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.UI.MainMenuUi.MainMenuDialogs;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.UI.ShopUi
{
    public class UiNewShopView : UiBaseDialogView
    {
        public UILabel MoneyBalanceLabel;

        public GameObject WatchAdButton;
        public GameObject CloseWindowButton;

        public GameObject CategoriesRoot;
        public GameObject SlideScreensPrefab;

        public UIScrollView ScrollView;

        public GameObject MoneyCategoryButton;
        public GameObject MainCategoryButton;
        public GameObject BlueprintsCategoryButton;
        public GameObject ConstructionCategoryButton;
        public GameObject HouseDecorCategoryButton;

        public Color SelectedCategoryColor;
        public Color NotSelectedCategoryColor;

        /// <summary>
        /// Maps each category button to its screen; only buttons registered here take part in
        /// selection and coloring.
        /// </summary>
        private Dictionary<GameObject, UiSlideScreenView> _linkToScreens = new Dictionary<GameObject, UiSlideScreenView>();

        protected override void OnInitialize()
        {
            GameManager.ShopManager.InAppController.InitializeCurrencyDepensiveData();
            MoneyBalanceLabel.text = GameManager.GameMoney.GetMoneyAmount().ToString();
            // Keeps the balance label current while open; the handler is removed in CloseWindow.
            GameManager.GameMoney.OnMoneyChanged += RefreshMoneyAmount;

            InitInappSlots();

            // Item categories are built only when the active scene's build index is above 1;
            // otherwise every category button, the currency one included, is hidden.
            if (SceneManager.GetActiveScene().buildIndex > 1)
            {
                InitItemsCategories();
            }
            else
            {
                TurnOffCategoriesButtons();
            }

            // Opens the currency screen if it was built, else the main category; with neither
            // registered the dictionary is empty and no screen shows.
            OnCategoryButtonClicked(_linkToScreens.ContainsKey(MoneyCategoryButton) ? MoneyCategoryButton.gameObject : MainCategoryButton);

            UIEventListener.Get(WatchAdButton).onClick += WatchAdClicked;
            UIEventListener.Get(CloseWindowButton).onClick += CloseWindow;

            // The main camera stays off while the shop is open; CloseWindow turns it back on.
            GameManager.DisplayManager.CurrentMainCamera.enabled = false;
        }

        private void InitInappSlots()
        {
            // Without a ready store the currency button is hidden and never registered, so it
            // takes no part in selection.
            if (GameManager.ShopManager.InAppController.IsStoreControllerReady())
            {
                var screen = CreateAndInitializeSlideScreenView();

                // Initializing slides
                List<ShopItemMoneyModel> shopItemsList = GameManager.ShopManager.InAppController.MoneyItems;

                // Slots are created under the first UIRoot and then given to the screen through
                // AddSlot.
                UIRoot uiRoot = UIRoot.list[0];

                for (int i = 0; i < shopItemsList.Count; i++)
                {
                    GameObject slide = GameResourcesManager.AddChildFromReference(uiRoot.gameObject, "ShopInappSlot");
                    slide.name = "slot_" + i;
                    ShopIapSlotController slotController = slide.GetComponent<ShopIapSlotController>();

                    slotController.Init(GameManager, shopItemsList[i]);
                    screen.AddSlot(slotController.gameObject);
                }

                screen.InitPageSelector();
                // Registered only after the screen is filled and its page selector built.
                _linkToScreens[MoneyCategoryButton.gameObject] = screen;
                UIEventListener.Get(MoneyCategoryButton.gameObject).onClick += OnCategoryButtonClicked;

            }
            else
            {
                MoneyCategoryButton.gameObject.SetActive(false);
            }
        }

        private void TurnOffCategoriesButtons()
        {
            MainCategoryButton.SetActive(false);
            BlueprintsCategoryButton.SetActive(false);
            ConstructionCategoryButton.SetActive(false);
            HouseDecorCategoryButton.SetActive(false);
            MoneyCategoryButton.SetActive(false);
        }

        private void OnCategoryButtonClicked(GameObject buttonGo)
        {
            // Activates only the screen of the clicked button and tints its icon with the selected
            // color; every other registered screen is deactivated and tinted as not selected.
            foreach (var link in _linkToScreens)
            {
                if (link.Key == buttonGo)
                {
                    link.Value.gameObject.SetActive(true);
                    link.Key.GetComponent<ButtonController>().IconSprite.color = SelectedCategoryColor;
                }
                else
                {
                    link.Value.gameObject.SetActive(false);
                    link.Key.GetComponent<ButtonController>().IconSprite.color = NotSelectedCategoryColor;
                }
            }
        }

        private void InitItemsCategories()
        {
            InitCategorySlots("main_items", MainCategoryButton);
            InitCategorySlots("blueprint_items", BlueprintsCategoryButton);
            InitCategorySlots("construction_items", ConstructionCategoryButton);
            InitCategorySlots("house_decor_items", HouseDecorCategoryButton);
        }

        private void InitCategorySlots(string itemsListName, GameObject categoryButton)
        {
            var screen = CreateAndInitializeSlideScreenView();

            // The list name must be a key of ShopData.Items, otherwise the lookup throws.
            List<string> itemNames = GameManager.ShopManager.InAppController.ShopData.Items[itemsListName];
            foreach (string itemName in itemNames)
            {
                ItemBase item = FactoryManager.ItemBasePool.GetItem(itemName);

                GameObject slide = GameResourcesManager.AddChildFromReference(screen.gameObject, "ShopSlot");
                ShopSlotController slotController = slide.GetComponent<ShopSlotController>();

                slotController.Init(item, GameManager);
                slotController.OnSlotBuyClicked += OnBuyItemClicked;
                slotController.OnSlotBuyAndUseClicked += OnBuyAndUseItemClicked;

                // Lets drags on a slot scroll the shared scroll view.
                slide.GetComponent<UIDragScrollView>().scrollView = ScrollView;

                screen.AddSlot(slide);
            }

            screen.InitPageSelector();
            _linkToScreens[categoryButton] = screen;
            UIEventListener.Get(categoryButton).onClick += OnCategoryButtonClicked;
        }

        /// <summary>
        /// Money and inventory room are both computed up front; with enough money but no room for
        /// every item, fittingItems is null and the click does nothing.
        /// </summary>
        private void OnBuyItemClicked(ShopSlotController activeSlot)
        {
            bool enoughMoneyToBuy = IsEnoughMoneyToBuyItem(activeSlot.SlotItem);
            Dictionary<ItemBase, int> fittingItems = GetFittingToInventoryItemsDict(activeSlot.SlotItem);
            if (enoughMoneyToBuy)
            {
                if (fittingItems != null)
                {
                    // Pays first, then grants each item with its count; an item the inventory
                    // refuses is dropped into the world by AddItemToPlayerInventory.
                    PayPriceForItem(activeSlot.SlotItem);

                    PlayerViewController player = GameManager.LevelManager.Player;
                    foreach (KeyValuePair<ItemBase, int> item in fittingItems)
                    {
                        AddItemToPlayerInventory(item.Key, item.Value);
                    }

                    // Redraws the bag slots so the new items show at once.
                    player.PlayerUiController.GameScreenView.PlayerPanel.BagInventorySlotsPanel.Refresh();

                    GameManager.DataManager.SaveLoadManager.SaveGame(false);

                    // Purchases are reported by the item's first name.
                    GameManager.GameServerApi.WriteItemsPurchases(activeSlot.SlotItem.Names[0]);

                    GameManager.DataManager.Analytics.LogEvent("Buy", activeSlot.SlotItem.Names[0], activeSlot.SlotItem.Names[0], 1);
                }
            }
            else
            {
                ShowNotEnoughMoneyDialog();
            }
        }

        private void ShowBuyCoinsPanel()
        {
            OnCategoryButtonClicked(MoneyCategoryButton.gameObject);
        }

        /// <summary>
        /// Unlike OnBuyItemClicked, no inventory room is checked: the single item goes straight to
        /// the player's UseItem.
        /// </summary>
        private void OnBuyAndUseItemClicked(ShopSlotController activeSlot)
        {
            bool enoughMoneyToBuy = IsEnoughMoneyToBuyItem(activeSlot.SlotItem);
            if (enoughMoneyToBuy)
            {
                PayPriceForItem(activeSlot.SlotItem);

                PlayerViewController player = GameManager.LevelManager.Player;
                player.UseItem(FactoryManager.ItemHolderFactory.CreateItemHolder(activeSlot.SlotItem, 1));

                GameManager.DataManager.SaveLoadManager.SaveGame(false);

                GameManager.GameServerApi.WriteItemsPurchases(activeSlot.SlotItem.Names[0]);
                GameManager.DataManager.Analytics.LogEvent("BuyAndUse", activeSlot.SlotItem.Names[0], activeSlot.SlotItem.Names[0], 1);
            }
            else
            {
                ShowNotEnoughMoneyDialog();
            }
        }

        /// <summary>
        /// Repeats the money and non-negative price checks, so a failed check skips payment without
        /// notice. WriteMoney gets the new balance and the change: 500 money and price 120 give
        /// WriteMoney(380, -120).
        /// </summary>
        private void PayPriceForItem(ItemBase item)
        {
            int playerMoney = GameManager.GameMoney.GetMoneyAmount();
            int itemPrice = item.ShopPrice.Value;

            if (itemPrice <= playerMoney && itemPrice >= 0)
            {
                playerMoney -= itemPrice;
                GameManager.GameMoney.WriteMoney(playerMoney, -itemPrice);
            }
        }

        private bool IsEnoughMoneyToBuyItem(ItemBase itemToBuy)
        {
            int playerMoney = GameManager.GameMoney.GetMoneyAmount();
            // Negative prices count as not affordable, so such items can never be bought.
            return (itemToBuy.ShopPrice.Value <= playerMoney) && !(itemToBuy.ShopPrice.Value < 0);
        }

        /// <summary>
        /// Expands a package into its contained items through the item pool, or wraps a single item
        /// with count 1, and returns the map only if the inventory has room for all of it; null
        /// means no room.
        /// </summary>
        private Dictionary<ItemBase, int> GetFittingToInventoryItemsDict(ItemBase item)
        {
            PlayerViewController player = GameManager.LevelManager.Player;
            var itemsPackage = new Dictionary<ItemBase, int>();
            var package = item as ItemShopPackageOfItems;
            if (package != null)
            {
                foreach (var innerItem in package.ItemsInPackage)
                {
                    // Each package entry's key is resolved to an item through the pool, with its
                    // count as the value.
                    itemsPackage[FactoryManager.ItemBasePool.GetItem(innerItem.Key)] = innerItem.Value;
                }
            }
            else
            {
                itemsPackage[item] = 1;
            }

            if (player.InventoryController.PlayerInventory.IsEnoughPlaceForItems(itemsPackage))
            {
                return itemsPackage;
            }

            return null;
        }

        private void AddItemToPlayerInventory(ItemBase item, int amount)
        {
            ItemHolder itemHolder = FactoryManager.ItemHolderFactory.CreateItemHolder(item, amount);
            PlayerViewController player = GameManager.LevelManager.Player;

            // When AddItem reports failure the holder is placed in the world through the equipment
            // panel's drop place instead.
            if (!player.InventoryController.PlayerInventory.AddItem(itemHolder))
            {
                player.PlayerUiController.GameScreenView.PlayerPanel.EquipmentPanel.DropPlace.CreateWorldObject(itemHolder);
            }
        }

        private UiSlideScreenView CreateAndInitializeSlideScreenView()
        {
            // Each screen is parented under CategoriesRoot and reset to zero position and unit
            // scale, then initialized before any slots are added.
            UiSlideScreenView slideScreenView = Instantiate(SlideScreensPrefab, CategoriesRoot.transform).GetComponent<UiSlideScreenView>();
            slideScreenView.transform.localPosition = Vector3.zero;
            slideScreenView.transform.localScale = Vector3.one;
            slideScreenView.Initialize(GameManager);
            return slideScreenView;
        }

        private void WatchAdClicked(GameObject go)
        {
            GameManager.ShopManager.AdPlayer.PlayAd();
        }

        private void CloseWindow(GameObject go)
        {
            GameManager.DisplayManager.CurrentMainCamera.enabled = true;
            // Stops any ad started by WatchAdClicked before closing.
            GameManager.ShopManager.AdPlayer.StopAd();
            // Removed before Close destroys the dialog, so later money changes no longer reach its
            // label.
            GameManager.GameMoney.OnMoneyChanged -= RefreshMoneyAmount;
            Close();
        }

        private void RefreshMoneyAmount(int newAmount)
        {
            MoneyBalanceLabel.text = newAmount.ToString();
        }

        private void ShowNotEnoughMoneyDialog()
        {
            var dialogParams = new Dictionary<string, object>() { { "text", "ui-not_enough_money_dialog" }, { "title", "ui-warning" } };
            // Confirming opens the currency screen through ShowBuyCoinsPanel; if that screen was
            // never built, OnCategoryButtonClicked finds no match and hides every registered
            // screen.
            var dialog = GameManager.DisplayManager.ShowDialogView("ConfirmDialog", dialogParams);
            (dialog as UiConfirmDialogView).OnConfirm += ShowBuyCoinsPanel;
        }
    }
}
