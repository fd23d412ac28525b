/*
 * Shows the world's game clock while its root is active in the hierarchy. Refresh looks up the
 * time controller lazily and formats hours and minutes.
 */
using UnityEngine;
using Assets.Scripts.Controllers.World;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiGameTimeWidget : UiBaseWidget
    {
        public UILabel TimeLabel;

        private GameTimeController _gameTime;

        private void Update()
        {
            if (Root.activeInHierarchy)
            {
                Refresh();
            }
        }

        public void Refresh()
        {
            if (_gameTime != null)
            {
                // Minutes under 10 get a leading zero and hours are not padded, e.g. 7 h 5 min
                // shows "7 : 05".
                TimeLabel.text = _gameTime.Hours + " : "+(_gameTime.Minutes >= 10 ? string.Empty : "0") + _gameTime.Minutes;
            }
            else if (GameManager.LevelManager != null && GameManager.LevelManager.WorldController != null)
            {
                _gameTime = GameManager.LevelManager.WorldController.GameTimeController;
            }
        }
    }
}
