/*
 * A configurable point on a movement path. MoveValue is a speed or a duration, depending on
 * MovingType. Init must run before CachedTransform is read.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.Models.MovementObjects
{
    public class WayPoint : MonoBehaviour
    {
        public MoveType MovingType;
        public float MoveValue;
        public WayPoint NextPoint;
        public WayPointController.WayPointCompleteAction CompleteAction;
        public float Delay;
        public Vector3 RotateTo;
        public float RotateTime = 1f;

        public Transform CachedTransform { get; private set; }

        public void Init()
        {
            CachedTransform = transform;
        }

        public enum MoveType
        {
            Speed,
            Time
        }
    }
}
