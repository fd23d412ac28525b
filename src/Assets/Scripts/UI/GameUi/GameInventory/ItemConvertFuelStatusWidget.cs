using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.GameUi.HUD;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    // Shows the burning fuel item and how much of it is left.
    public class ItemConvertFuelStatusWidget : UiBaseWidget
    {
        public UISprite FuelIcon;
        public UISprite FuelLeftSprite;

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
            FuelIcon.enabled = status.ItemFuel != null;
            if (status.ItemFuel == null)
            {
                FuelLeftSprite.fillAmount = 0f;
                return;
            }
            FuelIcon.spriteName = status.ItemFuel.Icon;
            FuelLeftSprite.fillAmount = status.FullFuelBurnTime > 0
                ? 1f - status.CurrentFuelBurnTime / status.FullFuelBurnTime
                : 0f;
        }
    }
}
