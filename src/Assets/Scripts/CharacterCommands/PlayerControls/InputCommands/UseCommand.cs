/*
 * Marks the use button as held when the player is on foot. In a car the press does nothing, so the
 * matching release, handled by StopUseCommand, is what exits the car.
 */
namespace Assets.Scripts.Controllers.PlayerControls.InputCommands
{
    using Assets.Scripts.Controllers.Characters.PlayerControllers;

    public class UseCommand : BaseCommand
    {
        private PlayerViewController _playerViewController;

        public UseCommand(GameManager gameManager) : base(gameManager)
        {
            this._playerViewController = gameManager.LevelManager.Player;
        }

        public override void Run(System.Nullable<UnityEngine.Vector2> value)
        {
            if (this._playerViewController.WorldInteractionController.CarController == null)
            {
                this._playerViewController.WorldInteractionController.ChangeUseButtonState(true);
            }
        }
    }
}
