using Assets.Scripts.Controllers.MainManagers.ModelsManager;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Models.FactoryManager
{
    // Looks item models up by any of their names. The models are shared: what belongs to one copy of an item
    // (amount, condition, ammo, fluid) lives in its ItemHolder.
    public static class ItemBasePool
    {
        public static ItemBase GetItem(string name)
        {
            ItemBase item;
            if (ModelsData.AllItems.TryGetValue(name, out item))
                return item;

            ItemShopPackageOfItems package;
            if (ModelsData.ShopItems.TryGetValue(name, out package))
                return package;

            return null;
        }
    }
}
