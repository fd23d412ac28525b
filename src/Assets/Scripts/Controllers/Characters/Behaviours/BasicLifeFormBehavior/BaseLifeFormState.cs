/*
 * Base of life form states: each holds the life form it drives. SetState calls Enter once, and
 * Update runs every frame.
 */
namespace Assets.Scripts.Controllers.Characters.Behaviours.BasicLifeFormBehavior
{
    public abstract class BaseLifeFormState
    {
        protected readonly BasicLifeForm LifeForm;

        protected BaseLifeFormState(BasicLifeForm lifeForm)
        {
            LifeForm = lifeForm;
        }

        public abstract void Enter();

        public abstract void Update();
    }
}
