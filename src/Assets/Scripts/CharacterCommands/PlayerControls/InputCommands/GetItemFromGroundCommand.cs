/*
 * Forwards a pick-up request to the player's world interaction controller; the input vector is
 * ignored and no state is checked here.
 */
namespace Assets.Scripts.Controllers.PlayerControls.InputCommands
{
    using Assets.Scripts.Controllers.Characters.PlayerControllers;

    public class GetItemFromGroundCommand : BaseCommand
    {
        private PlayerViewController _playerViewController;

        public GetItemFromGroundCommand(GameManager gameManager) : base(gameManager)
        {
            // The player is read once at construction, so the level's player must exist before
            // this command is built.
            this._playerViewController = gameManager.LevelManager.Player;
        }

        public override void Run(System.Nullable<UnityEngine.Vector2> value)
        {
            this._playerViewController.WorldInteractionController.GetItemFromGroundButtonClicked();
        }
    }
}
