/*
 * Blueprint item definition, parsed from JSON by GetModel. Its one extra string field, Item, is
 * read from "item". No recipe, prefab or craft values are read, so those ItemBase fields keep
 * their initial values. CraftCategory is set to Common in the constructor and left alone by the
 * initializer.
 */
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    public class ItemBlueprint : ItemBase
    {
        public string Item;

        public ItemBlueprint() : base()
        {
            CraftCategory = CraftCategory.Common;
        }

        public static ItemBlueprint GetModel(JSONObject jsonObj)
        {
            var itemBlueprint = new ItemBlueprint
            {
                Names = jsonObj.GetListStringField("names"),
                LocalizedName = jsonObj.GetStringField("localized_name", string.Empty),
                Icon = jsonObj.GetStringField("icon", string.Empty),
                ShopPrice = new LockedInt { Value = jsonObj.GetIntField("shop_price", 0) },
                IsStackable = jsonObj.GetBoolField("is_stackable", false),
                MaxInSlot = jsonObj.GetIntField("max_in_slot", 0),
                Item = jsonObj.GetStringField("item", string.Empty),
            };
            // As in the other factories, LocalizedType changes only when the read string is
            // non-empty; otherwise it stays null.
            string localizedType = jsonObj.GetStringField("localized_type", string.Empty);
            if (!string.IsNullOrEmpty(localizedType))
                itemBlueprint.LocalizedType = localizedType;

            return itemBlueprint;
        }
    }
}
