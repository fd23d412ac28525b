/*
 * Opens the in-game shop dialog by name through the display manager, ignoring the input vector and
 * player state.
 */
namespace Assets.Scripts.Controllers.PlayerControls.InputCommands
{
    internal class OpenShopCommand : BaseCommand
    {
        public OpenShopCommand(GameManager gameManager) : base(gameManager)
        {
        }

        public override void Run(System.Nullable<UnityEngine.Vector2> value)
        {
            this._gameManager.DisplayManager.ShowDialogView("IngameShopDialogView", null);
        }
    }
}
