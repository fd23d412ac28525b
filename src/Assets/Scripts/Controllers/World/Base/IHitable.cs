/*
 * A hittable object takes hits from an item scaled by a damage factor, and reports its material,
 * hit points and whether damage is shown.
 */
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Controllers.World.Base
{
    public interface IHitable
    {
        void Hit(ItemBase item, float damageCoeff);
        MaterialType GetMaterialType();
        void SetMaxHp(float newHp);
        float GetMaxHp();
        float GetHp();
        bool NeedShowDamage();
    }
}
