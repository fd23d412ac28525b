using Assets.Scripts.Controllers.Characters.Behaviours.BasicLifeFormBehavior;

namespace Assets.Scripts.Controllers.Characters.Behaviours
{
    // A life form's state machine: the current state is updated by the life form each frame.
    public abstract class BasicLifeFormBehaviour
    {
        public BaseLifeFormState CurrentState { get; private set; }

        public void SetState(BaseLifeFormState state)
        {
            CurrentState = state;
            CurrentState.Enter();
        }

        // Starts the behaviour once the life form is placed in its habitat.
        public abstract void Activate();
    }
}
