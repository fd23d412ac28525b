/*
 * A simple container in the world that holds a single inventory. It can fill itself from
 * InitialItems, show its contents in the player's inventory panel, and grant Luck points the first
 * time it is opened. When enough damage destroys it, it drops the contents at its position. It can
 * also be carried unless marked Unmoveable. With SelfInit set, it finds the GameManager and
 * initializes itself in Start; otherwise something else must call Init.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.GameUi.GameInventory;
using UnityEngine;

namespace Assets.Scripts.Models
{
    /*
    простой контейнер
    */
    public class InventoryBox : MonoBehaviour, IHitable, IInventoryThing, IMoveable, IBaseInteractive
    {
        /// <summary>
        /// Set on the first Use so the Luck reward is given only once.
        /// </summary>
        public bool IsFounded;

        public float OpeningLuckPointsReward = 0f;

        public string Name;

        /// <summary>
        /// Slot count for the inventory created by SpawnInventory.
        /// </summary>
        public int MaxSlots;

        /// <summary>
        /// Maps item names to amounts, added when the inventory is spawned.
        /// </summary>
        public Dictionary<string, int> InitialItems;

        public bool SelfInit;

        public float StrengthPoints;

        public bool Undestroyable = false;

        public bool Unmoveable = false;

        private Transform _oldParentTransform;
        protected GameManager _gameManager;
        private float _maxHp;

        public bool OneTimeUse { get; set; }

        /// <summary>
        /// Stays null until SpawnInventory or SetInventoryList runs. Use and SelfDestroy expect it
        /// to be set.
        /// </summary>
        protected Inventory _inventory;
        
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }
        

        void Awake()
        {
            MainGameObject = gameObject;
        }


        private bool _initialized;

        void Start()
        {
            if (SelfInit)
            {
                FindGameManager();
                Init(_gameManager);
            }

            // The maximum is taken from StrengthPoints here in Start, not in Init.
            _maxHp = StrengthPoints;
        }

        public bool Use(PlayerViewController pvc = null)
        {
            
            var player = _gameManager.LevelManager.Player;
            if (!IsFounded)
            {             
                // With a reward of 5, the player's Luck stat gains 5 points on the first opening
                // only.
                if (OpeningLuckPointsReward > 0) player.PlayerStatsController.Skills.UpgradableStats["Luck"].AddPoints(OpeningLuckPointsReward);
                
                IsFounded = true;
            }
            
            // Passes this box's inventory to the panel, then flags it so the shown contents get
            // redrawn.
            player.PlayerUiController.GameScreenView.PlayerPanel.ShowWithParams(new Dictionary<string, object>(){{"inventory_box_panel", _inventory}});
            
            _inventory.ChangedAndNeedsRefresh = true;

            return true;
        }

        /// <summary>
        /// "Зависит" ли объект, находится ли в процессе использования?
        /// </summary>
        /// <returns></returns>
        public bool IsUsing()
        {
            return false;
        }

        private void FindGameManager()
        {
            _gameManager = FindObjectOfType<GameManager>();
        }
        

        /// <summary>
        /// Runs only once, whether it is called from Start or from outside. It gives an unnamed box
        /// the name "Box" and spawns the inventory unless one already exists.
        /// </summary>
        public virtual void Init(GameManager gameManager)
        {
            if(_initialized)
                return;

            _gameManager = gameManager;

            if (string.IsNullOrEmpty(Name))
                Name = "Box";

            SpawnInventory(false);
            _initialized = true;
        }

        /// <summary>
        /// Does nothing if an inventory already exists, for example one set earlier by
        /// SetInventoryList, unless forced. Forcing replaces the inventory and refills it from
        /// InitialItems, dropping the old contents.
        /// </summary>
        public void SpawnInventory(bool forced=false)
        {
            if (_inventory == null || forced)
            {
                _inventory = new Inventory();
                _inventory.Init(MaxSlots);

                if (InitialItems != null)
                {
                    foreach (var ii in InitialItems)
                    {
                        _inventory.Add(FactoryManager.ItemHolderFactory.GetItem(ii.Key, ii.Value));
                    }
                }
            }
        }

        public Inventory GetInventory()
        {
            return _inventory;
        }

        /*
         IHitable interface impl
         */
        public void Hit(ItemBase item, float damageCoeff)
        {
            if (Undestroyable)
                return;

            // For example, 10 DamagePoints with a coefficient of 2 removes 20 points.
            StrengthPoints -= item.DamagePoints * damageCoeff;

            if (StrengthPoints <= 0)
            {
                SelfDestroy();
            }
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Wood;
        }

        public float GetHp()
        {
            return StrengthPoints;
        }

        public bool NeedShowDamage()
        {
            return true;
        }

        public void SetMaxHp(float newHp)
        {
            StrengthPoints = newHp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        private void SelfDestroy()
        {
            if (Undestroyable)
                return;

            // Looks the manager up if Init never ran, so the drop and removal below can still
            // reach the level.
            if (_gameManager == null)
                FindGameManager();

            var position = gameObject.transform.position;
            // Each slot with an item becomes a world item at the box's position, with a zero
            // vector passed as the third argument. Empty slots are skipped.
            foreach (var slot in _inventory.Slots)
            {
                if (slot.PlacedItem != null && slot.PlacedItem.Item != null)
                {
                    _gameManager.LevelManager.WorldObjectsCreator.CreateWorldItem(slot.PlacedItem, position, Vector3.zero);
                }
            }

            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        public List<Inventory> GetInventoryList()
        {
            var list = new List<Inventory>();
            list.Add(_inventory);
            return list;
        }

        public void SetInventoryList(List<Inventory> inventoryList)
        {
            if (inventoryList != null && inventoryList.Count > 0)
            {
                _inventory = inventoryList[0];
            }
        }

        public bool Grab(PlayerViewController player)
        {
            // Refuses to be picked up when Unmoveable.
            if (Unmoveable)
                return false;
			
            _oldParentTransform = transform.parent;
            transform.parent = player.WorldInteractionController.CarryObjectPoint.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            GetComponent<Rigidbody>().isKinematic = true;
            return true;
        }

        public bool Place()
        {
            // Returns true without changing anything when Unmoveable, since Grab never attached
            // it.
            if (Unmoveable)
                return true;
			
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;
            return true;
        }
    }


}
