/*
 * Builds a liquid item from one JSON record using only the shared fields. Its constructor sets no
 * craft or item category, so those keep the base defaults.
 */
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    public class ItemLiquid : ItemBase
    {
        public ItemLiquid() : base()
        {
        }

        /// <summary>
        /// Reads no prefab and no type-specific value. Each call returns a new instance whose name,
        /// icon, price, crafting and condition fields come from the record.
        /// </summary>
        public static ItemLiquid GetModel(JSONObject jsonObj)
        {
            var item = new ItemLiquid();

            item.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            item.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name");
            item.Icon = MyJsonHelper.GetStringField(jsonObj, "icon");
            string loactype = MyJsonHelper.GetStringField(jsonObj, "localized_type");
            if (!string.IsNullOrEmpty(loactype))
                item.LocalizedType = loactype;
            // ShopPrice is replaced with a new LockedInt on every build.
            item.ShopPrice = new LockedInt();
            item.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price");

            item.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time");
            item.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn");
            item.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points");
            item.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench");
            item.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");

            return item;
        }
    }
}
