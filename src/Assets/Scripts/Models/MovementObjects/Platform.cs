/*
 * An activatable platform that starts its MovingObject toward the stored target when activated and
 * stops its tweens when deactivated.
 */
using UnityEngine;

namespace Assets.Scripts.Models.MovementObjects
{
    [RequireComponent(typeof(MovingObject))]
    public class Platform : BaseActivatedObject
    {
        private MovingObject _movingObject;

        protected override void OnActivate()
        {
            if (ActivatedState)
            {
                _movingObject.StartMoving();
            }
            else
            {
                _movingObject.StopMoving();
            }
        }

        /// <summary>
        /// RequireComponent guarantees a MovingObject exists on this GameObject.
        /// </summary>
        protected override void OnInit()
        {
            _movingObject = GetComponent<MovingObject>();
        }
    }
}
