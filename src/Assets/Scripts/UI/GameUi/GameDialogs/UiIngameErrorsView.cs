/*
 * Pages through the game errors recorded in DataManager.GameErrors, one at a time. It shows the
 * total, the one-based position, the condition and the stack trace. Next and previous wrap around
 * the list. With no errors the buttons do nothing and the labels show the no-errors text. Closing
 * returns to the previous screen mode.
 */
namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    using UiBaseControllers;
    using UI.MainMenuUi.MainMenuOthers;
    using UnityEngine;

    public class UiIngameErrorsView : UiBaseDialogView
    {
        public GameObject CloseWindowButton;
        public GameObject NextErrorButton;
        public GameObject PrevErrorButton;
        public UILabel ErrorsCount;
        public UILabel CurrentError;
        public UILabel CurrentErrorType;
        public UILabel CurrentErrorDescription;

        /// <summary>
        /// Zero-based index into GameErrors of the error on display.
        /// </summary>
        private int _currentErrorId;
        
        protected override void OnInitialize()
        {
            UIEventListener.Get(NextErrorButton).onClick += OnNextErrorClicked;
            UIEventListener.Get(PrevErrorButton).onClick += OnPrevErrorClicked;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
            _currentErrorId = 0;
            RefreshErrorInfo();
        }

        private void OnNextErrorClicked(GameObject go)
        {
            if (GameManager.DataManager.GameErrors.Count > 0)
            {
                // Wraps forward: with 3 errors, index 2 becomes 3 and then resets to 0.
                _currentErrorId++;
                if (_currentErrorId >= GameManager.DataManager.GameErrors.Count)
                {
                    _currentErrorId = 0;
                }
                RefreshErrorInfo();
            }
        }
        
        private void OnPrevErrorClicked(GameObject go)
        {
            if (GameManager.DataManager.GameErrors.Count > 0)
            {
                // Wraps backward: with 3 errors, index 0 becomes -1 and then jumps to 2.
                _currentErrorId--;
                if (_currentErrorId < 0)
                {
                    _currentErrorId = GameManager.DataManager.GameErrors.Count - 1;
                }
                RefreshErrorInfo();
            }
        }

        private void RefreshErrorInfo()
        {
            if (GameManager.DataManager.GameErrors.Count > 0)
            {
                ErrorsCount.text = Localization.Get("ui-errors_count") + ": " + GameManager.DataManager.GameErrors.Count;
                // Shown one-based, so index 0 reads as error 1.
                CurrentError.text = Localization.Get("ui-current_error") + ": " + (_currentErrorId + 1);
                CurrentErrorType.text = GameManager.DataManager.GameErrors[_currentErrorId].Condition;
                CurrentErrorDescription.text = GameManager.DataManager.GameErrors[_currentErrorId].StackTrace;
            }
            else
            {
                ErrorsCount.text = Localization.Get("ui-no_errors");
                CurrentError.text = string.Empty;
                CurrentErrorType.text = string.Empty;
                CurrentErrorDescription.text = string.Empty;
            }
        }
        
        private void OnCloseClicked(GameObject go)
        {
            CurrentScreen.SwitchToPreviousScreenMode();
            Close();
        }
    }
}
