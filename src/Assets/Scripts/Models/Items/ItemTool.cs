/*
 * Builds a hand-held tool item model from JSON as an ItemHandy in the Tools craft category.
 * GetModel reads names first, then the optional localized type and description. After that it
 * reads display and prefab strings, four attack sound keys, and the numeric price, damage, timing,
 * crafting and condition values. A missing or empty description is replaced by a fixed
 * localization key, so a tool built here never has an empty Description.
 */
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    public class ItemTool : ItemHandy
    {
        public float AttackTime;
        public bool IsMining;
        /// <summary>
        /// Attack sound keys, one per target, read from attack_air_sound, attack_wood_sound,
        /// attack_stone_sound and attack_body_sound; each is empty when absent.
        /// </summary>
        public string AttackAirSound;
        public string AttackWoodSound;
        public string AttackStoneSound;
        public string AttackBodySound;

        public ItemTool() : base()
        {
            CraftCategory = CraftCategory.Tools;
        }

        public static ItemTool GetModel(JSONObject jsonObj)
        {
            var itemTool = new ItemTool
                               {
                                   Names = jsonObj.GetListStringField("names"),
                            };
            // LocalizedType replaces the inherited value only when the JSON gives a non-empty one.
            string type = jsonObj.GetStringField("localized_type", string.Empty);
            if (!string.IsNullOrEmpty(type))
                itemTool.LocalizedType = type;

            // An empty or missing description falls back to the key
            // item_type-mining_instrument_descr.
            string localizedDescription = jsonObj.GetStringField("description", string.Empty);
            if (string.IsNullOrEmpty(localizedDescription))
                itemTool.Description = "item_type-mining_instrument_descr";
            else
                itemTool.Description = localizedDescription;

            itemTool.LocalizedName = jsonObj.GetStringField("localized_name", string.Empty);
            itemTool.Icon = jsonObj.GetStringField("icon", string.Empty);
            itemTool.Prefab = jsonObj.GetStringField("prefab", string.Empty);
            itemTool.InHandPrefab = jsonObj.GetStringField("in_hand_prefab", string.Empty);
            itemTool.AttackAirSound = jsonObj.GetStringField("attack_air_sound", string.Empty);
            itemTool.AttackWoodSound = jsonObj.GetStringField("attack_wood_sound", string.Empty);
            itemTool.AttackStoneSound = jsonObj.GetStringField("attack_stone_sound", string.Empty);
            itemTool.AttackBodySound = jsonObj.GetStringField("attack_body_sound", string.Empty);

            // Price is wrapped in a LockedInt; damage, attack time and crafting values fall back
            // to 0.
            itemTool.ShopPrice = new LockedInt { Value = jsonObj.GetIntField("shop_price", 0) };
            itemTool.DamagePoints = jsonObj.GetIntField("damage_points", 0);
            itemTool.AttackTime = jsonObj.GetFloatField("attack_time", 0F);
            itemTool.CraftTime = jsonObj.GetFloatField("craft_time", 0F);
            itemTool.CraftPointsToLearn = jsonObj.GetFloatField("craft_points_to_learn", 0F);
            itemTool.MaxConditionPoints = jsonObj.GetFloatField("max_condition_points", 0);
            // is_mining defaults to false, so a tool counts as non-mining unless the JSON sets it.
            itemTool.IsMining = jsonObj.GetBoolField("is_mining", false);
            itemTool.NeedWorkbench = jsonObj.GetBoolField("need_workbench", false);
            itemTool.Recipe = jsonObj.GetDictStringInt("recipe");
            return itemTool;
        }
    }
}
