using System.Collections.Generic;
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    public class ItemElectricGenerator : ItemGroundPlaced
    {
        /// <summary>
        /// Output power
        /// </summary>
        public int Power;

        public ItemElectricGenerator()
        {
            CraftCategory = CraftCategory.Common;
        }

        public static ItemElectricGenerator GetModel(JSONObject jsonObj)
        {
            var item = new ItemElectricGenerator();

            item.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            item.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name");
            item.Icon = MyJsonHelper.GetStringField(jsonObj, "icon");
            item.Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab");
            item.TemplatePrefab = MyJsonHelper.GetStringField(jsonObj, "template_prefab");
            string loactype = MyJsonHelper.GetStringField(jsonObj, "localized_type");
            if (!string.IsNullOrEmpty(loactype))
                item.LocalizedType = loactype;
            item.ShopPrice = new LockedInt();
            item.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price");

            item.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time");
            item.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn");
            item.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points");
            item.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench");
            item.Power = MyJsonHelper.GetIntField(jsonObj, "power");
            item.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");

            return item;
        }
    }
    
    public class ItemElectricConsumer : ItemGroundPlaced
    {
        /// <summary>
        /// Input amount of power
        /// </summary>
        public int Power;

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
            string loactype = MyJsonHelper.GetStringField(jsonObj, "localized_type");
            if (!string.IsNullOrEmpty(loactype))
                item.LocalizedType = loactype;
            item.ShopPrice = new LockedInt();
            item.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price");

            item.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time");
            item.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn");
            item.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points");
            item.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench");
            item.Power = MyJsonHelper.GetIntField(jsonObj, "power");
            item.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");

            return item;
        }
    }

    public class ItemFluidCan : ItemBase
    {
        public string LiquidType;
        /// <summary>
        /// Volume of item in liters
        /// </summary>
        public float CanVolume;

        public ItemFluidCan()
        {
            CraftCategory = CraftCategory.Common;
            ItemCategory = ItemCategory.FluidCans;
        }

        public static ItemFluidCan GetModel(JSONObject jsonObj)
        {
            var item = new ItemFluidCan();

            item.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            item.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name");
            item.Icon = MyJsonHelper.GetStringField(jsonObj, "icon");
            string loactype = MyJsonHelper.GetStringField(jsonObj, "localized_type");
            if (!string.IsNullOrEmpty(loactype))
                item.LocalizedType = loactype;
            item.ShopPrice = new LockedInt();
            item.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price");

            item.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time");
            item.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn");
            item.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points");
            item.LiquidType = MyJsonHelper.GetStringField(jsonObj, "liquid_type");
            item.CanVolume = MyJsonHelper.GetFloatField(jsonObj, "can_volume");
            item.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench");
            item.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");

            return item;
        }
    }

    public class ItemFood : ItemConsumable
    {
        public Dictionary<string, int> Effects;
        public ConversionOfItem Conversion;

        public ItemFood()
        {
            CraftCategory = CraftCategory.Common;
        }

        public static ItemFood GetModel(JSONObject jsonObj)
        {
            var item = new ItemFood();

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

            item.LeaveAfterUse = MyJsonHelper.GetDictStringInt(jsonObj, "leave_after_use");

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
            
            if (jsonObj.HasField("conversion"))
            {
                var convertObj = jsonObj["conversion"];
                item.Conversion = new ConversionOfItem();
                item.Conversion.ConverterType = MyJsonHelper.GetStringField(convertObj, "converter_type");
                item.Conversion.ConvertResult = MyJsonHelper.GetDictStringInt(convertObj, "convert_result");
            }

            return item;
        }
    }
    
    public class ItemFuelTank : ItemGroundPlaced
    {
        public int Volume;

        public ItemFuelTank()
        {
            CraftCategory = CraftCategory.Common;
        }

        public static ItemFuelTank GetModel(JSONObject jsonObj)
        {
            var item = new ItemFuelTank();

            item.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            item.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name");
            item.Icon = MyJsonHelper.GetStringField(jsonObj, "icon");
            item.Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab");
            item.TemplatePrefab = MyJsonHelper.GetStringField(jsonObj, "template_prefab");
            string loactype = MyJsonHelper.GetStringField(jsonObj, "localized_type");
            if (!string.IsNullOrEmpty(loactype))
                item.LocalizedType = loactype;
            item.ShopPrice = new LockedInt();
            item.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price");

            item.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time");
            item.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn");
            item.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points");
            item.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench");
            item.Volume = MyJsonHelper.GetIntField(jsonObj, "volume");
            item.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");

            return item;
        }
    }

    public class ItemFarming : ItemGroundPlaced
    {
        public ItemFarming()
        {
            CraftCategory = CraftCategory.Decor;
        }

        public static ItemFarming GetModel(JSONObject jsonObj)
        {
            var item = new ItemFarming();

            item.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            item.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name");
            item.Icon = MyJsonHelper.GetStringField(jsonObj, "icon");
            item.Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab");
            item.TemplatePrefab = MyJsonHelper.GetStringField(jsonObj, "template_prefab");
            string loactype = MyJsonHelper.GetStringField(jsonObj, "localized_type");
            if (!string.IsNullOrEmpty(loactype))
                item.LocalizedType = loactype;
            item.ShopPrice = new LockedInt();
            item.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price");

            item.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time");
            item.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn");
            item.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points");
            item.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench");
            item.IsStackable = MyJsonHelper.GetBoolField(jsonObj, "is_stackable");
            item.MaxInSlot = MyJsonHelper.GetIntField(jsonObj, "max_in_slot");
            item.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");

            return item;
        }
    }

    public class ItemFurniture : ItemGroundPlaced
    {
        public bool HaveInventory;
        public int InventorySlots;

        public ItemFurniture()
        {
            CraftCategory = CraftCategory.Decor;
        }

        public static ItemFurniture GetModel(JSONObject jsonObj)
        {
            var item = new ItemFurniture();

            item.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            item.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name");
            item.Icon = MyJsonHelper.GetStringField(jsonObj, "icon");
            item.Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab");
            item.TemplatePrefab = MyJsonHelper.GetStringField(jsonObj, "template_prefab");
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

    public class ItemGroundPlaced : ItemBase
    {
        public string TemplatePrefab;

        public ItemGroundPlaced() : base()
        {
            IsSelectable = true;
        }
    }
    
    public class ItemHandy : ItemBase
    {
        public string InHandPrefab;

        public ItemHandy() : base()
        {
            IsSelectable = true;
        }
    }

    public class ItemKeycard : ItemBase
    {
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
            item.IsBreakable = false;

            return item;
        }
    }

    public class ItemMedical : ItemConsumable 
    {
        public string Prefab;
        public Dictionary<string, int> Effects;
        public ConversionOfItem Conversion;

        public ItemMedical()
        {
            CraftCategory = CraftCategory.Common;
        }
        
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

    public class ItemLiquid : ItemBase
    {
        public ItemLiquid() : base()
        {
        }

        public static ItemLiquid GetModel(JSONObject jsonObj)
        {
            var item = new ItemLiquid();

            item.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            item.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name");
            item.Icon = MyJsonHelper.GetStringField(jsonObj, "icon");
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

            return item;
        }
    }
    
    public class ItemFirearm : ItemHandy
    {
        public WeaponCategory Category;
        public float AttackTime;
        public string Ammo;
        public string ShotSound;
        public string EmptySound;
        public string ReloadSound;
        public int MaxAmmo;
        public int ShootRange;
        
        public ItemFirearm() : base()
        {
            CraftCategory = CraftCategory.Weapons;
        }

        public static ItemFirearm GetModel(JSONObject jsonObj)
        {
            var item = new ItemFirearm();

            item.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            item.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name");
            item.Icon = MyJsonHelper.GetStringField(jsonObj, "icon");
            item.Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab");
            item.InHandPrefab = MyJsonHelper.GetStringField(jsonObj, "in_hand_prefab");
            string loactype = MyJsonHelper.GetStringField(jsonObj, "localized_type");
            if (!string.IsNullOrEmpty(loactype))
                item.LocalizedType = loactype;
            string locadescr = MyJsonHelper.GetStringField(jsonObj, "description");
            if (string.IsNullOrEmpty(locadescr))
                item.Description = "item_type-weapon_descr";
            else
                item.Description = locadescr;
            string weapon_category = MyJsonHelper.GetStringField(jsonObj, "weapon_category");
            item.Category = WeaponCategory.None;
            if (weapon_category == "pistol")
                item.Category = WeaponCategory.Pistol;
            if (weapon_category == "rifle")
                item.Category = WeaponCategory.Rifle;
            item.ShopPrice = new LockedInt();
            item.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price");
            item.DamagePoints = MyJsonHelper.GetIntField(jsonObj, "damage_points");
            item.AttackTime = MyJsonHelper.GetFloatField(jsonObj, "attack_time");
            item.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time");
            item.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn");
            item.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points");
            item.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench");
            item.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");

            item.Ammo = MyJsonHelper.GetStringField(jsonObj, "ammo");
            item.ShotSound = MyJsonHelper.GetStringField(jsonObj, "shot_sound");
            item.EmptySound = MyJsonHelper.GetStringField(jsonObj, "empty_sound");
            item.ReloadSound = MyJsonHelper.GetStringField(jsonObj, "reload_sound");
            item.MaxAmmo = MyJsonHelper.GetIntField(jsonObj, "max_ammo");
            item.ShootRange = MyJsonHelper.GetIntField(jsonObj, "shoot_range");

            return item;
        }
    }

}
