/*
 * Builds a spare-part item model from JSON in the Common craft category. GetModel reads display
 * fields and price first. It then reads crafting time, learning cost, condition points, workbench
 * flag and recipe, and marks every part as breakable.
 */
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    public class ItemSparePart : ItemBase
    {
        public string Prefab;
        public string TemplatePrefab;

        public ItemSparePart() : base(null)
        {
            CraftCategory = CraftCategory.Common;
        }

        public static ItemSparePart GetModel(JSONObject jsonObj)
        {
            var itemSparePart = new ItemSparePart()
            {
                Names = jsonObj.GetListStringField("names"),
                LocalizedName = jsonObj.GetStringField("localized_name", string.Empty),
                Icon = jsonObj.GetStringField("icon", string.Empty),
                ShopPrice = new LockedInt { Value = jsonObj.GetIntField("shop_price", 0) },
            };
            string localizedType = jsonObj.GetStringField("localized_type", string.Empty);
            if (!string.IsNullOrEmpty(localizedType))
                itemSparePart.LocalizedType = localizedType;

            itemSparePart.CraftTime = jsonObj.GetFloatField("craft_time", 0F);
            itemSparePart.CraftPointsToLearn = jsonObj.GetFloatField("craft_points_to_learn", 0F);
            // max_condition_points falls back to 0 when absent.
            itemSparePart.MaxConditionPoints = jsonObj.GetFloatField("max_condition_points", 0);
            itemSparePart.NeedWorkbench = jsonObj.GetBoolField("need_workbench", false);
            itemSparePart.Recipe = jsonObj.GetDictStringInt("recipe");
            // IsBreakable is fixed to true for every spare part, whatever the JSON says.
            itemSparePart.IsBreakable = true;

            return itemSparePart;
        }
    }
}
