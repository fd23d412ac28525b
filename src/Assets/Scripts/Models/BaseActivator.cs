/*
 * Mirrors the on/off state of one linked activated object: Init reads its current state and
 * subscribes to its changes, and subclasses react by overriding UpdateActivatorState.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class BaseActivator : MonoBehaviour, IInitializable
    {
        public BaseActivatedObject LinkedObject;

        protected Transform _cachedTransform;
        protected bool _activatorState;

        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }
        public bool OneTimeUse { get; set; }

        public virtual void Init(GameManager gameManager)
        {
            _cachedTransform = transform;

            if (LinkedObject != null)
            {
                // Each Init call adds another subscription. If LinkedObject's own Init runs after
                // this one, its reset to false is not announced and _activatorState keeps the
                // value read here.
                LinkedObject.OnStateChanged += OnLinkedObjectStateChanged;
                UpdateActivatorState(LinkedObject.ActivatedState);
            }
        }

        protected virtual void UpdateActivatorState(bool state)
        {
            _activatorState = state;
        }

        private void OnLinkedObjectStateChanged(bool state)
        {
            UpdateActivatorState(state);
        }
    }
}
