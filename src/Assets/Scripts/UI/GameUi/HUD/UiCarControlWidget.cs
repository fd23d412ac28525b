/*
 * Drives the car HUD. It binds the steering, accelerate and brake buttons to the input binder's
 * press handlers, and the leave-car and light buttons to click handlers. While the player has a
 * car, it refreshes the gas gauge every frame. It also tints the light button to show whether the
 * headlights are on. OnInitialize needs GameManager set by Initialize and starts the widget
 * hidden.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.UI.UiHelpScripts;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiCarControlWidget : UiBaseWidget
    {
        public GameObject LeftTurnButton;
        public GameObject RightTurnButton;
        public GameObject AccelButton;
        public GameObject BrakeButton;
        public GameObject LeaveCarButton;
        public GameObject CarLightsButton;
        public UiCarGasWidget CarGasLevelWidget;

        private PlayerViewController _playerViewController;

        protected override void OnInitialize()
        {
            _playerViewController = GameManager.LevelManager.Player;
            
            Disable();
            // Turn, accelerate and brake use onPress, so the binder receives both the press and
            // the release rather than a single click.
            UIEventListener.Get(LeftTurnButton).onPress +=
                _playerViewController.InputController.InputPlayerBinder.LeftRotateCarClicked;
            UIEventListener.Get(RightTurnButton).onPress +=
                _playerViewController.InputController.InputPlayerBinder.RightRotateCarClicked;
            UIEventListener.Get(AccelButton).onPress +=
                _playerViewController.InputController.InputPlayerBinder.MoveForwardCarClicked;
            UIEventListener.Get(BrakeButton).onPress +=
                _playerViewController.InputController.InputPlayerBinder.MoveBackCarClicked;
            UIEventListener.Get(LeaveCarButton).onClick +=
                _playerViewController.InputController.InputPlayerBinder.LeaveCarClicked;
            UIEventListener.Get(CarLightsButton).onClick +=
                _playerViewController.InputController.InputPlayerBinder.CarLightClicked;
            // The gas widget is initialised and enabled here because it is a child of this widget,
            // not set up by whatever initialises this one.
            CarGasLevelWidget.Initialize(GameManager);
            CarGasLevelWidget.Enable();

            // The light icon starts black, the same colour RefreshCarLightsButton uses when the
            // headlights are off.
            CarLightsButton.GetComponent<ButtonController>().IconSprite.color = Color.black;
        }

        private void Update()
        {
            if (_playerViewController != null && _playerViewController.WorldInteractionController.CarController != null)
            {
                // The gauge is refreshed only while the player has a car controller.
                CarGasLevelWidget.Refresh(_playerViewController.WorldInteractionController.CarController);
            }
        }

        public void RefreshCarLightsButton()
        {
            if (_playerViewController != null && _playerViewController.WorldInteractionController.CarController != null)
            {
                // Black while the car's headlight object is inactive, white while it is active.
                CarLightsButton.GetComponent<ButtonController>().IconSprite.color =
                    !_playerViewController.WorldInteractionController.CarController.CarHeadlightGo.activeSelf
                        ? Color.black
                        : Color.white;
            }
        }


        /// <summary>
        /// Re-tints the light button each time this object becomes active. Before initialization
        /// the null check in RefreshCarLightsButton skips the work.
        /// </summary>
        private void OnEnable()
        {
            RefreshCarLightsButton();
        }

        private void OnDestroy()
        {
        }
    }
}
