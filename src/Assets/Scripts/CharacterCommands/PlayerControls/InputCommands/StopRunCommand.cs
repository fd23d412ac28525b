/*
 * Turns run mode off with no checks, including in water, so releasing the run control clears run
 * mode whatever the movement state.
 */
namespace Assets.Scripts.Controllers.PlayerControls.InputCommands
{
    using Assets.Scripts.Controllers.Characters.PlayerControllers;

    public class StopRunCommand : BaseCommand
    {
        private PlayerMovementController _playerMovementController;

        public StopRunCommand(GameManager gameManager) : base(gameManager)
        {
            this._playerMovementController = gameManager.LevelManager.Player.PlayerMovementController;
        }

        public override void Run(System.Nullable<UnityEngine.Vector2> value)
        {
            this._playerMovementController.SetRunMode(false);
        }
    }
}
