/*
 * Holds one PassingAirplane, initialises it in night mode with the game manager, and starts its
 * flight with an optional reward level.
 */
namespace Assets.Scripts.Controllers.World.Airplanes
{
    public class PassingAirplaneManager : UnityEngine.MonoBehaviour
    {
        public PassingAirplane AirplaneModel;

        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;

            AirplaneModel.Init(_gameManager, true);
        }

        public void ActivateAirplane(int maxRewardLevel = 0)
        {
            AirplaneModel.StartFlight(maxRewardLevel);
        }
    }
}
