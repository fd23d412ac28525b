/*
 * Shows the player's inventory panel, passing no parameters, and only when the player is not in a
 * car.
 */
namespace Assets.Scripts.Controllers.PlayerControls.InputCommands
{
    using Assets.Scripts.Controllers.Characters.PlayerControllers;

    public class OpenInventoryCommand : BaseCommand
    {
        private PlayerViewController _playerViewController;

        public OpenInventoryCommand(GameManager gameManager) : base(gameManager)
        {
            this._playerViewController = gameManager.LevelManager.Player;
        }

        public override void Run(System.Nullable<UnityEngine.Vector2> value)
        {
            // In a car, the request has no effect.
            if (this._playerViewController.WorldInteractionController.CarController == null)
            {
                this._playerViewController.PlayerUiController.GameScreenView.PlayerPanel.ShowWithParams(null);
            }
        }
    }
}
