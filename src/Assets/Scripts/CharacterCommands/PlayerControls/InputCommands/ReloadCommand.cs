/*
 * Asks the equipment controller to reload, unless the player is already busy with an action.
 */
namespace Assets.Scripts.Controllers.PlayerControls.InputCommands
{
    using Assets.Scripts.Controllers.Characters.PlayerControllers;

    internal class ReloadCommand : BaseCommand
    {
        private PlayerViewController _playerViewController;

        public ReloadCommand(GameManager gameManager) : base(gameManager)
        {
            this._playerViewController = gameManager.LevelManager.Player;
        }

        public override void Run(System.Nullable<UnityEngine.Vector2> value)
        {
            // Any current action blocks the reload, so presses made during it are dropped rather
            // than queued.
            if (this._playerViewController.CurrentPlayerAction != null)
            {
                return;
            }
            _playerViewController.PlayerEquipmentController.ReloadClicked();
        }
    }
}
