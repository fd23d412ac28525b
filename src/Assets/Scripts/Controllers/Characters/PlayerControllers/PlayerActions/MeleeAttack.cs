using System;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerActions
{
    /// <summary> Swing of a melee item: the blow lands at OnAttackTime. </summary>
    public class MeleeAttack : BasePlayerAction
    {
        public event Action OnAttackTime;

        public MeleeAttack() : base(0.3f, 0.8f) { }

        protected override void OnActionTime()
        {
            if (OnAttackTime != null)
            {
                OnAttackTime();
            }
        }
    }
}
