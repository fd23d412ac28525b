/*
 * Clothing item definition, parsed from JSON by GetModel, which adds a WearPoint. Neither
 * "max_in_slot" nor "is_stackable" is read, so MaxInSlot stays 1 and IsStackable stays false.
 */
using System;
using Assets.Scripts.Models.Items.ItemFactory;
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    public class ItemClothing : ItemBase
    {
        public WearPoint WearPointType;

        public ItemClothing() : base()
        {
            CraftCategory = CraftCategory.Common;
        }

        public static ItemClothing GetModel(JSONObject jsonObj)
        {
            var itemClothing = new ItemClothing
            {
                Names = jsonObj.GetListStringField("names"),
                LocalizedName = jsonObj.GetStringField("localized_name", string.Empty),
                Icon = jsonObj.GetStringField("icon", string.Empty),
                Prefab = jsonObj.GetStringField("prefab", string.Empty),
                ShopPrice = new LockedInt { Value = jsonObj.GetIntField("shop_price", 0) },
                CraftTime = jsonObj.GetFloatField("craft_time", 0F),
                CraftPointsToLearn = jsonObj.GetFloatField("craft_points_to_learn", 0F),
                NeedWorkbench = jsonObj.GetBoolField("need_workbench", false),
                Recipe = jsonObj.GetDictStringInt("recipe"),
            };
            // LocalizedType is set only for a non-empty string; otherwise it stays null.
            string localizedType = jsonObj.GetStringField("localized_type", string.Empty);
            if (!string.IsNullOrEmpty(localizedType))
                itemClothing.LocalizedType = localizedType;

            WearPoint wearPoint;
            // The parse ignores case, so "feet" gives Feet. A numeric string such as "1" also
            // parses, giving Body. On failure, including an empty string, WearPointType keeps its
            // zero value, Head.
            if (Enum.TryParse(jsonObj.GetStringField("wear_point_type", string.Empty), true, out wearPoint))
                itemClothing.WearPointType = wearPoint;

            return itemClothing;
        }
    }
}
