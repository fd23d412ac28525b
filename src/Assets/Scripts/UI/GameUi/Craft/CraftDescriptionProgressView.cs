/*
 * Progress bar and remaining-time label for the player's current craft. OnInitialize caches the
 * player's craft controller, and every update reads progress and remaining time from that
 * controller's current craft. When no craft is running, the sprite and label keep their last
 * values.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.UI.GameUi.HUD;
using Assets.Scripts.UI.UiHelpScripts;

namespace Assets.Scripts.UI.GameUi.Craft
{
    public class CraftDescriptionProgressView : UiBaseWidget
    {
        public UISprite ProgressSprite;
        public UILabel RemainingTimeLabel;
        private PlayerCraftController _craftController;
        private bool _isEnabled;

        protected override void OnInitialize()
        {
            _craftController = GameManager.LevelManager.Player.CraftController;
        }

        public void Enable(bool isEnabled)
        {
            _isEnabled = isEnabled;
            // Only the sprite is toggled here, so the remaining-time label stays enabled whatever
            // is passed.
            ProgressSprite.enabled = _isEnabled;
        }

        protected override void OnUpdate(float timeDelta)
        {
            if (_craftController.CurrentCraft == null) return;
            ProgressSprite.fillAmount = _craftController.CurrentCraft.GetTotalProgress();
            var time = _craftController.CurrentCraft.GetRemainingTime();
            RemainingTimeLabel.text = GameHelper.GetLocalizedTimeSpan(time);
        }
    }
}
