/*
 * Builds an arrow item model from JSON in the Weapons craft category, deriving directly from
 * ItemBase rather than ItemHandy. GetModel sets all of its values in one object initializer:
 * display strings, prefab and in-hand prefab, price, damage, crafting data, stacking limits and
 * recipe. localized_type is assigned unconditionally, so a missing key leaves LocalizedType as an
 * empty string rather than keeping an earlier value.
 */
using Assets.Scripts.Tools.LockedData;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items.SpecialItems
{
    public class ItemArrow : ItemBase
    {
        public string Prefab;
        public string InHandPrefab;
        public float AttackTime;
        public string Ammo;
        public string PrepareSound;
        public string ShotSound;
        public float ShootRange;

        public ItemArrow() : base(null)
        {
            CraftCategory = CraftCategory.Weapons;
        }

        public static ItemArrow GetModel(JSONObject jsonObj)
        {
            var itemArrow = new ItemArrow()
                                  {
                                      Names = jsonObj.GetListStringField("names"),
                                      LocalizedName = jsonObj.GetStringField("localized_name", string.Empty),
                                      LocalizedType = jsonObj.GetStringField("localized_type", string.Empty),
                                      Icon = jsonObj.GetStringField("icon", string.Empty),
                                      Prefab = jsonObj.GetStringField("prefab", string.Empty),
                                      InHandPrefab = jsonObj.GetStringField("in_hand_prefab", string.Empty),
                                      ShopPrice = new LockedInt { Value = jsonObj.GetIntField("shop_price", 0) },
                                      DamagePoints = jsonObj.GetIntField("damage_points", 0),
                                      CraftTime = jsonObj.GetFloatField("craft_time", 0F),
                                      CraftPointsToLearn = jsonObj.GetFloatField("craft_points_to_learn", 0F),
                                      NeedWorkbench = jsonObj.GetBoolField("need_workbench", false),
                                      IsStackable = jsonObj.GetBoolField("is_stackable", false),
                                      MaxInSlot = jsonObj.GetIntField("max_in_slot", 0),
                                      Recipe = jsonObj.GetDictStringInt("recipe"),
                                  };
            return itemArrow;
        }
    }
}
