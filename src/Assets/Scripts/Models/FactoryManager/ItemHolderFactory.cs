using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;

namespace Assets.Scripts.Models.FactoryManager
{
    // Makes the holders (one copy of an item with its amount, condition, ammo and fluid) of the shared item models.
    public static class ItemHolderFactory
    {
        // An unknown item name gives no holder.
        public static ItemHolder GetItem(string itemName, int amount = 1)
        {
            var item = ItemBasePool.GetItem(itemName);
            return item != null ? CreateItemHolder(item, amount) : null;
        }

        public static ItemHolder GetItem(ItemHolderSaveModel saveModel)
        {
            return new ItemHolder(saveModel);
        }

        // A new copy is in full condition, empty of ammo and fluid.
        public static ItemHolder CreateItemHolder(ItemBase item, int amount)
        {
            return new ItemHolder(item, amount, 0, item.IsBreakable ? item.MaxConditionPoints : -1.0f);
        }
    }
}
