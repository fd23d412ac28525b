/*
 * Runs a wood-burning furnace in the world. Each unit of wood from the fuel inventory burns for 20
 * seconds, and while it burns, resources in the source inventory whose conversion targets
 * "furnace" are turned into their result items in the destination inventory at one unit per 30
 * seconds. Init must run first: it builds the three inventories and the ItemProcessStatus that
 * StartAction, Update, SkipIteration and the panel all read and change. Update advances both
 * timers, pulls in the next fuel and source unit as the old ones finish, and stops the furnace
 * once no wood is left. The object can also be damaged, carried and opened in a FurnacePanel.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.UI.GameUi.GameInventory;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class FurnaceInteractive : MonoBehaviour, IInitializable, IBaseInteractive, IHitable, IInventoryThing, IMoveable, IStartable
    {
        public ParticleSystem SmokeParticles;
        public GameObject      LightGameObject;
        public AudioSource     AudioSource;
        /// <summary>
        /// Init replaces all three inventories with new ones, and SetInventoryList can replace them
        /// again, so values set on the component beforehand do not survive.
        /// </summary>
        public Inventory       FuelInventory;
        public Inventory       SourceInventory;
        public Inventory       DestinationInventory;

        /// <summary>
        /// Current health, lowered by Hit. Its value at Init time is kept as the maximum.
        /// </summary>
        public float StrengthPoints;

        private float _maxHp;

        private Transform _oldParentTransform;
        private GameManager _gameManager;
        private FurnacePanel _panel;
        private ItemProcessStatus _processStatus;
        /// <summary>
        /// Slot counts for the fuel, source and destination inventories created in Init.
        /// </summary>
        private const int FUEL_INV_SLOTS_AMOUNT = 1;
        private const int SOURCE_INV_SLOTS_AMOUNT = 2;
        private const int DEST_INV_SLOTS_AMOUNT = 2;
        /// <summary>
        /// Stays false until Init finishes, so Update does nothing before the status object exists.
        /// </summary>
        private bool _isInitialized;

        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        /// <summary>
        /// Builds fresh inventories and fixes the timings at 20 seconds of burn per fuel unit, 30
        /// seconds per conversion and a full skip price of 10.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            MainGameObject = gameObject;

            FuelInventory = new Inventory();
            SourceInventory = new Inventory();
            DestinationInventory = new Inventory();

            FuelInventory.Init(FUEL_INV_SLOTS_AMOUNT);
            SourceInventory.Init(SOURCE_INV_SLOTS_AMOUNT);
            DestinationInventory.Init(DEST_INV_SLOTS_AMOUNT);

            _maxHp = StrengthPoints;
            _processStatus = new ItemProcessStatus();
            _processStatus.FullFuelBurnTime = 20f;
            _processStatus.FullResourceConversionTime = 30f;
            _processStatus.SkipPrice = 0;
            _processStatus.FullSkipPrice = 10;

            // Called so that the smoke, light and sound are off and OnProgress is false from the
            // start.
            StopAction();

            _isInitialized = true;
        }

        /// <summary>
        /// Has no effect while already running, and the furnace only becomes active if a fuel unit
        /// is available.
        /// </summary>
        public void StartAction()
        {
            if (_processStatus.OnProgress)
                return;

            GetSomeFuel();
            if (_processStatus.ItemFuel != null)
            {
                // Needed even though GetSomeFuel also turns on the effects: when fuel is left over
                // from an earlier start, GetSomeFuel returns early and would leave the effects
                // off.
                ActivateBurnEffect();

                ProcessSourceItem();
                _processStatus.OnProgress = true;
            }
        }

        /// <summary>
        /// Lets the player pay the current SkipPrice to finish the item in progress at once.
        /// WriteMoney gets the new total and the signed change, so with 25 money and a price of 6
        /// it receives (19, -6).
        /// </summary>
        public void SkipIteration()
        {
            if (_processStatus.ItemProcessing != null && _processStatus.SkipPrice > 0)
            {
                var currentMoney = _gameManager.GameMoney.GetMoneyAmount();
                if (currentMoney >= _processStatus.SkipPrice)
                {
                    _gameManager.GameMoney.WriteMoney((currentMoney-_processStatus.SkipPrice), -_processStatus.SkipPrice);
                    FinalizeItem();
                }
            }
        }

        /// <summary>
        /// Takes one unit from the first source slot that holds a resource converting in a
        /// "furnace", and clears the slot when its amount drops to zero. Does nothing while an item
        /// is already converting.
        /// </summary>
        private void ProcessSourceItem()
        {
            if (_processStatus.ItemProcessing != null)
                return;

            for (var i = 0; i < SourceInventory.Slots.Count; i++)
            {
                var ih = SourceInventory.Slots[i].PlacedItem;
                if (ih != null && ih.Amount > 0 && ih.Item is ItemResource)
                {
                    var item = (ItemResource)ih.Item;
                    if (item.Conversion != null && item.Conversion.ConverterType == "furnace")
                    {
                        _processStatus.ItemProcessing = item;
                        _processStatus.CurrentResourceConversionTime = 0f;

                        ih.Amount--;
                        if (ih.Amount == 0)
                            SourceInventory.Slots[i].PlacedItem = null;

                        return;
                    }
                }
            }
        }

        public ItemProcessStatus GetWorkStatus()
        {
            return _processStatus;
        }

        /// <summary>
        /// Only runs while OnProgress is set. The fuel timer keeps advancing whether or not
        /// anything is converting.
        /// </summary>
        private void Update()
        {
            if (!_isInitialized)
                return;

            if (_processStatus.OnProgress)
            {
                var deltaTime = Time.deltaTime;
                _processStatus.CurrentFuelBurnTime += deltaTime;
                // Called every frame so that items added to the source inventory during a burn are
                // picked up without restarting.
                ProcessSourceItem();

                if (_processStatus.ItemProcessing != null)
                {
                    _processStatus.CurrentResourceConversionTime += deltaTime;
                    // The price scales with the time left, rounded up. At 12 of 30 seconds: 10 *
                    // (18 / 30) = 6. At 29.5 seconds: 10 * (0.5 / 30) is about 0.17, which rounds
                    // up to 1. The price reaches 0 only at the end.
                    _processStatus.SkipPrice = Mathf.CeilToInt(_processStatus.FullSkipPrice * ((_processStatus.FullResourceConversionTime - _processStatus.CurrentResourceConversionTime) / _processStatus.FullResourceConversionTime));

                    if (_processStatus.CurrentResourceConversionTime >= _processStatus.FullResourceConversionTime)
                    {
                        FinalizeItem();
                    }
                }

                // When a fuel unit runs out, it is cleared before GetSomeFuel is called, because
                // GetSomeFuel refuses to load fuel while ItemFuel is still set.
                if (_processStatus.CurrentFuelBurnTime >= _processStatus.FullFuelBurnTime)
                {
                    _processStatus.CurrentFuelBurnTime = 0f;
                    _processStatus.ItemFuel = null;
                    GetSomeFuel();
                    // With no wood left, the furnace stops even if an item is partway through, and
                    // that item's progress is kept for the next start.
                    if (_processStatus.ItemFuel == null)
                    {
                        StopAction();
                        if (_panel != null)
                            _panel.Refresh();
                    }
                        
                }
            }
        }

        /// <summary>
        /// Each ConvertResult entry is an item name and an amount, turned into a holder and added
        /// to the destination. Then the next source unit is started right away.
        /// </summary>
        private void FinalizeItem()
        {
            foreach (var cr in ((ItemResource)_processStatus.ItemProcessing).Conversion.ConvertResult)
            {
                PlaceResult(FactoryManager.ItemHolderFactory.GetItem(cr.Key, cr.Value));
            }

            _processStatus.ItemProcessing = null;
            _processStatus.CurrentResourceConversionTime = 0f;
            ProcessSourceItem();

            if (_panel != null)
                _panel.Refresh();
        }

        /// <summary>
        /// Clears the running flag and turns off all burn effects. It does not change the fuel, the
        /// item in progress or the timers.
        /// </summary>
        public void StopAction()
        {
            _processStatus.OnProgress = false;

            SmokeParticles.Stop();
            LightGameObject.SetActive(false);
            AudioSource.Stop();
        }

        /// <summary>
        /// Opens the furnace panel for the level's player and keeps it so later fuel and conversion
        /// changes can refresh it. Always returns true.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            var player = _gameManager.LevelManager.Player;
            
            
            _panel = player.PlayerUiController.GameScreenView.PlayerPanel.ShowWithParams(new Dictionary<string, object>(){{"item_convert_panel", "FurnacePanel"}, {"startable_object", this}}) as FurnacePanel;
            _panel.SetInventories(FuelInventory, SourceInventory, DestinationInventory);

            SourceInventory.ChangedAndNeedsRefresh = true;
            DestinationInventory.ChangedAndNeedsRefresh = true;

            _panel.Refresh();

            return true;
        }

        public void Hit(ItemBase item, float damageCoeff)
        {
            // For example, an item with 10 DamagePoints and a coefficient of 1.5 removes 15
            // points.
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

        /// <summary>
        /// Writes the current StrengthPoints. GetMaxHp keeps returning the value captured in Init.
        /// </summary>
        public void SetMaxHp(float newHp)
        {
            StrengthPoints = newHp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        /// <summary>
        /// The order here is fuel, source, destination, and SetInventoryList reads entries back in
        /// the same order.
        /// </summary>
        public List<Inventory> GetInventoryList()
        {
            return new List<Inventory>
            {
                FuelInventory,
                SourceInventory,
                DestinationInventory
            };
        }

        public void SetInventoryList(List<Inventory> inventoryList)
        {
            if (inventoryList != null && inventoryList.Count > 0)
            {
                FuelInventory = inventoryList[0];
                SourceInventory = inventoryList[1];
                DestinationInventory = inventoryList[2];
            }
        }

        /// <summary>
        /// Remembers the old parent, attaches the furnace to the player's carry point, and makes
        /// the body kinematic so physics does not move it while it is carried.
        /// </summary>
        public bool Grab(PlayerViewController player)
        {
            _oldParentTransform = transform.parent;
            transform.parent = player.WorldInteractionController.CarryObjectPoint.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            GetComponent<Rigidbody>().isKinematic = true;
            return true;
        }

        /// <summary>
        /// Restores the old parent and physics. The furnace stays where it was carried to.
        /// </summary>
        public bool Place()
        {
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;
            return true;
        }

        /// <summary>
        /// Only wood counts as fuel. One unit is taken from the fuel inventory and the burn timer
        /// restarts at zero.
        /// </summary>
        private void GetSomeFuel()
        {
            if (_processStatus.ItemFuel != null)
                return;

            if (FuelInventory.RemoveAmountResourceByName("wood", 1))
            {
                _processStatus.ItemFuel = FactoryManager.ItemBasePool.GetItem("wood");
                _processStatus.CurrentFuelBurnTime = 0f;
                if (_panel != null)
                    _panel.Refresh();

                ActivateBurnEffect();
            }
        }

        private void ActivateBurnEffect()
        {
            SmokeParticles.Play();
            LightGameObject.SetActive(true);
            AudioSource.Play();
        }

        private void PlaceResult(ItemHolder itemHolder)
        {
            DestinationInventory.Add(itemHolder);
        }

        private void SelfDestroy()
        {
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }
    }
}
