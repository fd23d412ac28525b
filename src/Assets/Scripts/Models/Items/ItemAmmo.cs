/*
 * Ammo item definition, built from a JSON entry by GetModel. The constructor sets CraftCategory to
 * Weapons. GetModel's object initializer runs after the constructor and does not set
 * CraftCategory, so every parsed ammo item stays in Weapons.
 */
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    public class ItemAmmo : ItemBase
    {
        public ItemAmmo() : base()
        {
            CraftCategory = CraftCategory.Weapons;
        }

        public static ItemAmmo GetModel(JSONObject jsonObj)
        {
            // Each field is read with a default argument; the value read for "max_in_slot"
            // replaces ItemBase's initial MaxInSlot of 1.
            var itemAmmo = new ItemAmmo
            {
                Names = jsonObj.GetListStringField("names"),
                LocalizedName = jsonObj.GetStringField("localized_name", string.Empty),
                Icon = jsonObj.GetStringField("icon", string.Empty),
                Prefab = jsonObj.GetStringField("prefab", string.Empty),
                ShopPrice = new LockedInt { Value = jsonObj.GetIntField("shop_price", 0) },
                DamagePoints = jsonObj.GetIntField("damage_points", 0),
                CraftTime = jsonObj.GetFloatField("craft_time", 0F),
                CraftPointsToLearn = jsonObj.GetFloatField("craft_points_to_learn", 0F),
                NeedWorkbench = jsonObj.GetBoolField("need_workbench", false),
                IsStackable = jsonObj.GetBoolField("is_stackable", false),
                MaxInSlot = jsonObj.GetIntField("max_in_slot", 0),
                Recipe = jsonObj.GetDictStringInt("recipe"),
            };
            // LocalizedType is assigned only when the read string is non-empty; otherwise it keeps
            // its initial null.
            string localizedType = jsonObj.GetStringField("localized_type", string.Empty);
            if (!string.IsNullOrEmpty(localizedType))
                itemAmmo.LocalizedType = localizedType;

            return itemAmmo;
        }
    }
}
