namespace Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerActions
{
    /// <summary> Bow shot: the arrow is released at OnAttackTime. </summary>
    public class BowAttack : BasePlayerAction
    {
        public BowAttack() : base(0.5f, 1f) { }
    }
}
