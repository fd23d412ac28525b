/*
 * Shows the player's bag and equipment. When opened with parameters, it also shows one side panel
 * for the object in use, such as a box, converter, garden bed or fuel tank. ShowWithParams closes
 * any previous side panel before opening a new one, so _sidePanel holds at most one. OnUpdate
 * forwards each frame to the bag and to that side panel. Showing the panel locks player movement
 * and sets the inventory screen mode, and the close button undoes both.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Models.Interactive.Electricity;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.GameUi.Electricity;
using Assets.Scripts.UI.GameUi.Farming;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    // The player's bag and equipment; the show params may open the panel of a used object beside them.
    public class PlayerPanel : UiBasePanelView
    {
        public InventorySlotsPanel BagInventorySlotsPanel;
        public EquipmentPanel EquipmentPanel;
        public SelectedItemInfoWidget SelectedItemInfoWidget;
        public GameObject CloseButton;

        private UiBasePanelView _sidePanel;

        protected override void OnInitialize()
        {
            BagInventorySlotsPanel.Init(GameManager);
            BagInventorySlotsPanel.SetInventory(Player.InventoryController.PlayerInventory.BagInventory);
            EquipmentPanel.Init(GameManager);
            SelectedItemInfoWidget.Initialize(GameManager);
            SelectedItemInfoWidget.SetItem(null);
            UIEventListener.Get(CloseButton).onClick += OnCloseClicked;
            // Starts hidden after its widgets are wired.
            Hide();
        }

        // Returns the panel opened beside the inventory (null if none).
        public UiBasePanelView ShowWithParams(Dictionary<string, object> showParams)
        {
            // Closing first keeps one side panel at a time and leaves _sidePanel null when no
            // known key is given.
            CloseSidePanel();
            Show();
            if (showParams == null)
            {
                return null;
            }

            // Keys are checked in this order and the first one present wins; any later keys are
            // ignored.
            if (showParams.ContainsKey("inventory_box_panel"))
            {
                // The cast throws an exception if the shown prefab is not of the expected panel
                // type.
                var boxPanel = (InventorySlotsPanel)OpenSidePanel("InventoryBoxPanel", showParams);
                boxPanel.SetInventory(showParams["inventory_box_panel"] as Inventory);
            }
            else if (showParams.ContainsKey("item_convert_panel"))
            {
                // For converters and fuel tanks, the key's value is the prefab name and the object
                // itself comes from another key. For boxes and garden beds, the value is the data
                // and the prefab name is fixed.
                var convertPanel = (ItemConvertPanel)OpenSidePanel(showParams["item_convert_panel"] as string, showParams);
                convertPanel.SetConverterObject(showParams["startable_object"] as IStartable);
            }
            else if (showParams.ContainsKey("garden_bed_panel"))
            {
                var gardenBedPanel = (GardenBedPanel)OpenSidePanel("GardenBedPanel", showParams);
                gardenBedPanel.SetGardenBed(showParams["garden_bed_panel"] as GardenBedController);
            }
            else if (showParams.ContainsKey("fuel_tank_panel"))
            {
                var fuelTankPanel = (FuelTankPanel)OpenSidePanel(showParams["fuel_tank_panel"] as string, showParams);
                var fuelTank = showParams["model"] as FuelTankInteractive;
                fuelTankPanel.SetDataContext(fuelTank, fuelTank.ElectricityManager);
            }
            return _sidePanel;
        }

        private UiBasePanelView OpenSidePanel(string prefabName, Dictionary<string, object> showParams)
        {
            _sidePanel = GameManager.DisplayManager.ShowPanelView(prefabName, showParams);
            return _sidePanel;
        }

        private void CloseSidePanel()
        {
            if (_sidePanel != null)
            {
                _sidePanel.Close();
                _sidePanel = null;
            }
        }

        public override void OnUpdate(float deltaTime)
        {
            BagInventorySlotsPanel.OnUpdate(deltaTime);
            if (_sidePanel != null)
            {
                _sidePanel.OnUpdate(deltaTime);
            }
        }

        protected override void OnShow()
        {
            CurrentScreen.SetScreenModeIfItsNotEqualsCurrent("HUD_Inventory");
            Player.PlayerMovementController.Locked = true;
            BagInventorySlotsPanel.Refresh();
            EquipmentPanel.UpdateEquipmentView();
        }

        protected override void OnHide()
        {
            // Hiding by any path closes the side panel and clears the selected item info.
            CloseSidePanel();
            SelectedItemInfoWidget.SetItem(null);
        }

        private void OnCloseClicked(GameObject go)
        {
            Hide();
            CurrentScreen.SwitchToPreviousScreenMode();
            // Movement is unlocked on this button, not in OnHide.
            Player.PlayerMovementController.Locked = false;
        }
    }
}
