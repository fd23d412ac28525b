/*
 * Shows an oxygen gauge only while the player's O2 is below 100, polling the stat every frame once
 * Init has supplied the player. The _enabled flag mirrors RootObj's active state, so SetActive is
 * called only on transitions and not every frame.
 */
using UnityEngine;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.PlayerStats;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiOxygenLevelView : MonoBehaviour
    {
            // Unity references
        public GameObject RootObj;
        public UILabel O2LevelLabel;
        public UISprite StateSprite;

            // private local variables
            private PlayerViewController _playerViewController;
            private bool _enabled;

            /// <summary>
            /// The gauge starts hidden. Until this runs, Update returns at once.
            /// </summary>
            public void Init(PlayerViewController playerVC)
            {
                _playerViewController = playerVC;
                _enabled = false;
                RootObj.SetActive(false);
            }

            private void Update()
            {
                if (_playerViewController == null)
                {
                    return;
                }

                var playerO2 = _playerViewController.PlayerStatsController.O2Level;

                // The threshold is the fixed value 100, not MaxValue.
                if (playerO2.CurrentValue < 100)
                {
                    if (!_enabled)
                    {
                        _enabled = true;
                        RootObj.SetActive(true);
                    }

                    // Format "0" rounds to a whole number. For example, 57.6 of 100 shows "58 /
                    // 100" while the fill is 0.576.
                    O2LevelLabel.text = playerO2.CurrentValue.ToString("0") + " / " + playerO2.MaxValue.ToString("0");
                    StateSprite.fillAmount = playerO2.CurrentValue / playerO2.MaxValue;
                }
                else if (_enabled)
                {
                    _enabled = false;
                    RootObj.SetActive(false);
                }
            }
    }
}
