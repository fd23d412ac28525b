/*
 * HUD indicator that is visible only while the player has a craft running. Update polls the
 * current craft every frame, shows the widget and starts its animation when a craft appears, and
 * fills the sprite with total progress. When the craft ends it stops the animation and hides the
 * widget, with _enabled making each transition happen once.
 */
using Assets.Scripts.UI.GameUi.HUD;

namespace Assets.Scripts.UI.GameUi.Craft
{
    public class CraftProgressWidget : UiBaseWidget
    {
        public UISprite FillSprite;
        public UnityEngine.Animation CraftAnimation;

        private bool _enabled;

        protected override void OnInitialize()
        {
            _enabled = false;
            Disable();
        }

        void Update ()
        {
            // Frames before Initialize supplies the game manager are skipped.
            if (GameManager == null)
                return;
            var currentCraft = GameManager.LevelManager.Player.CraftController.CurrentCraft;
            if (currentCraft != null)
            {
                if (_enabled == false)
                {
                    Enable();
                    CraftAnimation.Play();
                    _enabled = true;
                }
                FillSprite.fillAmount = currentCraft.GetTotalProgress();
            }
            else if (_enabled)
            {
                CraftAnimation.Stop();
                Disable();
                _enabled = false;
            }
        }
    }
}
