/*
 * No animations are mapped, so every SetAnimation call returns without effect.
 */
namespace Assets.Scripts.Models.PlayerItems.HandsControllers {
    public class NoHandsController : BaseHandsController {
    }
}
