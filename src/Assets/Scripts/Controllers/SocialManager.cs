using Assets.Scripts.Models;
using GooglePlayGames;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Signs in to the social platform (Google Play Games) and holds the achievements and ratings
    /// </summary>
    public class SocialManager : MonoBehaviour
    {
        public AchievementsController AchievementsController { get; private set; }
        public RatingsController RatingsController { get; private set; }

        public void Init(GameManager gameManager)
        {
            PlayGamesPlatform.Activate();
            Social.localUser.Authenticate(success => Debug.Log("Social authentication: " + success));

            AchievementsController = gameObject.AddComponent<AchievementsController>();
            AchievementsController.Init(gameManager);
            RatingsController = new RatingsController(gameManager);
        }
    }
}
