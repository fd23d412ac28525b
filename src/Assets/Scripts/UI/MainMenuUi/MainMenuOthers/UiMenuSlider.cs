/*
 * Slider that shows its scroll bar position as a whole-number level out of MaxLevel and forwards
 * the raw value to an optional listener.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuUi.MainMenuOthers
{
    public class UiMenuSlider : MonoBehaviour
    {
        public UILabel Title;
        public UILabel LeftButtonTitle;
        public UILabel RightButtonTitle;
        public UIScrollBar ScrollBar;
        public UILabel AmountLabel;
        public int MaxLevel = 100;

        public System.Action<float> OnSliderValueChange;

        private void Start()
        {
            EventDelegate.Add(ScrollBar.onChange, OnSliderChange);
            // The cast truncates: value 0.456 with MaxLevel 100 gives 45, shown as "45 / 100".
            AmountLabel.text = ((int)(ScrollBar.value * MaxLevel)).ToString() + " / " + MaxLevel.ToString();
        }

        private void OnSliderChange()
        {
            AmountLabel.text = ((int)(ScrollBar.value * MaxLevel)).ToString() + " / " + MaxLevel.ToString();
            if (OnSliderValueChange != null)
            {
                OnSliderValueChange(ScrollBar.value);
            }
        }

        private void OnDestroy()
        {
            // Unregisters the handler so the scroll bar no longer calls into this destroyed
            // component.
            EventDelegate.Remove(ScrollBar.onChange, OnSliderChange);
        }
    }
}
