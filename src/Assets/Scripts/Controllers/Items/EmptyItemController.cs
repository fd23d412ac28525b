/*
 * Handles empty hands: no item is selected, the simple HUD is shown, and attacking only plays the
 * hands' attack animation without any hit test.
 */
using Assets.Scripts.Controllers.World.Base;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary> Logic of empty hands </summary>
    public class EmptyItemController : BaseItemController
    {
        public EmptyItemController() {}

        protected override void OnControllerInitialize()
        {
            base.OnControllerInitialize();

            // Runs after base initialization, so the empty controller is left without an item.
            SelectedItem = null;
        }

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();

            GameManager.LevelManager.Player.PlayerUiController.GameScreenView.SetScreenMode("HUD_Simple");
        }

        public override void AttackClicked()
        {
            base.AttackClicked();

            HandsController.SetAnimation(HandsAnimationType.Attack);
        }
    }
}
