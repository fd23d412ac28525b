/*
 * Rod hands: attack plays "Pull" and Custom plays "FishBite", alongside idle, show and run.
 * RodObject is an inspector-assigned field not used inside this class.
 */
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.HandsControllers {
    public class RodHandsController : BaseHandsController {
        public GameObject RodObject;

        protected override void InitAnimations() {
            base.InitAnimations();
            Animations[HandsAnimationType.Idle] = "BaseIdle";
            Animations[HandsAnimationType.Attack] = "Pull";
            Animations[HandsAnimationType.Show] = "Show";
            Animations[HandsAnimationType.Run] = "Run";
            Animations[HandsAnimationType.Custom] = "FishBite";
        }
    }
}
