/*
 * Shows the item a converter is working on and a fill bar of its progress, redrawn from the
 * converter's work status on every update. SetStatusData binds the converter, and until then
 * Refresh does nothing. Subclasses override GetStatus to show a different item and progress, as
 * the fuel widget does.
 */
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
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
            ItemBase item;
            float progress;
            GetStatus(_startable.GetWorkStatus(), out item, out progress);
            ItemIcon.enabled = item != null;
            // With no item the icon is hidden and the bar is emptied, so a finished conversion
            // leaves no stale picture.
            ProgressSprite.fillAmount = item != null ? progress : 0f;
            if (item != null)
            {
                ItemIcon.spriteName = item.Icon;
            }
        }

        protected virtual void GetStatus(ItemProcessStatus status, out ItemBase item, out float progress)
        {
            item = status.ItemProcessing;
            // A full time of zero or less gives 0 instead of dividing by it. 3 of 12 seconds gives
            // 0.25.
            progress = status.FullResourceConversionTime > 0
                ? status.CurrentResourceConversionTime / status.FullResourceConversionTime
                : 0f;
        }
    }
}
