/*
 * Detail pane for the item selected in the craft panel, driven by three states: no item selected,
 * ready to craft and craft in progress. The panel pushes the selected item in through SetItem, and
 * the plus and minus buttons change the amount, which UpdateView passes on so the recipe view can
 * scale ingredient counts. Depending on the state, the start button either asks the player's craft
 * controller to start a craft or cancels the running one. Update polls that controller every
 * frame, so the state follows crafts that start or end elsewhere.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.GameUi.HUD;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Craft
{
    public class CraftDescriptionView : UiBaseWidget
    {
        public CraftDescriptionProgressView ProgressView;
        public GameObject StartCraftButton;
        public GameObject PlusButton;
        public GameObject MinusButton;
        public SkipButtonController SkipButton;
        public UILabel ItemAmountLabel;
        public UISprite ItemIcon;
        public UILabel StartCraftLabel;
        public CraftRecipeView RecipeView;

        private ItemBase _item;
        private int _itemAmount;
        /// <summary>
        /// Current mode. Only the three Set...ViewState methods and SetItem assign it.
        /// </summary>
        private CraftDescriptionViewState _viewState;

        protected override void OnInitialize()
        {
            UIEventListener.Get(PlusButton).onClick += OnPlusClicked;
            UIEventListener.Get(MinusButton).onClick += OnMinusClicked;
            UIEventListener.Get(SkipButton.gameObject).onClick += OnSkipCraftClicked;
            UIEventListener.Get(StartCraftButton).onClick += OnStartCraftClicked;
            
            // The child widgets get the game manager before the first state change, because
            // SetNoItemSelectedViewState disables them.
            ProgressView.Initialize(GameManager);
            RecipeView.Initialize(GameManager);
            SetNoItemSelectedViewState();
        }

        public void SetItem(ItemBase item)
        {
            // While a craft runs, a new selection is ignored, so the pane keeps showing the item
            // being crafted.
            if (_viewState == CraftDescriptionViewState.CraftInProgress)
            {
                return;
            }
            _item = item;
            // Every accepted selection resets the amount to one.
            _itemAmount = 1;
            // The first selection leaves the empty state, which turns on the icon, the recipe and
            // the plus and minus buttons.
            if (_viewState == CraftDescriptionViewState.NoItemSelected)
            {
                SetReadyForCraftViewState();
            }
            UpdateView();
            _viewState = CraftDescriptionViewState.ReadyToCraft;
        }

        public void UpdateView()
        {
            // Nothing is drawn until an item is chosen. This also stops UpdateRecipeView from
            // reading a null item when the panel's OnShow calls UpdateView.
            if (_item == null)
            {
                return;
            }
            ItemIcon.spriteName = _item.Icon;
            // The icon is fitted to a 150 by 150 box.
            GameHelper.SetSpriteSizeByHeight(ItemIcon, 150, 150);
            ItemAmountLabel.text = "x" + _itemAmount;
            StartCraftLabel.text = Localization.Get("ui-start_craft");
            UpdateRecipeView();
        }

        public void UpdateRecipeView()
        {
            // An item with no recipe, or an empty one, hides the ingredient list.
            if (_item.Recipe != null && _item.Recipe.Count > 0)
            {
                RecipeView.SetItemRecipe(_item.Recipe, _itemAmount);
                RecipeView.Enable();
            }
            else
            {
                RecipeView.Disable();
            }
        }

        private void OnPlusClicked(GameObject go)
        {
            _itemAmount++;
            // The amount wraps within 1 to 50: plus at 50 gives 1, and minus at 1 (below) gives
            // 50.
            if (_itemAmount > 50) _itemAmount = 1;
            UpdateView();
        }

        private void OnMinusClicked(GameObject go)
        {
            _itemAmount--;
            if (_itemAmount < 1) _itemAmount = 50;
            UpdateView();
        }

        private void OnSkipCraftClicked(GameObject go)
        {
            GameManager.LevelManager.Player.CraftController.SkipCraft();
        }

        private void OnStartCraftClicked(GameObject go)
        {
            if (_viewState == CraftDescriptionViewState.ReadyToCraft)
            {
                var player = GameManager.LevelManager.Player;
                // Crafting proceeds only on CanStart. Each of the three known failure results
                // shows a log message, and any other result that is not CanStart returns silently.
                var tryResult = GameManager.LevelManager.Player.CraftController.CanStartCraft(_item, _itemAmount);
                if (tryResult == TryToStartCraftState.HasCurrentCraft)
                {
                    player.PlayerUiController.ShowLogText(Localization.Get("ui-has_current_craft"));
                }
                else if (tryResult == TryToStartCraftState.NeedWorkbench)
                {
                    player.PlayerUiController.ShowLogText(Localization.Get("ui-need_workbench_to_craft"));
                }
                else if (tryResult == TryToStartCraftState.NotEnoughResources)
                {
                    player.PlayerUiController.ShowLogText(Localization.Get("ui-not_enough_resources_to_craft"));
                }
                if (tryResult != TryToStartCraftState.CanStart) return;
                player.CraftController.StartNewCraft(_item, _itemAmount);
                // Entering the in-progress state relabels this button as cancel.
                SetCraftInProgressViewState();
            }
            else if (_viewState == CraftDescriptionViewState.CraftInProgress)
            {
                // While a craft is in progress, the same button cancels it and returns the pane to
                // the ready state.
                GameManager.LevelManager.Player.CraftController.CancelCraft();
                SetReadyForCraftViewState();
            }
        }

        private void Update()
        {
            // Polling keeps the pane in step when a craft starts or ends without passing through
            // this pane, for example when it is skipped or finishes.
            if (gameObject.activeInHierarchy)
            {
                var craftController = GameManager.LevelManager.Player.CraftController;
                if (craftController.CurrentCraft != null)
                {
                    if (_viewState != CraftDescriptionViewState.CraftInProgress)
                    {
                        SetCraftInProgressViewState();
                    }
                    // The skip price is reread every frame while a craft exists.
                    SkipButton.SkipPriceLabel.text = "x" + craftController.CurrentCraft.GetSkipPrice();
                }
                else if (_viewState == CraftDescriptionViewState.CraftInProgress)
                {
                    SetReadyForCraftViewState();
                }
            }
        }


        private void SetNoItemSelectedViewState()
        {
            ItemIcon.enabled = false;
            ItemAmountLabel.text = string.Empty;
            RecipeView.Disable();
            ProgressView.Disable();
            PlusButton.SetActive(false);
            MinusButton.SetActive(false);
            SkipButton.gameObject.SetActive(false);
            // Clearing the item turns UpdateView into a no-op until SetItem is called again.
            _item = null;
            StartCraftLabel.text = Localization.Get("ui-start_craft");
            _viewState = CraftDescriptionViewState.NoItemSelected;
        }

        private void SetCraftInProgressViewState()
        {
            ItemIcon.enabled = true;
            RecipeView.Enable();
            ProgressView.Enable();
            PlusButton.SetActive(false);
            MinusButton.SetActive(false);
            SkipButton.gameObject.SetActive(true);
            StartCraftLabel.text = Localization.Get("ui-cancel_craft");
            _viewState = CraftDescriptionViewState.CraftInProgress;
        }

        private void SetReadyForCraftViewState()
        {
            ItemIcon.enabled = true;
            RecipeView.Enable();
            ProgressView.Disable();
            PlusButton.SetActive(true);
            MinusButton.SetActive(true);
            SkipButton.gameObject.SetActive(false);
            StartCraftLabel.text = Localization.Get("ui-start_craft");
            // UpdateView runs before the state is assigned, and it draws only if an item is set.
            UpdateView();
            _viewState = CraftDescriptionViewState.ReadyToCraft;
        }
    }
}
