/*
 * Dialog for a gas generator. It shows the generator's power and fuel consumption and lets the
 * user pick which control unit feeds it. SetDataContext fills the popup with the manager's unit
 * ids and fills the labels once, so these values are not refreshed later. It preselects the
 * current parent unit when that unit is listed. A user selection resolves the id through the
 * manager and passes the unit to the generator's OnEcuChanged.
 */
namespace Assets.Scripts.UI.GameUi.Electricity
{
    using Controllers.World.Technics;
    using Models.Interactive.Electricity;
    using Models.Interactive.Electricity.ControlUnit;
    using UnityEngine;
    using UiBaseControllers;

    public class GeneratorDialogView : UiBaseDialogView
    {
        public GameObject CloseButton;
        public UIPopupList PopupList;
        public UILabel Title;
        public UILabel SelectedItemLabel;
        public UILabel PowerAmount;
        public UILabel FuelConsumptionAmount;
        private ElectricityManager _manager;
        private GasGeneratorInteractive _generator;

        /// <summary>
        /// RefreshList sets this flag so that the first change event after a rebuild is ignored
        /// rather than treated as a selection.
        /// </summary>
        private bool _refreshListFlag;

        protected override void OnInitialize()
        {
            UIEventListener.Get(CloseButton).onClick += OnCloseButtonClicked;
            EventDelegate.Set(PopupList.onChange, OnSelectionChanged);
        }

        private void OnSelectionChanged()
        {
            if (_refreshListFlag)
            {
                _refreshListFlag = false;
                return;
            }

            // An unchanged selection, or an id the manager cannot resolve, leaves both the label
            // and the generator as they are.
            if (SelectedItemLabel.text != PopupList.value)
            {
                ElectricalControlUnitInteractive ecu = _manager.GetEcuById(PopupList.value);
                if (ecu != null)
                {
                    SelectedItemLabel.text = PopupList.value;
                    _generator.OnEcuChanged(ecu);
                }
            }
        }

        private void RefreshList()
        {
            _refreshListFlag = true;
            // The list is cleared and refilled in ControlUnits order, one id per unit.
            PopupList.items.Clear();
            var ecus = _manager.ControlUnits;
            for (int i = 0; i < ecus.Count; i++)
            {
                PopupList.items.Add(ecus[i].Id);
            }
        }

        public override void OnClose()
        {
            UIEventListener.Get(CloseButton).onClick -= OnCloseButtonClicked;
        }

        private void OnCloseButtonClicked(GameObject go)
        {
            Close();
        }

        public void SetDataContext(GasGeneratorInteractive dataContext, ElectricityManager manager)
        {
            _generator = dataContext;
            _manager = manager;

            RefreshList();

            PowerAmount.text = _generator.Power.ToString();
            FuelConsumptionAmount.text = _generator.FuelConsumption.ToString();

            if (_generator.ParentEcu != null && PopupList.items.Contains(_generator.ParentEcu.Id))
            {
                // UILocalize is disabled so the label keeps the unit id instead of localized text.
                SelectedItemLabel.GetComponent<UILocalize>().enabled = false;
                SelectedItemLabel.text = _generator.ParentEcu.Id;
                PopupList.value = _generator.ParentEcu.Id;
            }

            // The title number is the generator's position in the manager's Generators collection.
            Title.text = "Generator " + _manager.Generators.IndexOf(_generator);
        }
    }
}
