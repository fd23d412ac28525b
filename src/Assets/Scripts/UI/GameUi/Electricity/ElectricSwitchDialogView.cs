/*
 * Dialog for choosing which control unit a line switch is attached to. SetDataContext stores the
 * switch and the manager, titles the dialog with the switch's line id, shows the line's
 * consumption, lists the manager's control unit ids and preselects the current parent unit if it
 * is listed. A user choice looks up the unit by id and passes it to the switch's OnEcuChanged.
 */
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models.Interactive.Electricity;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Electricity
{
    public class ElectricSwitchDialogView : UiBaseDialogView
    {
        public GameObject CloseButton;
        public UIPopupList PopupList;
        public UILabel Title;
        public UILabel SelectedItemLabel;
        public UILabel LineConsumptionLabel;

        private ElectricityManager _manager;
        private ElectricSwitchInteractive _switch;
        /// <summary>
        /// Makes the first popup change after RefreshList be swallowed, so filling the list and
        /// preselecting a unit do not count as a user choice.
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
            // There is no comparison with the current label here, so picking the unit already
            // shown calls OnEcuChanged again. An unresolved id changes nothing.
            var ecu = _manager.GetEcuById(PopupList.value);
            if (ecu != null)
            {
                SelectedItemLabel.text = PopupList.value;
                _switch.OnEcuChanged(ecu);
            }
        }

        private void RefreshList()
        {
            _refreshListFlag = true;
            PopupList.items.Clear();
            var list = _manager.ControlUnits;
            foreach (var ecu in list)
            {
                PopupList.items.Add(ecu.Id);
            }
        }

        public override void OnClose()
        {
            // Removes the click handler that OnInitialize added.
            UIEventListener.Get(CloseButton).onClick -= OnCloseButtonClicked;
        }

        private void OnCloseButtonClicked(GameObject go)
        {
            Close();
        }

        public void SetDataContext(ElectricSwitchInteractive dataContext, ElectricityManager manager)
        {
            _switch = dataContext;
            _manager = manager;
            Title.text = _switch.LineId;
            LineConsumptionLabel.text = _switch.Consumption.ToString();
            RefreshList();
            if (_switch.ParentEcu != null && PopupList.items.Contains(_switch.ParentEcu.Id))
            {
                // The localizer is disabled so it cannot replace the unit id written into the
                // label.
                SelectedItemLabel.GetComponent<UILocalize>().enabled = false;
                SelectedItemLabel.text = _switch.ParentEcu.Id;
                PopupList.value = _switch.ParentEcu.Id;
            }
        }
    }
}
