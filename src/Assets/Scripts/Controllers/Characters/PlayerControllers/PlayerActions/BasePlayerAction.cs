/*
 * Timed player action. Init resets the clock, and each OnUpdate adds deltaTime. OnAttackTime fires
 * when the clock crosses the action time, and IsDone turns true once the duration is reached.
 */
using System;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerActions
{
    /// <summary> Timed action of the player: reaches its action moment (OnAttackTime), then is done after its duration. </summary>
    public abstract class BasePlayerAction
    {
        private readonly float _actionTime;
        private readonly float _duration;
        private float _time;

        public bool IsDone { get; private set; }

        public event Action OnAttackTime;

        protected BasePlayerAction(float actionTime, float duration)
        {
            _actionTime = actionTime;
            _duration = duration;
        }

        public void Init()
        {
            _time = 0f;
            IsDone = false;
        }

        public void OnUpdate(float deltaTime)
        {
            var previousTime = _time;
            _time += deltaTime;
            // The event fires at most once per run, even with large steps. For BowAttack (0.5, 1)
            // with steps of 0.4, the clock reads 0.4, 0.8, 1.2: the event fires on the second step
            // and IsDone turns true on the third.
            if (previousTime < _actionTime && _time >= _actionTime && OnAttackTime != null)
            {
                OnAttackTime();
            }
            IsDone = _time >= _duration;
        }
    }
}
