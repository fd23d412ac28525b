/*
 * Construction plan item definition, parsed from JSON by GetModel, which adds BaseBuilding from
 * "base_building". No stacking fields are read, so IsStackable stays false and MaxInSlot keeps
 * ItemBase's 1. No prefab is read either, so Prefab stays null.
 */
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    public class ItemConstructionPlan : ItemBase
    {
        public string BaseBuilding;

        /// <summary>
        /// CraftCategory is set to Common here, and GetModel never changes it.
        /// </summary>
        public ItemConstructionPlan() : base()
        {
            CraftCategory = CraftCategory.Common;
        }

        public static ItemConstructionPlan GetModel(JSONObject jsonObj)
        {
            var itemPlan = new ItemConstructionPlan
            {
                Names = jsonObj.GetListStringField("names"),
                LocalizedName = jsonObj.GetStringField("localized_name", string.Empty),
                Icon = jsonObj.GetStringField("icon", string.Empty),
                ShopPrice = new LockedInt { Value = jsonObj.GetIntField("shop_price", 0) },
                CraftTime = jsonObj.GetFloatField("craft_time", 0F),
                CraftPointsToLearn = jsonObj.GetFloatField("craft_points_to_learn", 0F),
                NeedWorkbench = jsonObj.GetBoolField("need_workbench", false),
                Recipe = jsonObj.GetDictStringInt("recipe"),
                BaseBuilding = jsonObj.GetStringField("base_building", string.Empty),
            };
            // LocalizedType is overwritten only by a non-empty string; otherwise it stays null.
            string localizedType = jsonObj.GetStringField("localized_type", string.Empty);
            if (!string.IsNullOrEmpty(localizedType))
                itemPlan.LocalizedType = localizedType;

            return itemPlan;
        }
    }
}
