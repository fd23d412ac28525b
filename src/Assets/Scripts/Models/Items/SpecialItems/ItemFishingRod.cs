/*
 * Builds a fishing-rod item model from JSON as an ItemHandy in the Tools craft category. GetModel
 * sets display and prefab strings, price, attack time, crafting time and learning cost, condition
 * points, workbench flag and recipe, all in a single object initializer, with empty-string, 0 or
 * false fallbacks.
 */
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items.SpecialItems
{
    public class ItemFishingRod : ItemHandy
    {
        /// <summary>
        /// Read from attack_time; 0 when the key is absent.
        /// </summary>
        public float AttackTime;

        public ItemFishingRod() : base()
        {
            CraftCategory = CraftCategory.Tools;
        }

        public static ItemFishingRod GetModel(JSONObject jsonObj)
        {
            var itemFishingRod = new ItemFishingRod
            {
                Names = jsonObj.GetListStringField("names"),
                LocalizedName = jsonObj.GetStringField("localized_name", string.Empty),
                LocalizedType = jsonObj.GetStringField("localized_type", string.Empty),
                Icon = jsonObj.GetStringField("icon", string.Empty),
                Prefab = jsonObj.GetStringField("prefab", string.Empty),
                InHandPrefab = jsonObj.GetStringField("in_hand_prefab", string.Empty),
                ShopPrice = new LockedInt() { Value = jsonObj.GetIntField("shop_price", 0) },
                AttackTime = jsonObj.GetFloatField("attack_time", 0F),
                CraftTime = jsonObj.GetFloatField("craft_time", 0F),
                CraftPointsToLearn = jsonObj.GetFloatField("craft_points_to_learn", 0F),
                MaxConditionPoints = jsonObj.GetFloatField("max_condition_points", 0),
                NeedWorkbench = jsonObj.GetBoolField("need_workbench", false),
                Recipe = jsonObj.GetDictStringInt("recipe"),
            };
            return itemFishingRod;
        }
    }
}
