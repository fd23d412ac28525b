/*
 * During initialize, binds each life-stat HUD view to the matching stat on the current level's
 * player. The oxygen view takes the whole player because it polls the stat itself.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiPlayerLifeStatsView : UiBaseWidget
    {
        // Unity references
        public UiChangingStatView HealthView;
        public UiChangingStatView HungerView;
        public UiChangingStatView ThirstView;
        public UiChangingStatView SleepView;
        public UiOxygenLevelView OxygenLevelView;

        protected override void OnInitialize()
        {
            var player = GameManager.LevelManager.Player;
            HealthView.Init(player.PlayerStatsController.Health);
            HungerView.Init(player.PlayerStatsController.Hunger);
            ThirstView.Init(player.PlayerStatsController.Thirst);
            // SleepView is bound to the Infection stat.
            SleepView.Init(player.PlayerStatsController.Infection);
            OxygenLevelView.Init(player);
        }
    }
}
