/*
 * Shows the condition and name of one car part, with a button whose caption depends on the part
 * type. RefreshCarData binds the widget to a car controller and a part, then draws the labels. The
 * click handler and Refresh both read that binding, so RefreshCarData must be called before the
 * button can be clicked. A click asks the car to repair the part and redraws the labels.
 */
using Assets.Scripts.Controllers.World.Technics;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameWidgets
{
    public class UiCarPartWidget : MonoBehaviour
    {
        public GameObject RepairButton;
        public UILabel CarPartConditionLabel;
        public UILabel CarPartNameLabel;
        public UILabel RepairLabel;

        private OihCarController _carController;
        private CarPartType _partType;

        private void Awake()
        {
            // Paired with the removal in OnDestroy, so the handler is attached once for the
            // widget's lifetime.
            UIEventListener.Get(RepairButton).onClick += OnRepairClicked;
        }

        public void RefreshCarData(OihCarController carController, CarPartType partType)
        {
            _carController = carController;
            _partType = partType;

            Refresh();
        }

        private void OnRepairClicked(GameObject go)
        {
            _carController.RepairCarPart(_partType);
            Refresh();
        }

        private void Refresh()
        {
            // The condition is printed with no decimals after the localised condition word, e.g.
            // 73.6 becomes "74%".
            CarPartConditionLabel.text = Localization.Get("ui-condition") + " " +
                                         _carController.CarPartsConditions[_partType].ToString("F0") + "%";

            CarPartNameLabel.text = Localization.Get(_carController.CarPartsNames[_partType]);

            // Body gets the repair caption, Gasoline the refill caption, and every other part type
            // the replace caption.
            if (_partType == CarPartType.Body)
            {
                RepairLabel.text = Localization.Get("ui-repair");
            }
            else if (_partType == CarPartType.Gasoline)
            {
                RepairLabel.text = Localization.Get("ui-refill");
            }
            else
            {
                RepairLabel.text = Localization.Get("ui-replace");
            }
        }

        private void OnDestroy()
        {
            UIEventListener.Get(RepairButton).onClick -= OnRepairClicked;
        }
    }
}
