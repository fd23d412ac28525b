/*
 * Lets an object be picked up by the player and put down again: Grab attaches it to the carry
 * point and makes its body kinematic, and Place puts back the old parent and physics. Init must
 * run first to cache the Rigidbody.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class SimpleMoveable : MonoBehaviour, IInitializable, IMoveable
    {
        private Transform _oldParentTransform;
        /// <summary>
        /// Cached in Init. Grab and Place rely on it being set.
        /// </summary>
        private Rigidbody _rigidbody;

        public void Init(GameManager gameManager)
        {
            _rigidbody = GetComponent<Rigidbody>();
        }

        public bool Grab(PlayerViewController player)
        {
            // The parent is remembered so Place can return the object to the same place in the
            // hierarchy.
            _oldParentTransform = transform.parent;
            transform.parent = player.WorldInteractionController.CarryObjectPoint.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            _rigidbody.isKinematic = true;

            return true;
        }

        public bool Place()
        {
            transform.parent = _oldParentTransform;
            _rigidbody.isKinematic = false;

            return true;
        }
    }
}
