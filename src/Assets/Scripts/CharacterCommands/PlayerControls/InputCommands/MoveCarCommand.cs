/*
 * Maps a throttle input to the car's acceleration modifier: the sign of the vector's y becomes +1,
 * -1 or 0, so only direction matters, not magnitude.
 */
namespace Assets.Scripts.Controllers.PlayerControls.InputCommands
{
    using Assets.Scripts.Controllers.Characters.PlayerControllers;

    public class MoveCarCommand : BaseCommand
    {
        private PlayerWorldInteractionController _playerWorldInteractionController;

        public MoveCarCommand(GameManager gameManager) : base(gameManager)
        {
            this._playerWorldInteractionController = gameManager.LevelManager.Player.WorldInteractionController;
        }

        public override void Run(System.Nullable<UnityEngine.Vector2> value)
        {
            // On foot there is no car, and the call does nothing.
            if (this._playerWorldInteractionController.CarController != null)
            {
                // A null value (input released), an empty tank or a car that cannot drive all fall
                // through to zero acceleration, so releasing input or running out of gas stops the
                // throttle.
                if (value != null && this._playerWorldInteractionController.CarController.GasLevel > 0f && this._playerWorldInteractionController.CarController.CanDrive())
                {
                    if (value.Value.y > 0f)
                    {
                        // For example, y = 0.2 and y = 100 both give full forward acceleration.
                        this._playerWorldInteractionController.CarController.AccelModifier = 1f;
                    }
                    else if (value.Value.y < 0f)
                    {
                        this._playerWorldInteractionController.CarController.AccelModifier = -1f;
                    }
                    else
                    {
                        this._playerWorldInteractionController.CarController.AccelModifier = 0f;
                    }
                }
                else
                {
                    this._playerWorldInteractionController.CarController.AccelModifier = 0f;
                }
            }
        }
    }
}
