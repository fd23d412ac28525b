/*
 * Shows an activator's state as a button colour and lets the player trigger its linked object. The
 * shared setup, the state and the link come from BaseActivator.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class InteractiveActivator : BaseActivator, IBaseInteractive
    {
        private Material _buttonMaterial;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);

            // Renderer.material returns this renderer's own material instance, so recolouring it
            // does not change other objects that share the material.
            _buttonMaterial = _cachedTransform.gameObject.GetComponent<Renderer>().material;
        }

        protected override void UpdateActivatorState(bool state)
        {
            base.UpdateActivatorState(state);

            if (_buttonMaterial != null)
            {
                // Green when the state is on, red when it is off.
                _buttonMaterial.color = _activatorState ? Color.green : Color.red;
            }
        }

        /// <summary>
        /// Activates the linked object if there is one, and returns true either way.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            if (LinkedObject != null)
            {
                LinkedObject.Activate();
            }

            return true;
        }

        public bool IsUsing()
        {
            return false;
        }

    }
}
