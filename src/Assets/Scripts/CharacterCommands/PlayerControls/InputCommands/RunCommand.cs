/*
 * Turns run mode on when the run control is pressed, except while the player is in water, where
 * the request is ignored.
 */
namespace Assets.Scripts.Controllers.PlayerControls.InputCommands
{
    using Assets.Scripts.Controllers.Characters.PlayerControllers;

    public class RunCommand : BaseCommand
    {
        private PlayerMovementController _playerMovementController;

        public RunCommand(GameManager gameManager) : base(gameManager)
        {
            this._playerMovementController = gameManager.LevelManager.Player.PlayerMovementController;
        }

        public override void Run(System.Nullable<UnityEngine.Vector2> value)
        {
            if (!this._playerMovementController.InWaterMode)
            {
                // MoveCommand sets run mode on every stick update, so the next movement input can
                // override this.
                this._playerMovementController.SetRunMode(true);
            }
        }
    }
}
