/*
 * Wander state of a predator. Enter walks it toward a waypoint. Update switches to chasing as soon
 * as a living player is closer than DefaultDistanceToAttack. Otherwise the predator rests for
 * IdleTime once its path is nearly done or it is stuck, then re-enters to walk again.
 */
using Assets.Scripts.Controllers.Characters.Behaviours.BasicLifeFormBehavior;
using Assets.Scripts.Controllers.World.ZoneSystem;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.Behaviours
{
    // Walks to random points of the habitat, resting IdleTime at each, until the player comes in attack distance.
    public class PredatorWanderState : BaseLifeFormState
    {
        private const float ARRIVE_SQR_DISTANCE = 1f;

        private readonly PredatorAnimal _predator;
        private bool _isIdle;
        private float _idleTimer;

        public PredatorWanderState(PredatorAnimal predator) : base(predator)
        {
            _predator = predator;
        }

        public override void Enter()
        {
            _isIdle = false;
            _predator.NavigationAgent.SetMoveSpeed(_predator.Template.WalkSpeed);
            _predator.NavigationAgent.GoToTarget(PathTarget.Waypoint);
            _predator.PlayAnimation("Walk");
        }

        public override void Update()
        {
            // The chase state only gives up above four times this threshold, so between the two
            // values an ongoing chase continues but a wandering predator does not start one.
            if (_predator.SqrDistanceToPlayer < _predator.DefaultDistanceToAttack && !_predator.Player.PlayerStatsController.IsDead)
            {
                _predator.Behaviour.SetState(new PredatorChaseState(_predator));
                return;
            }

            if (_isIdle)
            {
                _idleTimer -= Time.deltaTime;
                if (_idleTimer <= 0)
                {
                    Enter();
                }
            }
            else if (_predator.NavigationAgent.GetRemainingDistance() < ARRIVE_SQR_DISTANCE || _predator.NavigationAgent.CheckIsStuck())
            {
                _isIdle = true;
                _idleTimer = _predator.IdleTime;
                _predator.NavigationAgent.SetMoveSpeed(0);
                _predator.PlayAnimation("Idle");
            }
        }
    }
}
