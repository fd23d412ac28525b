/*
 * Abstract base for world objects that can be hit and yield products. Hitting, material and
 * production are left to subclasses. Unless overridden, SetMaxHp does nothing and GetMaxHp and
 * GetHp return -1.0. NeedShowDamage is not virtual and returns false for every subclass.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Controllers.World.Base
{
    public abstract class HitableProducer : BaseWorldObject, IHitable, IProducer
    {
        public abstract void Hit(ItemBase item, float damageCoeff);
        public abstract MaterialType GetMaterialType();
        public abstract List<KeyValuePair<ItemBase, int>> Products { get; set; }
        public abstract int ProductSize { get; set; }
        public abstract ItemHolder Produce(KeyValuePair<ItemBase, int> item, int idx, int count);


        public virtual void SetMaxHp(float newHp)
        {
            
        }


        public virtual float GetMaxHp()
        {
            return -1.0f;
        }

        public virtual float GetHp()
        {
            return -1.0f;
        }

        public bool NeedShowDamage()
        {
            return false;
        }
    }
}
