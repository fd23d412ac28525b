using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    // Shows the burning fuel item and how much of it is left.
    public class ItemConvertFuelStatusWidget : ItemConvertStatusWidget
    {
        protected override void GetStatus(ItemProcessStatus status, out ItemBase item, out float progress)
        {
            item = status.ItemFuel;
            progress = status.FullFuelBurnTime > 0 ? 1f - status.CurrentFuelBurnTime / status.FullFuelBurnTime : 0f;
        }
    }
}
