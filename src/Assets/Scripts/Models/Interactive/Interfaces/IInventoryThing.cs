/*
 * Things that hold inventories, read and replaced as one whole list.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.InventoryData;

namespace Assets.Scripts.Models.Interactive.Interfaces
{
    public interface IInventoryThing
    {
        List<Inventory> GetInventoryList();
        void SetInventoryList(List<Inventory> inventoryList);
    }
}
