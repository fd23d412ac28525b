using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    // A panel of an object that converts items (campfire, furnace, well), shown beside the player's inventory.
    public abstract class ItemConvertPanel : UiBasePanelView
    {
        public abstract void StartConvert(GameObject go);

        public abstract void StopConvert(GameObject go);

        public abstract void SetConverterObject(IStartable mainObject);

        public abstract void SetInventories(Inventory fuelInventory, Inventory inputInventory, Inventory outputInventory);

        public abstract void Refresh();
    }
}
