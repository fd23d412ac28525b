/*
 * Polls the gamepad and forwards sticks and buttons to the binder. Axis values within ±0.01 count
 * as centred. Move input is sent scaled by 100, so a fully pushed stick matches MoveCommand's
 * thumb reach when pixelSizeAdjustment is 1, and rotation is scaled by 0.05. Both vectors are
 * zeroed at the end of each call, so every frame starts from zero.
 */
namespace Assets.Scripts.Controllers.PlayerControls
{
    using UnityEngine;
    using System;
    public class JoystickInputController
    {
        /// <summary>
        /// Set while the move stick is active, so exactly one null is sent on the frame it returns
        /// to centre.
        /// </summary>
        private bool _hasChanged;
        /// <summary>
        /// Works the same way for rotation, except that a zero vector is sent instead of null.
        /// </summary>
        private bool _rotateChanged;
        private Vector2 _moveVector = new Vector2(0, 0);

        private Vector2 _rotateVector = new Vector2(0, 0);

        public JoystickInputController()
        {
        }

        public void ProcessInput(InputPlayerBinder inputPlayerBinder)
        {
            if (Math.Abs(Input.GetAxis("Joystick Horizontal 1")) > 0.01f)
            {
                this._moveVector.x = Input.GetAxis("Joystick Horizontal 1");
            }
            if (Math.Abs(Input.GetAxis("Joystick Vertical 1")) > 0.01f)
            {
                this._moveVector.y = Input.GetAxis("Joystick Vertical 1");
            }
            if (Math.Abs(Input.GetAxis("Joystick Horizontal 2")) > 0.01f)
            {
                this._rotateVector.x = Input.GetAxis("Joystick Horizontal 2");
            }
            if (Math.Abs(Input.GetAxis("Joystick Vertical 2")) > 0.01f)
            {
                this._rotateVector.y = Input.GetAxis("Joystick Vertical 2");
            }

            //actions
            if (Input.GetButtonDown("Joystick B"))
            {
                inputPlayerBinder.BButtonPresssed();
            }

            if (Input.GetButtonDown("Joystick X"))
            {
                inputPlayerBinder.XButtonPressed();
            }

            if (Input.GetButtonDown("Joystick Y"))
            {
                inputPlayerBinder.YButtonPressed();
            }

            // The gamepad A button acts as the use control, with press and release, and does not
            // go to the binder's A slot, which jumps.
            if (Input.GetButtonDown("Joystick A"))
            {
                inputPlayerBinder.UseButtonPressed(null, true);
            }
            else if (Input.GetButtonUp("Joystick A"))
            {
                inputPlayerBinder.UseButtonPressed(null, false);
            }

            if (Input.GetButtonDown("Joystick 5"))
            {
                inputPlayerBinder.RunButtonPressed(null, true);
            }
            else if (Input.GetButtonUp("Joystick 5"))
            {
                inputPlayerBinder.RunButtonPressed(null, false);
            }

            if (this._moveVector.sqrMagnitude > 0f)
            {
                this._hasChanged = true;
                inputPlayerBinder.JoystickLeftStickChanged(this._moveVector * 100f);
            }
            else if (this._hasChanged)
            {
                this._hasChanged = false;
                inputPlayerBinder.JoystickLeftStickChanged(null);
            }

            this._moveVector.x = 0f;
            this._moveVector.y = 0f;
            // Sends while the stick is pushed and for one extra frame after release; for example,
            // rotation (0.5, 0) sends (0.025, 0), then the next centred frame sends (0, 0) and
            // clears the flag.
            if (this._rotateVector.sqrMagnitude > 0f || this._rotateChanged)
            {
                this._rotateChanged = this._rotateVector.sqrMagnitude > 0f;
                inputPlayerBinder.JoystickRightStickChanged(this._rotateVector * 0.05f);
            }
            this._rotateVector.x = 0f;
            this._rotateVector.y = 0f;
        }
    }
}
