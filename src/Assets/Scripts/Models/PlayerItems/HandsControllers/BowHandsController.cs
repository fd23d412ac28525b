/*
 * Bow hands map idle, attack, show and run to the triggers "BaseIdle", "Shot", "Show" and "Run".
 * ArrowObject is the arrow model that BowItemController hides briefly after each shot.
 */
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.HandsControllers {
    public class BowHandsController : BaseHandsController {
        public GameObject ArrowObject;

        protected override void InitAnimations() {
            base.InitAnimations();
            Animations[HandsAnimationType.Idle] = "BaseIdle";
            Animations[HandsAnimationType.Attack] = "Shot";
            Animations[HandsAnimationType.Show] = "Show";
            Animations[HandsAnimationType.Run] = "Run";
        }
    }
}
