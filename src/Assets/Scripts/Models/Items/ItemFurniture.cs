/*
 * Builds a piece of ground-placed furniture from one JSON record, filed under the Decor craft
 * category. It also reads whether the furniture holds an inventory and how many slots it has.
 */
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    public class ItemFurniture : ItemGroundPlaced
    {
        /// <summary>
        /// Both inventory values are read independently, so a record may give slots while
        /// have_inventory is false. This class does not reconcile them.
        /// </summary>
        public bool HaveInventory;
        public int InventorySlots;

        public ItemFurniture()
        {
            CraftCategory = CraftCategory.Decor;
        }

        /// <summary>
        /// Follows the same field order as the other placed items, then adds the two inventory
        /// fields after the recipe.
        /// </summary>
        public static ItemFurniture GetModel(JSONObject jsonObj)
        {
            var item = new ItemFurniture();

            item.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            item.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name");
            item.Icon = MyJsonHelper.GetStringField(jsonObj, "icon");
            item.Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab");
            item.TemplatePrefab = MyJsonHelper.GetStringField(jsonObj, "template_prefab");
            // LocalizedType changes only when the record gives a non-empty value.
            string loactype = MyJsonHelper.GetStringField(jsonObj, "localized_type");
            if (!string.IsNullOrEmpty(loactype))
                item.LocalizedType = loactype;
            item.ShopPrice = new LockedInt();
            item.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price");

            item.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time");
            item.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn");
            item.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points");
            item.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench");
            item.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");
            item.HaveInventory = MyJsonHelper.GetBoolField(jsonObj, "have_inventory");
            item.InventorySlots = MyJsonHelper.GetIntField(jsonObj, "inventory_slots");

            return item;
        }
    }
}
