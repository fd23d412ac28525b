/*
 * Room variant of the navigation zone whose random points are fixed waypoints and whose tracking
 * state follows a trigger volume instead of a distance threshold.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.ZoneSystem.ZoneApi
{
    public class RoomZoneApi : NavigationZoneApi
    {
        public Transform[] RoomWayPoints;
        public TrackPlayerTrigger TrackPlayerTrigger;

        private bool _isPlayerTrack;

        public override Vector3 GetRandomPointVector3()
        {
            // Picks one waypoint; the int overload of Range excludes its upper bound, so every
            // index from 0 to Length-1 can come up.
            return RoomWayPoints[Random.Range(0, RoomWayPoints.Length)].position;
        }

        public override Vector3 GetRandomPointOnNavMeshVector3()
        {
            return GetRandomPointVector3();
        }

        protected override void CheckState()
        {
            // Squared value, so rooms are disabled beyond 500 units.
            if (SqrDistanceToPlayer > 250000)
            {
                State = NavZoneApiState.Disabled;
            }
            else if (_isPlayerTrack)
            {
                // Set by OnTrigger, which rechecks at once instead of waiting for the three-second
                // tick.
                State = NavZoneApiState.TrackPlayer;
            }
            else
            {
                State = NavZoneApiState.Enabled;
            }
        }

        protected override void OnInitialize()
        {
            // Subscribed after the first CheckState in Initialize, so the initial state is never
            // TrackPlayer.
            TrackPlayerTrigger.TriggerAction += OnTrigger;
        }

        private void OnTrigger(bool isEnter)
        {
            _isPlayerTrack = isEnter;
            CheckState();
        }
    }
}
