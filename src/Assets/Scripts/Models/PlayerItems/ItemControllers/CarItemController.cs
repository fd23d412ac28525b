/*
 * Car controller with no item of its own: SelectedItem is set to null at initialization, and
 * enabling the controller switches the screen to "HUD_Car".
 */
namespace Assets.Scripts.Models.PlayerItems.ItemControllers {
    public class CarItemController : BaseItemController {
        protected override void OnControllerInitialize() {
            base.OnControllerInitialize();

            SelectedItem = null;
        }

        protected override void OnControllerEnable() {
            base.OnControllerEnable();
            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Car");
        }
    }
}
