/*
 * Moves objects between WayPoints through a WayPointController. Each MovingObject holds one
 * MoveProperties that records the current target and where the move started. MoveTo and
 * StartMoving hand those properties to the controller, while StopMoving clears the tweens on the
 * transform and rigidbody. Init must be called first, since it creates the properties and caches
 * the transform and rigidbody.
 */
using UnityEngine;
using Assets.Scripts.Utility;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;

namespace Assets.Scripts.Models.MovementObjects
{
    public class MoveProperties
    {

        private Vector3 _startPosition;

        public WayPoint MoveToPoint { get; private set; }
        public MovingObject MovingObject { get; private set; }

        public MoveProperties(MovingObject movingObject)
        {
            MovingObject = movingObject;
        }
        
        public void SetData(WayPoint moveTo, Vector3 startPosition)
        {
            MoveToPoint = moveTo;
            _startPosition = startPosition;
        }

        /// <summary>
        /// For Time waypoints, TweenManager works out the remaining time from the move value,
        /// start, target and current position. For Speed waypoints, it is distance over speed: 10
        /// units away at speed 2 gives 5. Speeds below 0.01 return 0 instead of dividing.
        /// </summary>
        public float GetRemainTime()
        {
            if (MoveToPoint.MovingType == WayPoint.MoveType.Time)
            {
                return TweenManager.GetTweenDuration(MoveToPoint.MoveValue, _startPosition, MoveToPoint.CachedTransform.position, MovingObject.CachedTransform.position);
            }

            if (MoveToPoint.MoveValue < 0.01f)
            {
                return 0;
            }

            return (MovingObject.CachedTransform.position - MoveToPoint.CachedTransform.position).magnitude / MoveToPoint.MoveValue;
        }
    }

    public class MovingObject : MonoBehaviour, IInitializable
    {
        public WayPoint[] LinkedWayPoints;

        public delegate void ArriveWayPoint(WayPoint wayPoint);

        public ArriveWayPoint OnArriveWayPoint;
      
        private WayPointController _wayPointController;
        private MoveProperties _moveProperties;

        public Transform CachedTransform { get; private set; }
        public Rigidbody CachedRigidbody { get; private set; }

        public void Init(GameManager gameManager)
        {
            _wayPointController = gameManager.LevelManager.WayPointController;
            _moveProperties = new MoveProperties(this);
            CachedTransform = transform;
            CachedRigidbody = GetComponent<Rigidbody>();
            // The first linked waypoint becomes the initial target without starting a move. With
            // no waypoints, MoveToPoint stays null and StartMoving does nothing.
            if (LinkedWayPoints.Length > 0)
            {
                _moveProperties.SetData(LinkedWayPoints[0], CachedTransform.position);
            }
        }

        public void MoveTo(WayPoint wayPoint)
        {
            // The start is reset to the current position, so the Time-based remaining time is
            // measured from here.
            _moveProperties.SetData(wayPoint, CachedTransform.position);
            _wayPointController.MoveTo(_moveProperties);
        }

        public void StartMoving()
        {
            if (_moveProperties.MoveToPoint != null)
            {
                _wayPointController.MoveTo(_moveProperties);
            }
        }

        public void StopMoving()
        {
            // The target is kept, so StartMoving heads toward it again.
            TweenManager.ClearTweens(CachedTransform);
            if (CachedRigidbody != null)
            {
                TweenManager.ClearTweens(CachedRigidbody);
            }
        }

        public void SetArriveWayPoint(WayPoint wayPoint)
        {
            // Raises the arrival delegate only when something is subscribed.
            if (OnArriveWayPoint != null)
            {
                OnArriveWayPoint(wayPoint);
            }
        }
    }
}
