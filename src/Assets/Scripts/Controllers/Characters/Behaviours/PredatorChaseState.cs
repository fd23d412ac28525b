/*
 * Chase state of a predator. Enter sets run speed and plays Run. Each Update first returns to
 * wandering when the player is dead or too far away. Within bite range it stops and damages the
 * player each time DamageTimer reaches DamageAnimTime. Otherwise it re-paths toward the player
 * every half second. DamageTimer lives on the predator, not in this state.
 */
using Assets.Scripts.Controllers.Characters.Behaviours.BasicLifeFormBehavior;
using Assets.Scripts.Controllers.World.ZoneSystem;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.Behaviours
{
    // Runs after the player and bites (the template's attack points a second) when close; gives up when the player is dead or far away.
    public class PredatorChaseState : BaseLifeFormState
    {
        /// <summary>
        /// Squared distance, so the predator bites within 2 units of the player.
        /// </summary>
        private const float ATTACK_SQR_DISTANCE = 4f;
        private const float REPATH_TIME = 0.5f;

        private readonly PredatorAnimal _predator;
        private bool _isAttacking;
        private float _repathTimer;

        public PredatorChaseState(PredatorAnimal predator) : base(predator)
        {
            _predator = predator;
        }

        public override void Enter()
        {
            _isAttacking = false;
            _repathTimer = 0;
            _predator.NavigationAgent.SetMoveSpeed(_predator.Template.RunSpeed);
            _predator.PlayAnimation("Run");
        }

        public override void Update()
        {
            var playerStats = _predator.Player.PlayerStatsController;
            if (playerStats.IsDead || _predator.SqrDistanceToPlayer > _predator.DefaultDistanceToAttack * 4)
            {
                _predator.NavigationAgent.Chase = false;
                _predator.Behaviour.SetState(new PredatorWanderState(_predator));
                return;
            }

            if (_predator.SqrDistanceToPlayer <= ATTACK_SQR_DISTANCE)
            {
                if (!_isAttacking)
                {
                    _isAttacking = true;
                    _predator.DamageTimer = 0;
                    _predator.NavigationAgent.SetMoveSpeed(0);
                    _predator.PlayAnimation("Attack");
                }

                _predator.DamageTimer += Time.deltaTime;
                if (_predator.DamageTimer >= _predator.DamageAnimTime)
                {
                    // Damage scales with the time actually accumulated. With AttackPoints 10 and
                    // DamageAnimTime 1, a frame that takes the timer from 0.98 to 1.01 deals 10.1,
                    // which keeps the rate near AttackPoints a second.
                    playerStats.MakeDamage(_predator.Template.AttackPoints * _predator.DamageTimer);
                    _predator.DamageTimer = 0;
                    if (!string.IsNullOrEmpty(_predator.Template.AttackSound))
                    {
                        _predator.GameManager.SoundManager.PlayGameFx(_predator.Template.AttackSound);
                    }
                }

                return;
            }

            if (_isAttacking)
            {
                // Leaving bite range re-runs Enter, which restores run speed and the Run animation
                // and resets the repath timer to zero.
                Enter();
            }

            // Because Enter zeroes the timer, the first non-biting Update after it re-paths at
            // once.
            _repathTimer -= Time.deltaTime;
            if (_repathTimer <= 0)
            {
                _repathTimer = REPATH_TIME;
                _predator.NavigationAgent.GoToTarget(PathTarget.Player);
            }
        }
    }
}
