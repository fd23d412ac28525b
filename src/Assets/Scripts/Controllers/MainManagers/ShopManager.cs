/*
 * Sets up the shop's in-app purchase controller and rewarded ad player when Initialize is called.
 * An in-app controller already in the scene is reused, and otherwise one is added to a new child
 * object; the ad player must already exist in the scene.
 */
using Assets.Scripts.Controllers.MainManagers.InApps;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers
{
    public class ShopManager : MonoBehaviour
    {
        public OihInAppController InAppController { get; private set; }
        public RewardedVideoPlayer AdPlayer { get; private set; }
        
        private GameManager _gameManager;
        
        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            var shopScripts = new GameObject("ShopScripts");
            shopScripts.transform.parent = this.gameObject.transform;
            
            // The ShopScripts child is created even when a controller is found in the scene, and
            // in that case it stays empty.
            InAppController = FindObjectOfType<OihInAppController>();
            if(InAppController == null)
            {
                InAppController = shopScripts.AddComponent<OihInAppController>();
            }
            InAppController.Init(_gameManager);

            AdPlayer = FindObjectOfType<RewardedVideoPlayer>();
            AdPlayer.Initialize(_gameManager);
        }
    }
}
