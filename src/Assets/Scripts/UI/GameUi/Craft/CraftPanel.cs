/*
 * Crafting screen that lists craftable items as slots in a scrolling grid, filtered by category
 * tab. OnInitialize gathers the default blueprints and the player's learned blueprints, creates a
 * slot for each collected item, selects the first tab and hides the panel. _items holds every
 * known item, and _itemsGo maps each item to its slot controller. LearnedItemsOnly keeps learned
 * items apart so that GetLearnedItems can save them and AddLearnedItems can restore them. Slot
 * clicks come back through OnCraftSlotClicked, which highlights that slot and hands the item to
 * the description view.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Craft
{
    public class CraftPanel : UiBasePanelView
    {
        public CraftDescriptionView CraftDescriptionView;
        public UIScrollView ScrollView;
        public UIGrid Grid;
        public GameObject CraftCategoryButtonsRoot;
        public GameObject OpenInventoryButton;
        public GameObject CloseButton;

        public Color CategoryActiveColor;
        public Color CategoryInactiveColor;

        public float CraftTimeCoeff { get; private set; }

        public float CraftPriceCoeff { get; private set; }

        private PlayerViewController _playerVC;
        private CraftCategory _currentCategory;
        /// <summary>
        /// Category tabs in GetComponentsInChildren order. Index 0 is the tab selected by default,
        /// so SelectCategory calls on it need at least one tab.
        /// </summary>
        private readonly List<CraftCategoryController> _buttonsList = new List<CraftCategoryController>();
        private readonly List<ItemBase> _items = new List<ItemBase>();
        /// <summary>
        /// Keyed by item reference, so two distinct instances with the same name would get separate
        /// slots.
        /// </summary>
        private readonly Dictionary<ItemBase, CraftSlotController> _itemsGo = new Dictionary<ItemBase, CraftSlotController>();
        public List<ItemBase> LearnedItemsOnly = new List<ItemBase>(); 

        protected override void OnInitialize()
        {
            // Tabs must be collected before any SelectCategory call, since that call indexes
            // _buttonsList[0].
            InitButtons();
            _playerVC = GameManager.LevelManager.Player;
            

            LoadDefaultBlueprints();
            LoadLearnedBlueprints();

            foreach (var item in _items)
            {
                var craftSlotObj = GameResourcesManager.AddChildFromReference(Grid.gameObject, "CraftSlot");
                _itemsGo[item] = craftSlotObj.GetComponent<CraftSlotController>();
                _itemsGo[item].Init(item, GameManager);
                // Giving each slot the scroll view lets a drag that starts on a slot scroll the
                // list.
                craftSlotObj.GetComponent<UIDragScrollView>().scrollView = ScrollView;
            }

            // Selecting the first category hides slots of other categories before the panel is
            // first shown.
            SelectCategory(_buttonsList[0].gameObject);
            CraftDescriptionView.Initialize(GameManager);

            UIEventListener.Get(OpenInventoryButton).onClick += OpenInventoryButtonClicked;
            UIEventListener.Get(CloseButton).onClick += CloseButtonClicked;
            // The panel starts hidden, and OnShow runs each time it is opened.
            Hide();
        }


        protected override void OnShow()
        {
            // Opening switches the screen to inventory mode and locks player movement.
            // CloseButtonClicked undoes both.
            Player.PlayerUiController.GameScreenView.SetScreenModeIfItsNotEqualsCurrent("HUD_Inventory");
            Player.PlayerMovementController.Locked = true;
            CraftDescriptionView.UpdateView();
            if (_buttonsList != null && _buttonsList.Count > 0)
            {
                // Every opening returns to the first category.
                SelectCategory(_buttonsList[0].gameObject);
            }
        }

        /// <summary>
        /// Used as the tab click handler and also called directly. go is matched by reference; if
        /// it matches no tab, every tab is deselected and the previous category stays current.
        /// </summary>
        private void SelectCategory(GameObject go)
        {
            foreach (var element in _buttonsList)
            {
                if (element.gameObject == go)
                {
                    element.Select(true);
                    _currentCategory = element.Category;
                }
                else
                {
                    element.Select(false);
                }
            }

            foreach (var item in _itemsGo)
            {
                // Slots outside the current category are deactivated rather than destroyed, so
                // switching back reuses them.
                item.Value.gameObject.SetActive(item.Key.CraftCategory == _currentCategory);
            }

            Grid.Reposition();
            ScrollView.ResetPosition();
        }

        private void LoadDefaultBlueprints()
        {
            foreach (var blueprint in GameManager.DataManager.CommonParameters.DefaultBlueprints)
            {
                _items.Add(FactoryManager.ItemBasePool.GetItem(blueprint));
            }
        }

        private void LoadLearnedBlueprints()
        {
            var learnedBlueprints = GameManager.LevelManager.Player.PlayerStatsController.BlueprintsData.LearnedBlueprints;
            foreach (var blueprint in learnedBlueprints)
            {
                _items.Add(FactoryManager.ItemBasePool.GetItem(blueprint));
            }
        }

        private void OpenInventoryButtonClicked(GameObject go)
        {
            // Closing first restores the previous screen mode and unlocks movement, then the
            // player panel opens.
            CloseButtonClicked(null);
            _playerVC.PlayerUiController.GameScreenView.PlayerPanel.Show();
        }

        private void CloseButtonClicked(GameObject go)
        {
            _playerVC.PlayerUiController.GameScreenView.SwitchToPreviousScreenMode();
            _playerVC.PlayerMovementController.Locked = false;
            Hide();
        }

        /// <summary>
        /// Returns false when any learned item's Names contains this item's first name. Otherwise
        /// the item is recorded as learned, passed to AddItem, and true is returned whatever
        /// AddItem returns.
        /// </summary>
        public bool AddLearnedItem(ItemBase item)
        {
            foreach (var learnedItem in LearnedItemsOnly)
            {
                if (learnedItem.Names.Contains(item.Names[0]))
                {
                    return false;
                }
            }

            LearnedItemsOnly.Add(item);
            AddItem(item);
            return true;
        }

        public bool AddItem(ItemBase item)
        {
            // The same name check runs against all known items; a match returns false and creates
            // no slot.
            foreach (var checkItem in _items)
            {
                if (checkItem.Names.Contains(item.Names[0]))
                {
                    return false;
                }
            }

            _items.Add(item);

            var craftSlotObj = GameResourcesManager.AddChildFromReference(Grid.gameObject, "CraftSlot");
            _itemsGo[item] = craftSlotObj.GetComponent<CraftSlotController>();
            _itemsGo[item].Init(item, GameManager);
            craftSlotObj.GetComponent<UIDragScrollView>().scrollView = ScrollView;

            Grid.Reposition();
            ScrollView.ResetPosition();
            // Reselecting the first tab applies the category filter to the new slot.
            SelectCategory(_buttonsList[0].gameObject);
            return true;
        }

        public void AddLearnedItems(ListItemBaseSaveModel inputList)
        {
            // Replaces the learned list outright. Names the item pool returns null for are
            // skipped, and default items stay in _items.
            LearnedItemsOnly = new List<ItemBase>();
            foreach (var element in inputList.Items)
            {
                var item = FactoryManager.ItemBasePool.GetItem(element.ItemName);
                if (item != null)
                {
                    if (!_items.Contains(item))
                    {
                        _items.Add(item);
                    }
                    LearnedItemsOnly.Add(item);
                }
            }

            // Only learned items without a slot get one, so restoring a save does not duplicate
            // existing slots.
            foreach (var item in LearnedItemsOnly)
            {
                if (_itemsGo.ContainsKey(item))
                {
                    continue;
                }
                var craftSlotObj = GameResourcesManager.AddChildFromReference(Grid.gameObject, "CraftSlot");
                _itemsGo[item] = craftSlotObj.GetComponent<CraftSlotController>();
                _itemsGo[item].Init(item, GameManager);
                craftSlotObj.GetComponent<UIDragScrollView>().scrollView = ScrollView;
            }
            SelectCategory(_buttonsList[0].gameObject);

            Grid.Reposition();
            ScrollView.ResetPosition();
        }

        /// <summary>
        /// Only the clicked item's slot is highlighted. SetItem ignores the item while a craft
        /// runs, so the highlight can then differ from what the pane shows.
        /// </summary>
        public void OnCraftSlotClicked(ItemBase item)
        {
            foreach (var element in _itemsGo)
            {
                if (element.Key == item)
                {
                    element.Value.Selected(true);
                    CraftDescriptionView.SetItem(item);
                }
                else
                {
                    element.Value.Selected(false);
                }
            }
        }

        public void InitButtons()
        {
            // Tab order follows the hierarchy under the root.
            var buttons = CraftCategoryButtonsRoot.GetComponentsInChildren<CraftCategoryController>();
            foreach (var craftCategoryController in buttons)
            {
                craftCategoryController.Initialize(this);
                _buttonsList.Add(craftCategoryController);
                UIEventListener.Get(craftCategoryController.gameObject).onClick += SelectCategory;
            }
        }

        public ListItemBaseSaveModel GetLearnedItems()
        {
            var result = new List<string>();
            foreach (var item in LearnedItemsOnly)
            {
                // Each learned item is saved under its first name.
                result.Add(item.Names[0]);
            }
            return new ListItemBaseSaveModel(result);
        }

        public void UpdatePanel()
        {
            ScrollView.ResetPosition();
            Grid.Reposition();
        }
    }
}
