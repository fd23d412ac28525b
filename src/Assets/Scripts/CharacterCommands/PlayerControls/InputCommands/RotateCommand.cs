/*
 * Passes a look or turn input to the player's movement controller.
 */
namespace Assets.Scripts.Controllers.PlayerControls.InputCommands
{
    using Assets.Scripts.Controllers.Characters.PlayerControllers;

    public class RotateCommand : BaseCommand
    {
        private PlayerMovementController _playerMovementController;

        public RotateCommand(GameManager gameManager) : base(gameManager)
        {
            this._playerMovementController = gameManager.LevelManager.Player.PlayerMovementController;
        }

        public override void Run(System.Nullable<UnityEngine.Vector2> value)
        {
            if (value != null)
            {
                // Zero vectors and null are skipped, so an idle stick, or the trailing zero sent
                // after a gamepad stick is released, does not reach OnRotation.
                if (value.Value.magnitude > 0f)
                {
                    this._playerMovementController.OnRotation(value.Value);
                }
            }
        }
    }
}
