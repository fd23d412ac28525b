/*
 * Builds a seed item model from JSON. The constructor sets ItemCategory to Seeds instead of a
 * craft category. GetModel reads no crafting fields; it fills display strings, BasePlant, price
 * and stacking limits, with empty-string, 0 or false fallbacks.
 */
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    public class ItemSeed : ItemBase
    {
        /// <summary>
        /// Plant reference read from "base_plant"; empty string when the key is absent.
        /// </summary>
        public string BasePlant;

        public ItemSeed() : base(null)
        {
            ItemCategory = ItemCategory.Seeds;
        }

        public static ItemSeed GetModel(JSONObject jsonObj)
        {
            var itemSeed = new ItemSeed()
                                   {
                                       Names = jsonObj.GetListStringField("names"),
                                       LocalizedName = jsonObj.GetStringField("localized_name", string.Empty),
                                       Icon = jsonObj.GetStringField("icon", string.Empty),
                                       BasePlant = jsonObj.GetStringField("base_plant", string.Empty),
                                   };
            // LocalizedType is overwritten only by a non-empty value.
            string localizedType = jsonObj.GetStringField("localized_type", string.Empty);
            if (!string.IsNullOrEmpty(localizedType))
                itemSeed.LocalizedType = localizedType;

            // Price is wrapped in a LockedInt; a missing shop_price gives 0.
            itemSeed.ShopPrice = new LockedInt { Value = jsonObj.GetIntField("shop_price", 0) };
            itemSeed.IsStackable = jsonObj.GetBoolField("is_stackable", false);
            itemSeed.MaxInSlot = jsonObj.GetIntField("max_in_slot", 0);
            return itemSeed;
        }
    }
}
