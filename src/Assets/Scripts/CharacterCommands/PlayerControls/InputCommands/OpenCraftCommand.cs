/*
 * Opens the crafting panel, but only when the player is on foot; while in a car the request is
 * ignored.
 */
namespace Assets.Scripts.Controllers.PlayerControls.InputCommands
{
    using Assets.Scripts.Controllers.Characters.PlayerControllers;

    public class OpenCraftCommand : BaseCommand
    {
        private PlayerViewController _playerViewController;

        public OpenCraftCommand(GameManager gameManager) : base(gameManager)
        {
            this._playerViewController = gameManager.LevelManager.Player;
        }

        public override void Run(System.Nullable<UnityEngine.Vector2> value)
        {
            // A non-null CarController means the player is driving.
            if (this._playerViewController.WorldInteractionController.CarController == null)
            {
                this._playerViewController.PlayerUiController.GameScreenView.CraftPanel.Show();
            }
        }
    }
}
