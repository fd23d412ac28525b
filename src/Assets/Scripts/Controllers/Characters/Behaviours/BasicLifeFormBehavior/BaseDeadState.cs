namespace Assets.Scripts.Controllers.Characters.Behaviours.BasicLifeFormBehavior
{
    // The body stays where it fell until its habitat is deactivated.
    public class BaseDeadState : BaseLifeFormState
    {
        public BaseDeadState(BasicLifeForm lifeForm) : base(lifeForm)
        {
        }

        public override void Enter()
        {
            if (LifeForm.NavigationAgent != null)
            {
                LifeForm.NavigationAgent.SetMoveSpeed(0);
            }

            LifeForm.PlayAnimation("Death");
        }

        public override void Update()
        {
        }
    }
}
