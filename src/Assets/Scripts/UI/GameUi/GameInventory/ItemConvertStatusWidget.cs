using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.GameUi.HUD;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    // Shows the item being converted and how far its conversion is.
    public class ItemConvertStatusWidget : UiBaseWidget
    {
        public UISprite ItemIcon;
        public UISprite ProgressSprite;

        private IStartable _startable;

        public void SetStatusData(IStartable startable)
        {
            _startable = startable;
            Refresh();
        }

        protected override void OnUpdate(float timeDelta)
        {
            Refresh();
        }

        private void Refresh()
        {
            if (_startable == null)
            {
                return;
            }
            ItemProcessStatus status = _startable.GetWorkStatus();
            ItemIcon.enabled = status.ItemProcessing != null;
            if (status.ItemProcessing == null)
            {
                ProgressSprite.fillAmount = 0f;
                return;
            }
            ItemIcon.spriteName = status.ItemProcessing.Icon;
            ProgressSprite.fillAmount = status.FullResourceConversionTime > 0
                ? status.CurrentResourceConversionTime / status.FullResourceConversionTime
                : 0f;
        }
    }
}
