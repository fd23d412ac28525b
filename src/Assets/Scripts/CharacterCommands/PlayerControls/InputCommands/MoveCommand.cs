/*
 * Turns a joystick-style offset into walking movement and run mode for the player. The offset is
 * scaled by the thumb reach and clamped to unit length. A near-straight-ahead push at full reach
 * switches running on.
 */
namespace Assets.Scripts.Controllers.PlayerControls.InputCommands
{
    using Assets.Scripts.Controllers.Characters.PlayerControllers;

    public class MoveCommand : BaseCommand
    {
        private const float MinYToRun = 0.9f;

        private Characters.PlayerControllers.PlayerMovementController _playerMovementController;

        private float _maxThumbDelta;

        public MoveCommand(GameManager gameManager)
            : base(gameManager)
        {
            this._playerMovementController = gameManager.LevelManager.Player.PlayerMovementController;
            // Thumb reach in screen pixels: with pixelSizeAdjustment 0.5 it is 200, so a 200-pixel
            // offset is full deflection.
            this._maxThumbDelta = 100f / gameManager.DisplayManager.UIRoot.pixelSizeAdjustment;
        }

        public override void Run(System.Nullable<UnityEngine.Vector2> value)
        {
            if (value != null)
            {
                var delta = value.Value / this._maxThumbDelta;
                var sqrNorm = delta.sqrMagnitude;
                if (sqrNorm > 1f)
                {
                    delta = delta.normalized;
                }
                // sqrNorm is taken before clamping, so offset (0, 250) at reach 200 gives 1.5625
                // and y 1 after normalising, which starts running; every non-null input resets run
                // mode.
                this._playerMovementController.SetRunMode(delta.y >= MinYToRun && sqrNorm >= 1f);
                // A zero offset skips OnPlayerMove, so only a null value stops the player.
                if (sqrNorm > 0f)
                {
                    this._playerMovementController.OnPlayerMove(delta);
                }
            }
            else
            {
                this._playerMovementController.SetRunMode(false);
                this._playerMovementController.OnPlayerMove(UnityEngine.Vector2.zero);
            }
        }
    }
}
