/*
 * Represents one custom part attached to a slot of a ConstructionObject and tracks its own id and
 * hit points. Init must run first: it stores the manager and item, keeps a loaded id or generates
 * a new one, and fills hp from the item's MaxConditionPoints. Hits lower hp. Once hp falls below
 * zero, the part tells its parent so the parent can reshow the slot, passes its item to the
 * player's CreateWorldObjectFromRecipe, and destroys its GameObject. GetSerializedObject captures
 * the id, item name, parent link and hp for saving.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    public class ConstructionCustomObject : MonoBehaviour, IHitable
    {
        private ConstructionManager _manager;
        private ItemConstructionCustom _item;
        private string _id;
        private float _maxHp;
        private float _hp;

        public ConstructionObject Parent { get; set; }
        public int IdInParent { get; set; }

        public void Init(ConstructionManager manager, ItemConstructionCustom item, string id = "")
        {
            _manager = manager;
            _item = item;
            _id = string.IsNullOrEmpty(id) ? GenerateId() : id;

            _maxHp = _item.MaxConditionPoints;
            _hp = _maxHp;
        }

        public string GetCommonId()
        {
            return _id;
        }

        public ItemConstructionCustom GetItem()
        {
            return _item;
        }

        private string GenerateId()
        {
            // The tick count is followed by a random number from 0 to 999 as text, with no
            // padding. Ticks ending in 500 with a random 7 give an id ending in 5007, so ids vary
            // in length.
            return ((DateTime.UtcNow.Ticks).ToString()) + UnityEngine.Random.Range(0, 1000);
        }

        public CustomConstructionObjectSaveModel GetSerializedObject()
        {
            var model = new CustomConstructionObjectSaveModel();
            model.Id = _id;
            model.BaseItemName = _item.Names[0];
            model.ParentId = Parent != null ? Parent.GetCommonId() : string.Empty;
            // Slot index is 0 both for the first slot and when there is no parent; an empty
            // ParentId tells the two apart.
            model.ParentPlacerId = Parent != null ? IdInParent : 0;
            model.Hp = GetHp();

            return model;
        }

        public void DestroyCustomObject()
        {
            if (Parent != null)
            {
                Parent.CustomChildWasDestroyed(this);
            }

            SpawnCraftIngredients();
            Destroy(gameObject);
        }

        private void SpawnCraftIngredients()
        {
            _manager.GameManager.LevelManager.Player.CreateWorldObjectFromRecipe(_item);
        }

        #region IHitable implementation

        public void Hit(ItemBase item, float damage)
        {
            // Hp drops by the item's DamagePoints. With 10 hp and 5 damage points, hp goes to 5
            // and then 0, and the part still stands because the check is strictly below zero. The
            // third hit takes hp to -5 and destroys it.
            _hp -= item.DamagePoints;

            //cheat
            if (item.Names.Contains("crowbar"))
            {
                _hp = -1;
            }

            if (_hp < 0)
            {
                DestroyCustomObject();
            }
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Wood;
        }

        public void SetMaxHp(float hp)
        {
            // Writes the current hp while _maxHp stays at the item value. It is used to restore a
            // saved part after Init has set hp to the maximum.
            _hp = hp;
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
        #endregion
    }
}
