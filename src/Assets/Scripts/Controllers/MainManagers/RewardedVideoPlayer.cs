using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers.MainManagers.GameReferences;
using RestSharp;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Assets.Scripts.Controllers.MainManagers
{
    public class RewardedVideoPlayer : MonoBehaviour
    {
        [SerializeField]
        private bool testMode;

        [SerializeField]
        private string androidGameId = "YOUR_ANDROID_GAME_ID";

        [SerializeField]
        private string iosGameId = "YOUR_IOS_GAME_ID";

        private GameManager _gameManager;
        private Coroutine _playAdCoroutine;
        private bool _tryingToStartAd;
        private const float WaitForAdTime = 5;
        private const int MoneyToWatch = 15;

        void Start()
        {
            InitializeAds();
        }

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _tryingToStartAd = false;
        }

        private void InitializeAds()
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Advertisement.isSupported && !Advertisement.isInitialized)
            {
                string gameId = null;
#if UNITY_ANDROID
                gameId = androidGameId;
#elif UNITY_IOS
                gameId = iosGameId;
#endif
                Advertisement.Initialize(gameId, testMode);
            }
#endif
        }

        public void PlayAd()
        {
            if (_tryingToStartAd)
            {
                return;
            }

            _tryingToStartAd = true;
            if (!Advertisement.isInitialized)
            {
                InitializeAds();
                _tryingToStartAd = false;
                return;
            }
            _playAdCoroutine = StartCoroutine(PlayAdCoroutine());
        }

        public void StopAd()
        {
            if (_playAdCoroutine != null)
            {
                StopCoroutine(_playAdCoroutine);
            }
            _tryingToStartAd = false;
        }

        private IEnumerator PlayAdCoroutine()
        {
            for (var currentAdWaitTime = 0f; !Advertisement.IsReady() && currentAdWaitTime < WaitForAdTime;
                currentAdWaitTime += 0.1f)
            {
                yield return new WaitForSeconds(0.1f);
            }

            if (Advertisement.IsReady())
            {
                var options = new ShowOptions { resultCallback = VideoAdPlayerHandleShowResult };
                Advertisement.Show(options);
            }
            else
            {
                ShowErrorWindow();
                _tryingToStartAd = false;
            }
        }

        private void ShowErrorWindow()
        {
            var dialogViewParams = new Dictionary<string, object>
            {
                { "text", "ui-ads_not_available" },
                { "title", "ui-warning" }
            };
            _gameManager.DisplayManager.ShowDialogView("WarningDialog", dialogViewParams);
        }
        
        private void VideoAdPlayerHandleShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    var currentGameMoney = _gameManager.GameMoney.GetMoneyAmount();
                    currentGameMoney += MoneyToWatch;
                    _gameManager.GameMoney.WriteMoney(currentGameMoney, MoneyToWatch);
                    break;
                case ShowResult.Skipped:
                    var dialogViewParams = new Dictionary<string, object>
                    {
                        { "text", "ui-ad_was_skipped" },
                        { "title", "ui-warning" }
                    };
                    _gameManager.DisplayManager.ShowDialogView("WarningDialog", dialogViewParams);
                    Debug.Log("The ad was skipped before reaching the end.");
                    break;
                case ShowResult.Failed:
                    ShowErrorWindow();
                    Debug.LogError("The ad failed to be shown.");
                    break;
            }
            
            _gameManager.DataManager.Analytics.LogEvent("Watch video", "Watch video", "Watch video", 1);
        }
    }
}
