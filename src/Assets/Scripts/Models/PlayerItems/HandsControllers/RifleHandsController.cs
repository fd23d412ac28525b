/*
 * Rifle hands use the same trigger mapping as the pistol: "ShotSingle" for attack, "Reload",
 * "BaseIdle" and "Run".
 */
namespace Assets.Scripts.Models.PlayerItems.HandsControllers {
    public class RifleHandsController : BaseHandsController {
        protected override void InitAnimations() {
            base.InitAnimations();
            Animations[HandsAnimationType.Idle] = "BaseIdle";
            Animations[HandsAnimationType.Attack] = "ShotSingle";
            Animations[HandsAnimationType.Reload] = "Reload";
            Animations[HandsAnimationType.Run] = "Run";
        }
    }
}
