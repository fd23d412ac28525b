/*
 * Builds a firearm model from one JSON record: the shared item fields, a hand-held prefab, damage
 * and timing values, ammunition and sound names, magazine size and range. The constructor puts it
 * in the Weapons craft category. GetModel turns the category text into a WeaponCategory value and
 * supplies a default description key.
 */
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    public class ItemFirearm : ItemHandy
    {
        /// <summary>
        /// Set by GetModel from the text key weapon_category. It is None unless that text is
        /// exactly pistol or rifle.
        /// </summary>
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
            // A null or empty description value falls back to the generic localization key, so
            // every firearm built here carries a non-empty Description.
            string locadescr = MyJsonHelper.GetStringField(jsonObj, "description");
            if (string.IsNullOrEmpty(locadescr))
                item.Description = "item_type-weapon_descr";
            else
                item.Description = locadescr;
            // The comparison is exact and case-sensitive: pistol maps to Pistol, rifle maps to
            // Rifle, and any other value, such as Rifle with a capital letter, leaves None.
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

            // Ammunition and sound fields are stored as plain names, and nothing here checks that
            // they refer to existing items or clips.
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
