/*
 * Handles the release of the use control. On foot it clears the use button state, while in a car
 * it makes the player exit. The leave-car button also runs this command, so releasing use while
 * driving ends the drive.
 */
namespace Assets.Scripts.Controllers.PlayerControls.InputCommands
{
    using Assets.Scripts.Controllers.Characters.PlayerControllers;

    public class StopUseCommand : BaseCommand
    {
        private PlayerViewController _playerViewController;

        public StopUseCommand(GameManager gameManager) : base(gameManager)
        {
            this._playerViewController = gameManager.LevelManager.Player;
        }

        public override void Run(System.Nullable<UnityEngine.Vector2> value)
        {
            if (this._playerViewController.WorldInteractionController.CarController == null)
            {
                this._playerViewController.WorldInteractionController.ChangeUseButtonState(false);
            }
            else
            {
                this._playerViewController.WorldInteractionController.ExitCar();
            }
        }
    }
}
