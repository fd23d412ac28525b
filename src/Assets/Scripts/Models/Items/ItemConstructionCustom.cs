/*
 * Custom construction item definition, parsed from JSON by GetModel. Besides the shared ItemBase
 * fields, it carries a template prefab and a ConstructionCustomType. It also carries three floats,
 * read from "power", "fuel_consumption" and "power_consumption". The constructor sets
 * CraftCategory to Common, and the object initializer that runs afterwards leaves it untouched.
 */
using System;
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    public class ItemConstructionCustom : ItemBase
    {
        public string TemplatePrefab;
        public ConstructionCustomType ConstructionType;
        public float Power;
        public float FuelConsumption;
        public float PowerConsumption;

        public ItemConstructionCustom() : base()
        {
            CraftCategory = CraftCategory.Common;
        }

        public static ItemConstructionCustom GetModel(JSONObject jsonObj)
        {
            // Each field is read with a default argument; the value read for "max_in_slot"
            // replaces ItemBase's initial MaxInSlot of 1.
            var itemConstruction = new ItemConstructionCustom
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
                IsStackable = jsonObj.GetBoolField("is_stackable", false),
                MaxInSlot = jsonObj.GetIntField("max_in_slot", 0),
                Recipe = jsonObj.GetDictStringInt("recipe"),
                Power = jsonObj.GetFloatField("power", 0F),
                FuelConsumption = jsonObj.GetFloatField("fuel_consumption", 0F),
                PowerConsumption = jsonObj.GetFloatField("power_consumption", 0F),
            };
            // LocalizedType is assigned only when the read string is non-empty; otherwise it stays
            // null.
            string localizedType = jsonObj.GetStringField("localized_type", string.Empty);
            if (!string.IsNullOrEmpty(localizedType))
                itemConstruction.LocalizedType = localizedType;

            ConstructionCustomType constructionType;
            // The parse ignores case, so "default" and "DEFAULT" both give Default. A failed parse
            // leaves ConstructionType at its zero value, Default.
            if (Enum.TryParse(jsonObj.GetStringField("construction_type", string.Empty), true, out constructionType))
                itemConstruction.ConstructionType = constructionType;

            return itemConstruction;
        }
    }
}
