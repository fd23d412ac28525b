/*
 * Sets the car's steering modifier from the sign of the input's x. A positive x gives 0.1, a
 * negative x gives -0.1, and zero centres the steering.
 */
namespace Assets.Scripts.Controllers.PlayerControls.InputCommands
{
    using Assets.Scripts.Controllers.Characters.PlayerControllers;

    public class RotateCarCommand : BaseCommand
    {
        private PlayerWorldInteractionController _playerWorldInteractionController;

        public RotateCarCommand(GameManager gameManager) : base(gameManager)
        {
            this._playerWorldInteractionController = gameManager.LevelManager.Player.WorldInteractionController;
        }

        public override void Run(System.Nullable<UnityEngine.Vector2> value)
        {
            // A null value leaves the steering unchanged, so callers send a zero vector to
            // straighten the wheels; on foot nothing happens.
            if (value != null && this._playerWorldInteractionController.CarController != null)
            {
                if (value.Value.x > 0f)
                {
                    this._playerWorldInteractionController.CarController.SteeringModifier = 0.1f;
                }
                else if (value.Value.x < 0)
                {
                    this._playerWorldInteractionController.CarController.SteeringModifier = -0.1f;
                }
                else
                {
                    // Negative zero compares equal to zero, so this centres the steering.
                    this._playerWorldInteractionController.CarController.SteeringModifier = -0f;
                }
            }
        }
    }
}
