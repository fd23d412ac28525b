namespace Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerActions
{
    /// <summary> Swing of a melee item: the blow lands at OnAttackTime. </summary>
    public class MeleeAttack : BasePlayerAction
    {
        public MeleeAttack() : base(0.3f, 0.8f) { }
    }
}
