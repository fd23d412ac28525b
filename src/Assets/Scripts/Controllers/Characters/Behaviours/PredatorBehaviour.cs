namespace Assets.Scripts.Controllers.Characters.Behaviours
{
    // Wanders in its habitat, chases and attacks the player who comes near.
    public class PredatorBehaviour : BasicLifeFormBehaviour
    {
        private readonly PredatorAnimal _predator;

        public PredatorBehaviour(PredatorAnimal predator)
        {
            _predator = predator;
        }

        public override void Activate()
        {
            SetState(new PredatorWanderState(_predator));
        }
    }
}
