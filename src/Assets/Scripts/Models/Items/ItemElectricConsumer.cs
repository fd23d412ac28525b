/*
 * Builds the model of an item that draws electric power from one JSON record, reading each field
 * through MyJsonHelper. Power holds the amount of power it takes in.
 */
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    public class ItemElectricConsumer : ItemGroundPlaced
    {
        /// <summary>
        /// Input amount of power
        /// </summary>
        public int Power;

        /// <summary>
        /// Every electric consumer is crafted in the Common category; GetModel does not change it.
        /// </summary>
        public ItemElectricConsumer()
        {
            CraftCategory = CraftCategory.Common;
        }

        public static ItemElectricConsumer GetModel(JSONObject jsonObj)
        {
            var item = new ItemElectricConsumer();

            item.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            item.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name");
            item.Icon = MyJsonHelper.GetStringField(jsonObj, "icon");
            item.Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab");
            item.TemplatePrefab = MyJsonHelper.GetStringField(jsonObj, "template_prefab");
            // Only a non-empty localized_type replaces the LocalizedType set in the base class.
            string loactype = MyJsonHelper.GetStringField(jsonObj, "localized_type");
            if (!string.IsNullOrEmpty(loactype))
                item.LocalizedType = loactype;
            // A new LockedInt is made first, because the price is stored through its Value.
            item.ShopPrice = new LockedInt();
            item.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price");

            item.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time");
            item.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn");
            item.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points");
            item.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench");
            // Power is read as a whole number of the power it takes in.
            item.Power = MyJsonHelper.GetIntField(jsonObj, "power");
            item.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");

            return item;
        }
    }
}
