/*
 * Reports the player entering or leaving this object's trigger collider through TriggerAction,
 * passing true on enter and false on exit; colliders without a PlayerMovementController are
 * ignored.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using System;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.ZoneSystem.ZoneApi
{
    public class TrackPlayerTrigger : MonoBehaviour
    {
        public Action<bool> TriggerAction;

        private void OnTriggerEnter(Collider other)
        {
            if (isPlayer(other))
            {
                if (TriggerAction != null)
                {
                    TriggerAction(true);
                }
            }
        }
        private void OnTriggerExit(Collider other)
        {
            if (isPlayer(other))
            {
                if (TriggerAction != null)
                {
                    TriggerAction(false);
                }
            }
        }
        private bool isPlayer(Collider other)
        {
            // Looks only on the collider's own GameObject, not on its parents or children.
            return other.GetComponent<PlayerMovementController>() != null;
        }
    }
}
