/*
 * Dialog for choosing which line switch feeds an electric consumer. SetDataContext must be called
 * first: it stores the consumer and the electricity manager, shows the consumption, fills the
 * popup with the manager's switch line ids and preselects the consumer's current switch if it is
 * listed. Choosing a different entry looks up the switch by id and passes it to the consumer's
 * OnChangeSwitch.
 */
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models.Interactive.Electricity;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.Electricity
{
    public class ElectricConsumerDialogView : UiBaseDialogView
    {
        public GameObject CloseButton;
        public UIPopupList PopupList;
        public UILabel Title;
        public UILabel SelectedItemLabel;
        public UILabel ConsumptionAmount;

        private ElectricityManager _manager;
        private ElectricConsumer _consumer;

        public Color StartColor;
        public Color StopColor;

        private ElectricConsumer _electricConsumer;
        /// <summary>
        /// RefreshList sets this so that the next popup change notification is swallowed instead of
        /// being treated as a user choice.
        /// </summary>
        private bool _refreshListFlag;


        protected override void OnInitialize()
        {
            UIEventListener.Get(CloseButton).onClick += OnCloseButtonClicked;
            EventDelegate.Set(PopupList.onChange, OnSelectionChanged);
        }

        private void OnSelectionChanged()
        {
            // The first change after a refresh is consumed here and the flag is cleared, so
            // filling the list and preselecting the current switch do not reassign the consumer.
            if (_refreshListFlag)
            {
                _refreshListFlag = false;
                return;
            }
            // Picking the entry the label already shows does nothing.
            if (SelectedItemLabel.text != PopupList.value)
            {
                var electricSwitchInteractive = _manager.GetSwitchById(PopupList.value);
                // If the manager cannot resolve the id, both the label and the consumer stay
                // unchanged.
                if(electricSwitchInteractive != null)
                {
                    SelectedItemLabel.text = PopupList.value;
                    _consumer.OnChangeSwitch(electricSwitchInteractive);
                }
            }
        }

        private void OnCloseButtonClicked(GameObject go)
        {
            Close();
        }

        public void SetDataContext(ElectricConsumer dataContext, ElectricityManager manager)
        {
            _consumer = dataContext;
            _manager = manager;
            Title.text = "Electric consumer";
            ConsumptionAmount.text = _consumer.Consumption.ToString();
            RefreshList();
            if (_consumer.ParentSwitch != null && PopupList.items.Contains(_consumer.ParentSwitch.LineId))
            {
                // The localizer is disabled so it cannot replace the line id written into the
                // label.
                SelectedItemLabel.GetComponent<UILocalize>().enabled = false;
                SelectedItemLabel.text = _consumer.ParentSwitch.LineId;
                PopupList.value = _consumer.ParentSwitch.LineId;
            }
        }

        private void RefreshList()
        {
            _refreshListFlag = true;
            PopupList.items.Clear();
            var list = _manager.Switches;
            foreach (var lineSwitch in list)
            {
                PopupList.items.Add(lineSwitch.LineId);
            }
        }

        private void OnDestroy()
        {
             
        }
    }
}
