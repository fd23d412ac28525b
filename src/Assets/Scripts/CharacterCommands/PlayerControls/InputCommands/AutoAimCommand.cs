/*
 * Toggles auto-aim for the player. It reads the current mode from the world interaction
 * controller, applies the opposite through the view controller, then updates the mode button so
 * the UI matches the new state.
 */
namespace Assets.Scripts.Controllers.PlayerControls.InputCommands
{
    using Assets.Scripts.Controllers.Characters.PlayerControllers;

    public class AutoAimCommand : BaseCommand
    {
        private PlayerViewController _playerViewController;

        public AutoAimCommand(GameManager gameManager) : base(gameManager)
        {
            this._playerViewController = gameManager.LevelManager.Player;
        }

        public override void Run(System.Nullable<UnityEngine.Vector2> value)
        {
            // The input vector is ignored, and each call flips the mode.
            bool autoAimMode = !this._playerViewController.WorldInteractionController.AutoAimMode;
            this._playerViewController.SetAutoAimMode(autoAimMode);
            this._playerViewController.PlayerUiController.GameScreenView.ModeButtons.ChangeAutoAimModeButtonState(autoAimMode);
        }
    }
}
