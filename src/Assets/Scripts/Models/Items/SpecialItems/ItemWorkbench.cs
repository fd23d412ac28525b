/*
 * Builds a workbench item model from JSON in the Common craft category, deriving directly from
 * ItemBase. GetModel reads display, prefab and template prefab strings, price, crafting data,
 * condition points and recipe. It also reads whether the bench has its own inventory and how many
 * slots that inventory has.
 */
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items.SpecialItems
{
    public class ItemWorkbench : ItemBase
    {
        public string Prefab;
        public string TemplatePrefab;
        /// <summary>
        /// Storage settings: have_inventory defaults to false and inventory_slots to 0, so both
        /// stay off unless the JSON sets them.
        /// </summary>
        public bool HaveInventory;
        public int InventorySlots;

        public ItemWorkbench() : base(null)
        {
            CraftCategory = CraftCategory.Common;
        }

        public static ItemWorkbench GetModel(JSONObject jsonObj)
        {
            var itemWorkbench = new ItemWorkbench()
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
                HaveInventory = jsonObj.GetBoolField("have_inventory", false),
                InventorySlots = jsonObj.GetIntField("inventory_slots", 0)
            };
            return itemWorkbench;
        }
    }
}
