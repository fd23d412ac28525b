/*
 * Displays one upgradable player stat as an icon, a localised title, a level, current/max points
 * and a progress fill. Initialize stores the stat and draws it once. UpdateView can be called
 * again later to redraw from the same stat.
 */
using Assets.Scripts.Models.PlayerStats;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameWidgets
{
    public class UpgradableStatView : MonoBehaviour
    {
        public UISprite StatIcon;
        public UILabel StatTitle;
        public UILabel StatLevelInfo;
        public UILabel StatProgressInfo;
        public UISprite StatProgressSprite;

        private PlayerStatUpgradable _stat;

        public void Initialize(PlayerStatUpgradable stat)
        {
            _stat = stat;
            UpdateView();
        }

        public void UpdateView()
        {
            StatIcon.spriteName = _stat.StatIcon;
            StatTitle.text = Localization.Get(_stat.StatNameLocalized);
            // LevelId is shown plus one, so an id of 0 reads as level 1.
            StatLevelInfo.text = Localization.Get("ui-level") + " " + (_stat.CurrentLevel.LevelId + 1);
            StatProgressInfo.text = GetStatProgressString();
            StatProgressSprite.fillAmount = _stat.GetProgressToNextLevel();
        }

        private string GetStatProgressString()
        {
            // Both values use the "0" format, so 42.7 of 100 shows as "43/100".
            return _stat.CurrentValue.ToString("0") +
                   "/" +
                   _stat.CurrentLevel.MaxPointsValue.ToString("0");
        }
    }
}
