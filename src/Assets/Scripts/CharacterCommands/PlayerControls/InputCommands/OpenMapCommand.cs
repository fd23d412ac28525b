/*
 * Opens the map dialog by name through the display manager; it needs no player state and ignores
 * the input vector.
 */
namespace Assets.Scripts.Controllers.PlayerControls.InputCommands
{
    public class OpenMapCommand : BaseCommand
    {
        public OpenMapCommand(GameManager gameManager) : base(gameManager)
        {
        }

        public override void Run(System.Nullable<UnityEngine.Vector2> value)
        {
            this._gameManager.DisplayManager.ShowDialogView("MapPanel", null);
        }
    }
}
