/*
 * Lets a collider on a separate object act as the hit target of an animal: each IHitable call is
 * passed straight to the linked BasicLifeForm and its result returned, so Animal must be assigned
 * before any hit arrives.
 */
using Assets.Scripts.Controllers.Characters;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
	public class AnimalColliderLink : MonoBehaviour, IHitable
    {
        public BasicLifeForm Animal;
        
        public void Hit(ItemBase item, float damageCoeff)
        {
            Animal.Hit(item, damageCoeff);
        }

        public MaterialType GetMaterialType()
        {
            return Animal.GetMaterialType();
        }

        public void SetMaxHp(float newHp)
        {
            Animal.SetMaxHp(newHp);
        }

        public float GetMaxHp()
        {
            return Animal.GetMaxHp();
        }

        public float GetHp()
        {
            return Animal.GetHp();
        }

        public bool NeedShowDamage()
        {
            return Animal.NeedShowDamage();
        }
    }
}
