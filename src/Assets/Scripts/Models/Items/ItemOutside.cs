/*
 * Builds a decor item model from a JSON object. The constructor fixes the craft category to Decor.
 * The static GetModel factory then reads names, display strings, prefab and template prefab,
 * price, crafting, condition and recipe fields, passing an empty string, 0 or false as the
 * fallback for each lookup. Callers get a populated instance and do not set its fields themselves.
 */
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    public class ItemOutside : ItemBase
    {
        public string Prefab;
        public string TemplatePrefab;

        public ItemOutside() : base(null)
        {
            CraftCategory = CraftCategory.Decor;
        }

        public static ItemOutside GetModel(JSONObject jsonObj)
        {
            var itemOutside = new ItemOutside()
                                  {
                                      Names = jsonObj.GetListStringField("names"),
                                      LocalizedName = jsonObj.GetStringField("localized_name", string.Empty),
                                      Icon = jsonObj.GetStringField("icon", string.Empty),
                                      Prefab = jsonObj.GetStringField("prefab", string.Empty),
                                      TemplatePrefab = jsonObj.GetStringField("template_prefab", string.Empty),
                                  };
            // localized_type is copied only when non-empty, so a missing or empty key leaves
            // LocalizedType at its value after construction.
            string localizedType = jsonObj.GetStringField("localized_type", string.Empty);
            if (!string.IsNullOrEmpty(localizedType))
                itemOutside.LocalizedType = localizedType;

            // The price is wrapped in a LockedInt rather than kept as a plain int; a missing
            // shop_price gives 0.
            itemOutside.ShopPrice = new LockedInt { Value = jsonObj.GetIntField("shop_price", 0) };
            itemOutside.CraftTime = jsonObj.GetFloatField("craft_time", 0F);
            itemOutside.CraftPointsToLearn = jsonObj.GetFloatField("craft_points_to_learn", 0F);
            itemOutside.MaxConditionPoints = jsonObj.GetFloatField("max_condition_points", 0);
            itemOutside.NeedWorkbench = jsonObj.GetBoolField("need_workbench", false);
            itemOutside.Recipe = jsonObj.GetDictStringInt("recipe");

            return itemOutside;
        }
    }
}
