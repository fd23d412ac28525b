/*
 * Melee hands map idle, attack and run to "BaseIdle", "Attack" and "Run"; SetAnimation ignores
 * every other animation type.
 */
namespace Assets.Scripts.Models.PlayerItems.HandsControllers {
    public class MeleeHandsController : BaseHandsController {
        protected override void InitAnimations() {
            base.InitAnimations();
            Animations[HandsAnimationType.Idle] = "BaseIdle";
            Animations[HandsAnimationType.Attack] = "Attack";
            Animations[HandsAnimationType.Run] = "Run";
        }
    }
}
