/*
 * Convertor item definition, parsed from JSON by GetModel. It derives from ItemGroundPlaced.
 * TemplatePrefab is inherited through that class, since neither this class nor ItemBase declares
 * it. No stacking fields are read, so MaxInSlot stays at ItemBase's 1 and IsStackable stays false.
 */
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    public class ItemConvertor : ItemGroundPlaced
    {
        /// <summary>
        /// Sets CraftCategory to Common before GetModel's initializer runs; the initializer leaves
        /// it unchanged.
        /// </summary>
        public ItemConvertor() : base()
        {
            CraftCategory = CraftCategory.Common;
        }

        public static ItemConvertor GetModel(JSONObject jsonObj)
        {
            var itemConvertor = new ItemConvertor
            {
                Names = jsonObj.GetListStringField("names"),
                LocalizedName = jsonObj.GetStringField("localized_name", string.Empty),
                Icon = jsonObj.GetStringField("icon", string.Empty),
                Prefab = jsonObj.GetStringField("prefab", string.Empty),
                TemplatePrefab = jsonObj.GetStringField("template_prefab", string.Empty),
                ShopPrice = new LockedInt { Value = jsonObj.GetIntField("shop_price", 0) },
                CraftTime = jsonObj.GetFloatField("craft_time", 0F),
                CraftPointsToLearn = jsonObj.GetFloatField("craft_points_to_learn", 0F),
                MaxConditionPoints = jsonObj.GetFloatField("max_condition_points", 0),
                NeedWorkbench = jsonObj.GetBoolField("need_workbench", false),
                Recipe = jsonObj.GetDictStringInt("recipe"),
            };
            // LocalizedType changes only when the read string is non-empty; otherwise it stays
            // null.
            string localizedType = jsonObj.GetStringField("localized_type", string.Empty);
            if (!string.IsNullOrEmpty(localizedType))
                itemConvertor.LocalizedType = localizedType;

            return itemConvertor;
        }
    }
}
