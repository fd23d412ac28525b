/*
 * Gathers keyboard, gamepad and touch input and feeds it to the player binder, which turns it into
 * commands. ManualUpdate polls the keyboard first, then the gamepad, then touches. Touches form
 * two virtual sticks. A finger placed in the left half of the screen, above its bottom fifth,
 * drives movement as an offset from where it landed. A finger in the right half drives rotation by
 * its per-frame motion. OnJoystickPositionChangedEvent reports the left finger's screen position
 * so a visual stick can follow it, and reports null when the finger lifts.
 */
namespace Assets.Scripts.Controllers.PlayerControls
{
    using UnityEngine;

    public class InputController
    {
        public delegate void JoystickPositionChangedEvent(System.Nullable<Vector2> position);
        /// <summary>
        /// Finger travel, in inches, that equals one unit of rotation input; it is converted to
        /// pixels with the screen's DPI.
        /// </summary>
        private const float InchesPerFullRotation = 3f;

        /// <summary>
        /// Screen position where the left finger touched down; movement offsets are measured from
        /// here.
        /// </summary>
        [HideInInspector]
        public Vector2 LeftFingerCenter;

        /// <summary>
        /// Right finger's position at its previous move; it is updated on every move, so rotation
        /// uses per-frame motion.
        /// </summary>
        [HideInInspector]
        public Vector2 RightFingerCenter;

        private KeyboardInputController _keyboardInputController;

        private JoystickInputController _joystickInputController;

        public InputPlayerBinder InputPlayerBinder;

        /// <summary>
        /// Pixels of finger travel per unit of rotation input: at 300 DPI this is 3 × 300 = 900, so
        /// a 90-pixel swipe in one frame gives 0.1.
        /// </summary>
        private float _pixelsPerFullRotation;

        /// <summary>
        /// Finger ids that own each virtual stick; -1 means no finger is assigned.
        /// </summary>
        private int _rightFingerId = -1;
        private int _leftFingerId = -1;

        /// <summary>
        /// Called with the left finger's screen position when it lands and when it moves, and with
        /// null when it lifts.
        /// </summary>
        public JoystickPositionChangedEvent OnJoystickPositionChangedEvent;

        public InputController(GameManager gameManager)
        {
            this._keyboardInputController = new KeyboardInputController();
            this._joystickInputController = new JoystickInputController();
            this.InputPlayerBinder = new InputPlayerBinder();
            this.InputPlayerBinder.Initialize(gameManager);
            this._pixelsPerFullRotation = InchesPerFullRotation * Screen.dpi;
        }

        public void ManualUpdate(float deltaTime)
        {
            this._keyboardInputController.ProcessInput(this.InputPlayerBinder);
            this._joystickInputController.ProcessInput(this.InputPlayerBinder);
            this.ProcessTouches();
        }

        private void ProcessTouches()
        {
            foreach (var touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    // Touches in the right half start a rotation finger at any height, while
                    // left-half touches in the bottom fifth are not assigned to either stick.
                    if (touch.position.x < Screen.width / 2f)
                    {
                        if (touch.position.y > Screen.height / 5f)
                        {
                            // A new touch replaces any earlier left finger, whose later events
                            // then match neither id and are ignored.
                            this._leftFingerId = touch.fingerId;
                            this.LeftFingerCenter = touch.position;
                            if (OnJoystickPositionChangedEvent != null)
                            {
                                OnJoystickPositionChangedEvent(touch.position);
                            }
                        }
                    }
                    else
                    {
                        this._rightFingerId = touch.fingerId;
                        this.RightFingerCenter = touch.position;
                    }
                }
                else if (touch.phase == TouchPhase.Moved)
                {
                    if (touch.fingerId == this._leftFingerId)
                    {
                        // The offset from the touch-down point is sent in pixels; MoveCommand
                        // scales it by its thumb reach.
                        this.LeftAccelerateChanged(touch.position - this.LeftFingerCenter);
                        if (OnJoystickPositionChangedEvent != null)
                        {
                            OnJoystickPositionChangedEvent(touch.position);
                        }
                    }
                    if (touch.fingerId == this._rightFingerId)
                    {
                        // Dividing by pixels per rotation makes the input DPI-independent, and
                        // moving the centre afterwards makes the next frame report only new
                        // motion.
                        this.RightAccelerateChanged((touch.position - this.RightFingerCenter) / this._pixelsPerFullRotation);
                        this.RightFingerCenter = touch.position;
                    }
                }
                else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    if (touch.fingerId == this._leftFingerId)
                    {
                        this._leftFingerId = -1;
                        // Null tells MoveCommand to stop the player and clear run mode.
                        this.LeftAccelerateChanged(null);
                        if (OnJoystickPositionChangedEvent != null)
                        {
                            OnJoystickPositionChangedEvent(null);
                        }
                    }
                    if (touch.fingerId == this._rightFingerId)
                    {
                        // Rotation input is per-frame motion, so release only frees the slot and
                        // no zero is sent.
                        this._rightFingerId = -1;
                    }
                }
            }
        }

        private void EmulateProcessTouches()
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (Input.mousePosition.x < Screen.width / 2f)
                {
                    if (Input.mousePosition.y > Screen.height / 5f)
                    {
                        this._leftFingerId = 1;
                        this.LeftFingerCenter = Input.mousePosition;
                        if (OnJoystickPositionChangedEvent != null)
                        {
                            OnJoystickPositionChangedEvent(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
                        }
                    }
                }
                else
                {
                    this._rightFingerId = 1;
                    this.RightFingerCenter = Input.mousePosition;
                }
            }
            else if (Input.GetMouseButton(0))
            {
                if (this._leftFingerId != -1)
                {
                    this.LeftAccelerateChanged(new Vector2(Input.mousePosition.x, Input.mousePosition.y) - this.LeftFingerCenter);
                    if (OnJoystickPositionChangedEvent != null)
                    {
                        OnJoystickPositionChangedEvent(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
                    }
                }
                if (this._rightFingerId != -1)
                {
                    this.RightAccelerateChanged((new Vector2(Input.mousePosition.x, Input.mousePosition.y) - this.RightFingerCenter) / this._pixelsPerFullRotation);
                    this.RightFingerCenter = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (this._leftFingerId != -1)
                {
                    this.LeftAccelerateChanged(null);
                }
                if (OnJoystickPositionChangedEvent != null)
                {
                    OnJoystickPositionChangedEvent(null);
                }
                this._leftFingerId = -1;
                this._rightFingerId = -1;
            }
        }

        /// <summary>
        /// Goes to the binder's LeftStickChanged, which moves the player on foot without checking
        /// for a car.
        /// </summary>
        public void LeftAccelerateChanged(Vector2? value)
        {
            this.InputPlayerBinder.LeftStickChanged(value);
        }

        /// <summary>
        /// Sends per-frame rotation input to RotateCommand through the binder; it does not steer a
        /// car.
        /// </summary>
        public void RightAccelerateChanged(Vector2 value)
        {
            this.InputPlayerBinder.RightStickChanged(value);
        }
    }
}
