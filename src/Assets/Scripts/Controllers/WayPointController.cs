/*
 * Moves scene objects along chains of waypoints. Init prepares every WayPoint, then every
 * MovingObject. MoveTo starts a coroutine that moves and turns the object to its target point,
 * waits the point's delay, and goes on to the next point for as long as the chain allows.
 */
using System.Collections;
using Assets.Scripts.Models.MovementObjects;
using Assets.Scripts.Utility;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class WayPointController : MonoBehaviour
    {
        public enum WayPointCompleteAction
        {
            Stop,
            MoveToNextPoint
        }

        public void Init(GameManager gameManager)
        {
            foreach (var wayPoint in FindObjectsOfType<WayPoint>())
            {
                wayPoint.Init();
            }

            foreach (var movingObject in FindObjectsOfType<MovingObject>())
            {
                movingObject.Init(gameManager);
            }
        }

        public void MoveTo(MoveProperties moveProperties)
        {
            var movingObject = moveProperties.MovingObject;
            // An object with a rigidbody is handed to the tween manager by its rigidbody, and one
            // without by its transform.
            object tweenTarget = movingObject.CachedRigidbody != null
                ? (object)movingObject.CachedRigidbody
                : movingObject.CachedTransform;
            TweenManager.StartTween(this, tweenTarget, Move(moveProperties));
        }

        private IEnumerator Move(MoveProperties moveProperties)
        {
            var movingTransform = moveProperties.MovingObject.CachedTransform;
            while (true)
            {
                var wayPoint = moveProperties.MoveToPoint;
                var startPosition = movingTransform.position;
                var endPosition = wayPoint.CachedTransform.position;
                var startRotation = movingTransform.rotation;
                // A zero RotateTo leaves the rotation as it is.
                var rotate = wayPoint.RotateTo != Vector3.zero;
                var endRotation = rotate ? Quaternion.Euler(wayPoint.RotateTo) : startRotation;
                var moveTime = moveProperties.GetRemainTime();
                var rotateTime = rotate ? wayPoint.RotateTime : 0;

                // Runs until both the move and the turn are done, and a zero time makes its part
                // jump straight to the end. With moveTime 2 and rotateTime 1, at time 1 the object
                // is halfway there and already turned.
                for (var time = 0f; time < moveTime || time < rotateTime; time += Time.deltaTime)
                {
                    movingTransform.position = Vector3.Lerp(startPosition, endPosition, moveTime > 0 ? time / moveTime : 1);
                    movingTransform.rotation = Quaternion.Slerp(startRotation, endRotation, rotateTime > 0 ? time / rotateTime : 1);
                    yield return null;
                }

                // Snaps to the exact end, because the last frame's fraction stays below 1.
                movingTransform.position = endPosition;
                movingTransform.rotation = endRotation;
                moveProperties.MovingObject.SetArriveWayPoint(wayPoint);

                if (wayPoint.Delay > 0)
                {
                    yield return new WaitForSeconds(wayPoint.Delay);
                }

                // The chain ends at a point set to Stop or at one with no next point.
                if (wayPoint.CompleteAction != WayPointCompleteAction.MoveToNextPoint || wayPoint.NextPoint == null)
                {
                    yield break;
                }

                // The next leg starts from where the object is now; its time comes from
                // GetRemainTime on the next pass.
                moveProperties.SetData(wayPoint.NextPoint, movingTransform.position);
            }
        }
    }
}
