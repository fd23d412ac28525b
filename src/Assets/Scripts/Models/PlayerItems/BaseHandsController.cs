/*
 * Base for first-person hands. Initialize gets the Animator and lets subclasses fill a map from
 * HandsAnimationType to trigger names; SetAnimation fires the mapped trigger; ClearHands destroys
 * the held weapon object. Initialize must run first, because Animations is null until then.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems {
    public class BaseHandsController : MonoBehaviour {
        public GameObject WeaponPlacer;
        protected Animator HandsAnimator;
        public GameObject InstantiatedWeapon { get; set; }

        protected Dictionary<HandsAnimationType, string> Animations;

        public void Initialize() {
            HandsAnimator = GetComponent<Animator>();
            Animations = new Dictionary<HandsAnimationType, string>();
            InitAnimations();
        }

        protected virtual void InitAnimations() { }

        public void SetAnimation(HandsAnimationType animationType) {
            // Animation types a subclass did not map are ignored silently, for example Reload on
            // bow hands.
            if (!Animations.ContainsKey(animationType)) return;

            // Every mapped trigger is reset before the new one is set, so no trigger set earlier
            // and not yet consumed can fire afterwards.
            foreach (var val in Animations.Values) {
                HandsAnimator.ResetTrigger(val);
            }

            HandsAnimator.SetTrigger(Animations[animationType]);
        }

        /// <summary>
        /// The InstantiatedWeapon reference itself is not cleared here.
        /// </summary>
        public void ClearHands() {
            if (InstantiatedWeapon != null) {
                Destroy(InstantiatedWeapon);
            }
        }
    }
}
