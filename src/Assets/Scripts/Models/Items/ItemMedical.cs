/*
 * Builds a medical consumable from one JSON record, copying the shared fields, stacking settings
 * and a table of effects. It also maps five known effect keys into the consumable base's typed
 * fields.
 */
using System.Collections.Generic;
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    public class ItemMedical : ItemConsumable 
    {
        public string Prefab;
        /// <summary>
        /// Whole effects table from the record; only health, hunger, thirst, energy and comfort are
        /// also copied into typed fields.
        /// </summary>
        public Dictionary<string, int> Effects;
        /// <summary>
        /// GetModel never sets this, so it stays null on items built here.
        /// </summary>
        public ConversionOfItem Conversion;

        public ItemMedical()
        {
            CraftCategory = CraftCategory.Common;
        }
        
        /// <summary>
        /// Unlike the food model, this reads no max_condition_points and no leave_after_use.
        /// </summary>
        public static ItemMedical GetModel(JSONObject jsonObj)
        {
            var item = new ItemMedical();
            
            item.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            item.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name");
            item.Icon = MyJsonHelper.GetStringField(jsonObj, "icon");
            item.Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab");
            string loactype = MyJsonHelper.GetStringField(jsonObj, "localized_type");
            if (!string.IsNullOrEmpty(loactype))
                item.LocalizedType = loactype;
            item.ShopPrice = new LockedInt();
            item.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price");

            item.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time");
            item.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn");
            item.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench");
            item.IsStackable = MyJsonHelper.GetBoolField(jsonObj, "is_stackable");
            item.MaxInSlot = MyJsonHelper.GetIntField(jsonObj, "max_in_slot");
            item.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");

            // Effects are copied only when their key is present, so a record with just health 20
            // leaves the other four effect fields at their defaults.
            item.Effects = MyJsonHelper.GetDictStringInt(jsonObj, "effects");
            if (item.Effects.ContainsKey("health"))
                item.HealthEffect = item.Effects["health"];
            if (item.Effects.ContainsKey("hunger"))
                item.HungerEffect = item.Effects["hunger"];
            if (item.Effects.ContainsKey("thirst"))
                item.ThirstEffect = item.Effects["thirst"];
            if (item.Effects.ContainsKey("energy"))
                item.EnergyEffect = item.Effects["energy"];
            if (item.Effects.ContainsKey("comfort"))
                item.ComfortEffect = item.Effects["comfort"];

            return item;
        }
    }
}
