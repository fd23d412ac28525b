/*
 * Binds a fuel tank to one of the manager's control units and shows the tank's source and
 * destination inventories. SetDataContext fills the popup with unit ids and preselects the tank's
 * current parent unit if it is listed. It then binds both inventory panels and refreshes them.
 * When the user picks an id, the unit is looked up by that id and handed to the tank through
 * OnEcuChanged.
 */
namespace Assets.Scripts.UI.GameUi.Electricity
{
    using Controllers.World.Technics;
    using Models.Interactive.Electricity;
    using Models.Interactive.Electricity.ControlUnit;
    using GameInventory;
    using UiBaseControllers;
    using UnityEngine;

    public class FuelTankPanel : UiBasePanelView
    {
        public InventorySlotsPanel SourceInventoryPanel;
        public InventorySlotsPanel DestinationInventoryPanel;
        public UIPopupList PopupList;
        public UILabel SelectedItemLabel;

        private ElectricityManager _manager;
        private FuelTankInteractive _fuelTankInteractive;
        /// <summary>
        /// RefreshList sets this flag so that the next popup change event is swallowed once instead
        /// of being treated as the user's choice.
        /// </summary>
        private bool _refreshListFlag;

        protected override void OnInitialize()
        {
            EventDelegate.Set(PopupList.onChange, OnSelectionChanged);
            SourceInventoryPanel.Init(GameManager, null);
            DestinationInventoryPanel.Init(GameManager, null);
        }

        public void SetDataContext(FuelTankInteractive dataContext, ElectricityManager manager)
        {
            _fuelTankInteractive = dataContext;
            _manager = manager;

            RefreshList();

            if (_fuelTankInteractive.ParentEcu != null && PopupList.items.Contains(_fuelTankInteractive.ParentEcu.Id))
            {
                // Turning off UILocalize keeps the label showing the raw unit id instead of
                // localized text.
                SelectedItemLabel.GetComponent<UILocalize>().enabled = false;
                SelectedItemLabel.text = _fuelTankInteractive.ParentEcu.Id;
                PopupList.value = _fuelTankInteractive.ParentEcu.Id;
            }

            SetInventories();
            // Both inventories are flagged as changed before Refresh, so the panels redraw their
            // slots for the newly bound tank.
            _fuelTankInteractive.SourceInventory.ChangedAndNeedsRefresh = true;
            _fuelTankInteractive.DestinationInventory.ChangedAndNeedsRefresh = true;
            Refresh();
        }

        public void SetInventories()
        {
            SourceInventoryPanel.SetInventory(_fuelTankInteractive.SourceInventory);
            DestinationInventoryPanel.SetInventory(_fuelTankInteractive.DestinationInventory);
        }

        public void Refresh()
        {
            SourceInventoryPanel.Refresh();
            DestinationInventoryPanel.Refresh();
        }

        private void OnSelectionChanged()
        {
            if (_refreshListFlag)
            {
                _refreshListFlag = false;
                return;
            }

            // Comparing against the label skips re-applying the unit already shown. An id the
            // manager does not resolve leaves the label and the tank untouched.
            if (SelectedItemLabel.text != PopupList.value)
            {
                ElectricalControlUnitInteractive ecu = _manager.GetEcuById(PopupList.value);
                if (ecu != null)
                {
                    SelectedItemLabel.text = PopupList.value;
                    _fuelTankInteractive.OnEcuChanged(ecu);
                }
            }
        }

        private void RefreshList()
        {
            _refreshListFlag = true;
            // The list is rebuilt from scratch in the manager's ControlUnits order, so earlier
            // entries never linger.
            PopupList.items.Clear();
            var ecus = _manager.ControlUnits;
            foreach (ElectricalControlUnitInteractive ecu in ecus)
            {
                PopupList.items.Add(ecu.Id);
            }
        }
    }
}
