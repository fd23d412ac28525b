/*
 * Builds a keycard item from one JSON record in the Common craft category. GetModel always marks
 * the result as unbreakable.
 */
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    public class ItemKeycard : ItemBase
    {
        /// <summary>
        /// Declared here rather than inherited from a placed base. GetModel reads neither this nor
        /// TemplatePrefab, so both stay null after it runs.
        /// </summary>
        public string Prefab;
        public string TemplatePrefab;

        public ItemKeycard() : base()
        {
            CraftCategory = CraftCategory.Common;
        }

        public static ItemKeycard GetModel(JSONObject jsonObj)
        {
            var item = new ItemKeycard();

            item.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            item.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name");
            item.Icon = MyJsonHelper.GetStringField(jsonObj, "icon");
            // The price is wrapped in a new LockedInt before its value is set.
            item.ShopPrice = new LockedInt();
            item.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price");
            string loactype = MyJsonHelper.GetStringField(jsonObj, "localized_type");
            if (!string.IsNullOrEmpty(loactype))
                item.LocalizedType = loactype;

            item.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time");
            item.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn");
            item.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points");
            item.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench");
            item.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");
            // Set after all fields are read, so no value in the record can make a keycard
            // breakable.
            item.IsBreakable = false;

            return item;
        }
    }
}
