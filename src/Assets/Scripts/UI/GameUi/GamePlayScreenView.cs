/*
 * Sets up every HUD widget and the quick slot, player and craft panels with the GameManager, then
 * decides from one screen mode string which of them are visible. SetScreenMode records the old
 * mode, derives a few flags from the new name, and enables or disables each widget from them. It
 * also locks movement outside walking and car modes, and opens the death dialog for HUD_Death.
 * Each frame OnUpdate runs the base update, then passes the frame time to the quick slot and
 * player panels.
 */
using Assets.Scripts.UI.GameUi.Craft;
using Assets.Scripts.UI.GameUi.GameInventory;
using Assets.Scripts.UI.GameUi.HUD;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi
{
    // The island's screen: the HUD widgets, the quick slots, the inventory and craft panels.
    // A screen mode ("HUD_Simple", "HUD_Weapon", "HUD_Inventory"...) says which of them are shown.
    public class GamePlayScreenView : UiBaseScreenView
    {
        public UiScreenCenterView ScreenCenter;
        public UiResourceIncomeWidget ResourceIncomeWidget;
        public UiBaseBuildingStateInfo BaseBuildingStateInfoView;
        public UiConstructionButtonsView ConstructionButtons;
        public UiScreenEffectsController UiScreenEffects;
        public UiActionButtonsView ActionButtons;
        public UiModeButtonsView ModeButtons;
        public UiCraftViewHud CraftViewHud;
        public UiCarControlWidget CarControlWidget;
        public UiWeaponViewHud WeaponViewHud;
        public UiPlayerLifeStatsView PlayerLifeStats;
        public UiMoneyAmountHudView MoneyAmountView;
        public UiGameTimeWidget GameTimeWidget;
        public UiJoystickController Joystick;
        public GameObject NoConstructionGo;
        public GameObject OptionsButton;

        public QuickSlotsPanel QuickSlotsPanel;
        public PlayerPanel PlayerPanel;
        public CraftPanel CraftPanel;

        /// <summary>
        /// Every widget is initialized before the first SetScreenMode, which enables or disables
        /// them. The screen starts in HUD_Simple, with the resource income widget and the
        /// no-construction marker hidden.
        /// </summary>
        protected override void OnInitialize()
        {
            ScreenCenter.Initialize(GameManager);
            ResourceIncomeWidget.Initialize(GameManager);
            BaseBuildingStateInfoView.Initialize(GameManager);
            ConstructionButtons.Initialize(GameManager);
            ActionButtons.Initialize(GameManager);
            ModeButtons.Initialize(GameManager);
            CraftViewHud.Initialize(GameManager);
            CarControlWidget.Initialize(GameManager);
            WeaponViewHud.Initialize(GameManager);
            PlayerLifeStats.Initialize(GameManager);
            MoneyAmountView.Initialize(GameManager);
            GameTimeWidget.Initialize(GameManager);
            Joystick.Init(GameManager);

            QuickSlotsPanel.Init(GameManager);
            PlayerPanel.Init(GameManager);
            CraftPanel.Init(GameManager);

            NoConstructionGo.SetActive(false);
            ResourceIncomeWidget.Disable();
            UIEventListener.Get(OptionsButton).onClick += OnOptionsClicked;

            SetScreenMode("HUD_Simple");
        }

        public override void SetScreenMode(string screenModeName)
        {
            // PreviousScreenMode is overwritten even when the name is unchanged, so a repeated
            // call makes it equal the current mode; SetScreenModeIfItsNotEqualsCurrent avoids
            // that.
            PreviousScreenMode = ScreenMode;
            ScreenMode = screenModeName;

            // Any name other than the three listed counts as a HUD mode, so an unknown name
            // behaves like HUD_Simple. Worked case: HUD_Inventory gives hud true, inventory true
            // and walking false. Life stats and money show; game time and the action, mode and
            // craft buttons hide; the quick slots stay.
            bool hud = screenModeName != "HUD_Empty" && screenModeName != "HUD_Sleep" && screenModeName != "HUD_Death";
            bool inventory = screenModeName == "HUD_Inventory";
            bool car = screenModeName == "HUD_Car";
            bool walking = hud && !inventory && !car;

            SetWidgetEnabled(PlayerLifeStats, hud);
            SetWidgetEnabled(MoneyAmountView, hud);
            SetWidgetEnabled(GameTimeWidget, hud && !inventory);
            // The screen center stays visible in HUD_Death, unlike every other HUD widget.
            SetWidgetEnabled(ScreenCenter, screenModeName != "HUD_Empty" && screenModeName != "HUD_Sleep");
            SetWidgetEnabled(ActionButtons, walking);
            SetWidgetEnabled(ModeButtons, walking);
            SetWidgetEnabled(CraftViewHud, walking);
            SetWidgetEnabled(WeaponViewHud, screenModeName == "HUD_Weapon");
            SetWidgetEnabled(ConstructionButtons, screenModeName == "HUD_Construction" || screenModeName == "HUD_Groundplaced");
            SetWidgetEnabled(CarControlWidget, car);
            OptionsButton.SetActive(walking || car);
            if (walking || inventory)
            {
                QuickSlotsPanel.Show();
            }
            else
            {
                QuickSlotsPanel.Hide();
            }

            // Movement is allowed only in walking modes and HUD_Car. In HUD_Car the quick slots
            // and the walking buttons are hidden, but the car controls and the options button
            // show.
            LockMovement = !walking && !car;

            if (screenModeName == "HUD_Death")
            {
                GameManager.DisplayManager.ShowDialogView("DeadDialog");
            }
        }

        public override void SetScreenModeIfItsNotEqualsCurrent(string screenModeName)
        {
            if (ScreenMode != screenModeName)
            {
                SetScreenMode(screenModeName);
            }
        }

        private static void SetWidgetEnabled(UiBaseWidget widget, bool isEnabled)
        {
            if (isEnabled)
            {
                widget.Enable();
            }
            else
            {
                widget.Disable();
            }
        }

        public override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            QuickSlotsPanel.OnUpdate(deltaTime);
            PlayerPanel.OnUpdate(deltaTime);
        }

        private void OnOptionsClicked(GameObject go)
        {
            GameManager.DisplayManager.ShowDialogView("IngameOptionsDialog");
        }
    }
}
