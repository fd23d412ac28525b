/*
 * Moves a creature across a navigation zone with Unity's NavMeshAgent. Either Initialize places
 * the transform on a random navmesh point of the zone. The predator overload also stores the
 * predator and its player, which GoToTarget reads for any target other than GoBack or Waypoint.
 * Speed is set through SetMoveSpeed and destinations through GoToTarget, while
 * GetRemainingDistance and CheckIsStuck report progress.
 */
using Assets.Scripts.Controllers.Characters;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.ZoneSystem.ZoneApi;
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Scripts.Controllers.World.ZoneSystem
{
    public class NavigationAgent : MonoBehaviour
    {
        private NavigationZoneApi _zone;
        private Transform _controlledTransform;
        private Vector3 _targetPoint;

        private bool _debugMode;
        private bool _isInited;
        
        private PlayerViewController _player;
        private PredatorAnimal _lifeForm;
        private NavMeshAgent _navMeshAgent;

        private float _lastStuckCheckTime;
        private Vector3 _lastCheckedPosition;
        private float _moveThreshold;
        
        public bool NeedMove { get; set; }
        public bool Chase { get; set; }
        public Vector3 MoveDirection { get; set; }
        
        public void Initialize(NavigationZoneApi navZone, Transform transform)
        {
            _controlledTransform = transform;
            _zone = navZone;
            _targetPoint = _zone.GetRandomPointOnNavMeshVector3();
            _controlledTransform.position = _targetPoint;

            _navMeshAgent = GetComponent<NavMeshAgent>();
            _navMeshAgent.updateRotation = true;
            
            _isInited = true;
        }
        
        public void Initialize(PredatorAnimal predator)
        {
            _lifeForm = predator;
            _player = predator.Player;
            _controlledTransform = transform;
            _zone = predator.Habitat.ZoneApi;
            _targetPoint = _zone.GetRandomPointOnNavMeshVector3();
            _controlledTransform.position = _targetPoint;

            _navMeshAgent = GetComponent<NavMeshAgent>();
            _navMeshAgent.updateRotation = true;
            
            _isInited = true;
        }
        
        /// <summary>
        /// Returns the squared distance to the target point, so a caller checking for 3 units must
        /// compare with 9.
        /// </summary>
        public float GetRemainingDistance()
        {
            return (_controlledTransform.position - _targetPoint).sqrMagnitude;
        }

        /// <summary>
        /// Adds frame time on each call; once 3 seconds have built up, the next call compares the
        /// squared movement since the last check with _moveThreshold. Example: speed 2 gives a
        /// threshold of 4, so covering less than 2 units counts as stuck. A stuck result keeps the
        /// old reference position, so the next window is measured from there as well.
        /// </summary>
        public bool CheckIsStuck()
        {
            if (_lastStuckCheckTime >= 3)
            {
                _lastStuckCheckTime = 0;
                var currentPosition = _controlledTransform.position;
                
                if ((currentPosition - _lastCheckedPosition).sqrMagnitude < _moveThreshold)
                    return true;
                
                _lastCheckedPosition = currentPosition;
            }
            else
                _lastStuckCheckTime += Time.deltaTime;

            return false;
        }
        
        public void SetMoveSpeed(float speed)
        {
            if (_navMeshAgent.enabled)
            {
                // Threshold for CheckIsStuck. Nothing changes while the agent is disabled.
                _moveThreshold = speed * 2;
                _navMeshAgent.speed = speed;
                if (speed > 0)
                    _navMeshAgent.isStopped = false;
                else
                    _navMeshAgent.isStopped = true;
            }
        }
        
        public void GoToTarget(PathTarget target)
        {
            // With zero speed, no new destination is chosen.
            if (_navMeshAgent.speed > 0)
            {
                _lastStuckCheckTime = 0;
                _lastCheckedPosition = _controlledTransform.position;
                
                // GoBack and Waypoint pick a random point in the zone; every other target reads
                // the predator's distance to the player.
                if (target == PathTarget.GoBack || target == PathTarget.Waypoint)
                    _targetPoint = _zone.GetRandomPointOnNavMeshVector3();
                else if (_lifeForm.SqrDistanceToPlayer <= 25f)
                {
                    // Within 5 units (25 squared), the player's own position is chased; NeedMove
                    // is set only in this branch.
                    Chase = true;
                    _targetPoint = _player.CachedTransform.position;
                    NeedMove = true;
                }
                else
                {
                    Chase = false;
                    
                    // Farther away, the target is the car the player is in, dropped to terrain
                    // height, or otherwise the player's position.
                    if (_player.WorldInteractionController.CarController != null)
                    {
                        var pos = _player.WorldInteractionController.CarController.transform.position;
                        pos.y = Terrain.activeTerrain.SampleHeight(pos);
                        _targetPoint = pos;
                    }
                    else
                        _targetPoint = _player.CachedTransform.position;
                }
                    
                // Turning the agent off and on clears the path it was following and puts it back
                // onto the navmesh before the new destination is set.
                _navMeshAgent.enabled = false;
                _navMeshAgent.enabled = true;
                _navMeshAgent.SetDestination(_targetPoint);
            }
        }
    }
}
