/*
 * Adds health and interaction to a carriable object. Init runs the base setup, then sets health to
 * the stored maximum and marks the object for one-time use. Hit lowers the health, while Use and
 * IsUsing always report the same fixed results.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class SimpleMoveableHitable : SimpleMoveable, IInitializable, IHitable, IBaseInteractive
    {
        private float _maxHp;
        private float _hp;
        
        private GameManager _gameManager;

        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }
        public bool OneTimeUse { get; set; }

        /// <summary>
        /// Hides the base Init, so it only runs when called through this type or through the
        /// interface this class re-declares.
        /// </summary>
        public new void Init(GameManager gameManager)
        {
            base.Init(gameManager);

            _gameManager = gameManager;
            // Health starts at whatever _maxHp holds, so SetMaxHp must be called before Init for
            // the object to start with more than zero.
            _hp = _maxHp;

            OneTimeUse = true;

            MainGameObject = gameObject;
        }

        public void Hit(ItemBase item, float damageCoeff)
        {
            // Only lowers _hp. Nothing here reacts when it reaches zero.
            _hp -= (item.DamagePoints* damageCoeff);
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Meat;
        }

        /// <summary>
        /// Changes only the maximum. The current _hp is not touched.
        /// </summary>
        public void SetMaxHp(float newHp)
        {
            _maxHp = newHp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        public float GetHp()
        {
            return _hp;
        }

        public bool NeedShowDamage()
        {
            return true;
        }

        private void SelfDestroy()
        {
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        public bool Use(PlayerViewController pvc = null)
        {
            return true;
        }

        public bool IsUsing()
        {
            return false;
        }
    }
}
