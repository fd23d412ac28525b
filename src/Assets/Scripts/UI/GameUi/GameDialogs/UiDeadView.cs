/*
 * Death dialog with two ways back into play. A paid respawn costs 150 coins; the other option
 * loads the last save. A successful respawn restores the previous screen mode, clears the dead
 * flag, raises stats, locks movement and plays the respawn animation before closing. If the player
 * cannot pay, only a not-enough-coins message is logged and the dialog stays open.
 */
namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    using Controllers.Characters.PlayerControllers;
    using UI.UiBaseControllers;
    using UnityEngine;

    public class UiDeadView : UiBaseDialogView
    {
        public GameObject LoadLastSaveButton;
        public GameObject RespawnNowButton;

        protected override void OnInitialize()
        {
            UIEventListener.Get(LoadLastSaveButton).onClick += OnLoadClicked;
            UIEventListener.Get(RespawnNowButton).onClick += OnRespawnNowClicked;
        }

        private void OnRespawnNowClicked(GameObject go)
        {
            PlayerViewController player = GameManager.LevelManager.Player;
            // Restoring the player happens only when PayPrice reports success.
            if (GameManager.GameMoney.PayPrice(150))
            {
                player.PlayerUiController.GameScreenView.SetScreenMode(player.PlayerUiController.GameScreenView.PreviousScreenMode);
                player.PlayerStatsController.IsDead = false;
                RecoverStats(player);
                player.PlayerMovementController.Locked = true;
                player.PlayerCameraFxController.ShowRespawnAnimation();
                Close();
            }
            else
            {
                player.PlayerUiController.ShowLogText(Localization.Get("ui-not_enough_coins"));
            }
        }

        /// <summary>
        /// UpdateStat receives an amount to add. Health always gains 50. Infection is raised to at
        /// least 10, and hunger, thirst and O2 to at least 50. For example, Hunger 20 gets 30 added
        /// and becomes 50, while Hunger 70 is untouched.
        /// </summary>
        private void RecoverStats(PlayerViewController player)
        {
            PlayerStatsController statsController = player.PlayerStatsController;
            statsController.Health.UpdateStat(50);
            if (statsController.Infection.CurrentValue < 10)
            {
                statsController.Infection.UpdateStat(10 - statsController.Infection.CurrentValue);
            }
            if (statsController.Hunger.CurrentValue < 50)
            {
                statsController.Hunger.UpdateStat(50 - statsController.Hunger.CurrentValue);
            }
            if (statsController.Thirst.CurrentValue < 50)
            {
                statsController.Thirst.UpdateStat(50 - statsController.Thirst.CurrentValue);
            }
            if (statsController.O2Level.CurrentValue < 50)
            {
                statsController.O2Level.UpdateStat(50 - statsController.O2Level.CurrentValue);
            }
        }
    

        private void OnLoadClicked(GameObject go)
        {   
            GameManager.DisplayManager.LoaderScreen.Show();
            GameManager.DisplayManager.LoaderScreen.ShowPlayerId(GameManager.GameServerApi.User.UserName);
            GameManager.DataManager.SaveLoadManager.LoadGame();
            // Both the current screen and this dialog are closed after the load is started.
            CurrentScreen.Close();
            Close();
        }

        private void CloseWindow(GameObject go)
        {
            Close();
        }
    }
}
