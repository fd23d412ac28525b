/*
 * Polls WASD and action keys and forwards them to the binder. Movement is rebuilt on every call as
 * a pixel-like offset: 20 per axis for walking, and 100 forward when Left Shift is held with W.
 */
namespace Assets.Scripts.Controllers.PlayerControls
{
    using UnityEngine;

    public class KeyboardInputController
    {
        private bool _hasChanged;
        private Vector2 _moveVector;

        public KeyboardInputController()
        {
            this._moveVector = new Vector2(0, 0);
        }

        public void ProcessInput(InputPlayerBinder inputPlayerBinder)
        {
            // W takes priority over S, and A over D, when both keys of a pair are held.
            if (Input.GetKey(KeyCode.W))
            {
                if (Input.GetKey(KeyCode.LeftShift))
                {
                    // With pixelSizeAdjustment 1, MoveCommand's reach is 100, so 100 gives full
                    // deflection and running, while 20 gives a 0.2 walking input.
                    this._moveVector.y = 100f;
                }
                else
                {
                    this._moveVector.y = 20f;
                }
            }
            else if (Input.GetKey(KeyCode.S))
            {
                this._moveVector.y = -20f;
            }
            if (Input.GetKey(KeyCode.A))
            {
                this._moveVector.x = -20f;
            }
            else if (Input.GetKey(KeyCode.D))
            {
                this._moveVector.x = 20f;
            }

            if (this._moveVector.sqrMagnitude > 0f)
            {
                this._hasChanged = true;
                inputPlayerBinder.LeftAccelerationChanged(this._moveVector);
            }
            else if (this._hasChanged)
            {
                this._hasChanged = false;
                inputPlayerBinder.LeftAccelerationChanged(null);
            }

            this._moveVector.x = 0f;
            this._moveVector.y = 0f;

            // E is the use control, and I, F, Space and Q go to the B, Y, A and X slots.
            if (Input.GetKeyDown(KeyCode.E))
                inputPlayerBinder.UseButtonPressed(null, true);
            else if (Input.GetKeyUp(KeyCode.E))
                inputPlayerBinder.UseButtonPressed(null, false);

            if (Input.GetKeyDown(KeyCode.I))
                inputPlayerBinder.BButtonPresssed();

            if (Input.GetKeyDown(KeyCode.F))
                inputPlayerBinder.YButtonPressed();

            if (Input.GetKeyDown(KeyCode.Space))
                inputPlayerBinder.AButtonPressed();

            if (Input.GetKeyDown(KeyCode.Q))
                inputPlayerBinder.XButtonPressed();
        }
    }
}
