/*
 * Three-level help browser. The levels are category buttons, then item buttons for the chosen
 * category, then a help screen loaded by the item's key into ContentPlacer. _screenState records
 * the level; Back steps up one level and Close leaves. Each key is used both as a localization key
 * and as a resource reference. Item buttons are pooled: one per item of the largest category,
 * relabeled for the selected category, and hidden past its item count. Movement is locked on open
 * and, if this dialog locked it, unlocked on close.
 */
namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    using System.Collections.Generic;
    using Controllers;
    using Controllers.Characters.PlayerControllers;
    using UI.UiBaseControllers;
    using UI.UiHelpScripts;
    using UnityEngine;

    public class UiGameHelpView : UiBaseDialogView
    { 
        public GameObject        CloseWindowButton;
        public GameObject        BackButton;
        public GameObject        ContentPlacer;
        public UIGrid            CategoryButtonsGrid;
        public UIGrid            CategoryItemsGrid;
        public GameObject        ButtonPrefab;

        /// <summary>
        /// The category keys. Index i here matches index i in _categoryItems.
        /// </summary>
        List<string>             _categoryList;
        List<List<string>>       _categoryItems;
        List<ButtonController>   _itemsButtons;

        /// <summary>
        /// Index into _categoryList that Back returns to when leaving a help screen.
        /// </summary>
        int                      _selectedCategory;
        HelpScreenState          _screenState;
        GameObject               _spawnedHelpScreen;
        /// <summary>
        /// True only when this dialog did the locking, so closing never unlocks a lock set
        /// elsewhere.
        /// </summary>
        bool                     _playerLock;

        protected override void OnInitialize()
        {
            UIEventListener.Get(CloseWindowButton).onClick += CloseWindow;
            UIEventListener.Get(BackButton).onClick += BackButtonClicked;
            if (!GameManager.LevelManager.Player.PlayerMovementController.Locked)
            {
                GameManager.LevelManager.Player.PlayerMovementController.Locked = true;
                _playerLock = true;
            }
            _selectedCategory = 0;
            InitializeResources();
            SpawnButtons();
            ShowCategories();
        }

        private void InitializeResources()
        {
            _categoryList = new List<string>
            {
                "help_cat-resource_mining",
                "help_cat-hunt",
                "help_cat-resource_conversion",
                "help_cat-building",
                "help_cat-interaction_with_objects",
                "help_cat-car",
                "help_cat-weapon"
            };

            _categoryItems = new List<List<string>>();

            AddItem("help_resource_mining-stone", 0);
            AddItem("help_resource_mining-wood", 0);
            AddItem("help_resource_mining-meat", 0);
            AddItem("help_resource_mining-cloth", 0);
            AddItem("help_resource_mining-ore", 0);
            AddItem("help_resource_mining-water", 0);

            AddItem("help_hunt-common", 1);
            AddItem("help_hunt-paw_button", 1);

            AddItem("help_resource_conversion-campfire", 2);
            AddItem("help_resource_conversion-furnace", 2);
            AddItem("help_resource_conversion-well", 2);

            AddItem("help_building-foundation", 3);
            AddItem("help_building-walls", 3);
            AddItem("help_building-floor", 3);
            AddItem("help_building-destroy_elements", 3);

            AddItem("help_interaction-common", 4);
            AddItem("help_interaction-interior", 4);

            AddItem("help_car-common", 5);
            AddItem("help_car-gasoline", 5);
            AddItem("help_car-parts", 5);
            
            AddItem("help_weapons-knife", 6);
            AddItem("help_weapons-ax", 6);
            AddItem("help_weapons-crowbar", 6);
            AddItem("help_weapons-bow", 6);
            AddItem("help_weapons-pistol", 6);
            AddItem("help_weapons-rifle", 6);
        }

        private void AddItem(string itemName, int listInd)
        {
            // A new list is appended only when listInd equals the current count. Calls must
            // therefore come in category order without gaps: 0, 0, 1, 2 works, but jumping from 0
            // to 2 adds one list and then indexes past the end.
            if (_categoryItems.Count < listInd + 1)
            {
                _categoryItems.Add(new List<string>());
            }
            _categoryItems[listInd].Add(itemName);
        }

        private void SpawnButtons()
        {
            foreach (string category in _categoryList)
            {
                GameObject cat = NGUITools.AddChild(CategoryButtonsGrid.gameObject, ButtonPrefab);
                ButtonController controller = cat.GetComponent<ButtonController>();
                controller.ButtonMessage = category;
                controller.Label.text = Localization.Get(category);
                UIEventListener.Get(cat).onClick += OnCategoryClicked;
            }

            // The pool size is the longest category. With the lists above, mining and weapons both
            // have 6 items, so 6 item buttons are created for the 7 category buttons.
            int maxItemsCount = 0;
            _itemsButtons = new List<ButtonController>();
            foreach (List<string> categoryItem in _categoryItems)
            {
                if (categoryItem.Count > maxItemsCount)
                {
                    maxItemsCount = categoryItem.Count;
                }
            }
            for (int i = 0; i < maxItemsCount; i++)
            {
                GameObject item = NGUITools.AddChild(CategoryItemsGrid.gameObject, ButtonPrefab);
                ButtonController controller = item.GetComponent<ButtonController>();
                // The message stays empty until ShowCategoryItems assigns an item key.
                controller.ButtonMessage = string.Empty;
                _itemsButtons.Add(controller);
                UIEventListener.Get(item).onClick += OnItemClicked;
            }
        }

        private void OnCategoryClicked(GameObject go)
        {
            string itemMessage = go.GetComponent<ButtonController>().ButtonMessage;
            CategoryButtonsGrid.gameObject.SetActive(false);
            _screenState = HelpScreenState.Items;
            // The category is found by matching the button's message against _categoryList.
            int index = _categoryList.IndexOf(itemMessage);
            _selectedCategory = index;
            ShowCategoryItems(_selectedCategory);
            BackButton.gameObject.SetActive(true);
        }

        private void ShowCategories()
        {
            _screenState = HelpScreenState.Categories;
            CategoryItemsGrid.gameObject.SetActive(false);
            CategoryButtonsGrid.gameObject.SetActive(true);
            CategoryButtonsGrid.Reposition();
            BackButton.SetActive(false);
        }

        private void ShowCategoryItems(int catIndex)
        {
            CategoryItemsGrid.gameObject.SetActive(true);
            List<string> items = _categoryItems[catIndex];

            // For example, the hunt category has 2 items, so pool buttons 0 and 1 are relabeled
            // and buttons 2 to 5 are hidden.
            for (int i = 0; i < _itemsButtons.Count; i++)
            {
                if (i < items.Count)
                {
                    _itemsButtons[i].gameObject.SetActive(true);
                    _itemsButtons[i].ButtonMessage = items[i];
                    _itemsButtons[i].Label.text = Localization.Get(items[i]);
                }
                else
                {
                    _itemsButtons[i].gameObject.SetActive(false);
                }
            }
            CategoryItemsGrid.Reposition();
        }

        private void OnItemClicked(GameObject go)
        {
            string itemName = go.GetComponent<ButtonController>().ButtonMessage;
            // The item key names the help resource that is instantiated under ContentPlacer. The
            // reference is kept so Back can destroy it.
            _spawnedHelpScreen = GameResourcesManager.AddChildFromReference(ContentPlacer, itemName);
            CategoryItemsGrid.gameObject.SetActive(false);
            _screenState = HelpScreenState.SelectedItem;
        }

        private void BackButtonClicked(GameObject go)
        {
            // A help screen goes back to its category's item list. The item list goes back to the
            // categories. At the category level Back does nothing, and the button is hidden there.
            if (_screenState == HelpScreenState.SelectedItem)
            {
                if (_spawnedHelpScreen != null)
                {
                    Destroy(_spawnedHelpScreen);
                }

                _screenState = HelpScreenState.Items;
                ShowCategoryItems(_selectedCategory);
            }
            else if (_screenState == HelpScreenState.Items)
            {
                BackButton.gameObject.SetActive(false);
                ShowCategories();
            }
        }
        
        private void CloseWindow(GameObject go)
        {
            // The movement lock is released before switching screens, and only if this dialog set
            // it.
            if (_playerLock)
            {
                GameManager.LevelManager.Player.PlayerMovementController.Locked = false;
            }
            CurrentScreen.SwitchToPreviousScreenMode();
            Close();
        }
    }

}
