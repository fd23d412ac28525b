/*
 * Runs a well that needs no fuel. While running, it turns resources in the source inventory whose
 * conversion targets "well" into their result items in the destination inventory, one unit per 30
 * seconds. Init builds the two inventories and the shared ItemProcessStatus. StartAction sets the
 * running flag, and ProcessSourceItem switches it off again whenever it finds nothing left to
 * convert. Update advances only the conversion timer and the skip price. Unlike the furnace, it
 * also saves and restores its progress through GetSaveModel and SetProcessingData.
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
    public class WellInteractive : MonoBehaviour, IInitializable, IBaseInteractive, IHitable, IInventoryThing, IMoveable, IStartable, IProcessingItemThing
    {
        public Inventory       SourceInventory;
        public Inventory       DestinationInventory;

        public float StrengthPoints;

        private float _maxHp;

        private Transform _oldParentTransform;
        private GameManager _gameManager;
        private WellPanel _panel;
        private ItemProcessStatus _processStatus;
        /// <summary>
        /// Slot counts for the source and destination inventories created in Init.
        /// </summary>
        private const int SOURCE_INV_SLOTS_AMOUNT = 2;
        private const int DEST_INV_SLOTS_AMOUNT = 2;
        /// <summary>
        /// Stays false until Init finishes, so Update does nothing before the status object exists.
        /// </summary>
        private bool _isInitialized;

        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        /// <summary>
        /// Builds fresh inventories and sets a 30-second conversion and a full skip price of 20. No
        /// fuel time is set, because the well does not use fuel.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            MainGameObject = gameObject;

            SourceInventory = new Inventory();
            DestinationInventory = new Inventory();

            SourceInventory.Init(SOURCE_INV_SLOTS_AMOUNT);
            DestinationInventory.Init(DEST_INV_SLOTS_AMOUNT);

            _maxHp = StrengthPoints;
            _processStatus = new ItemProcessStatus();
            _processStatus.FullResourceConversionTime = 30f;
            _processStatus.SkipPrice = 0;
            _processStatus.FullSkipPrice = 20;

            StopAction();

            _isInitialized = true;
        }

        /// <summary>
        /// The flag is set before ProcessSourceItem runs, so when no usable source item exists,
        /// that call sees the well as running and stops it at once.
        /// </summary>
        public void StartAction()
        {
            if (_processStatus.OnProgress)
                return;

            _processStatus.OnProgress = true;
            ProcessSourceItem();
        }

        /// <summary>
        /// Pays the current SkipPrice to finish the item at once. WriteMoney gets the new total and
        /// the signed change, so with 30 money and a price of 8 it receives (22, -8).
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
        /// Takes one unit from the first source slot that holds a resource converting in a "well",
        /// and empties the slot at zero. If no slot qualifies, a running well is stopped.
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
                    if (item.Conversion != null && item.Conversion.ConverterType == "well")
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

            // This is how the well stops on its own: after each item finishes, FinalizeItem calls
            // back here and the well stops once the source is used up.
            if (_processStatus.OnProgress)
                StopAction();
        }

        public ItemProcessStatus GetWorkStatus()
        {
            return _processStatus;
        }

        /// <summary>
        /// Unlike the furnace, this does not look for new source items each frame. Items added
        /// while the well is idle wait for the next StartAction.
        /// </summary>
        private void Update()
        {
            if (!_isInitialized)
                return;

            if (_processStatus.OnProgress)
            {
                var deltaTime = Time.deltaTime;
                
                if (_processStatus.ItemProcessing != null)
                {
                    _processStatus.CurrentResourceConversionTime += deltaTime;
                    // At 15 of 30 seconds the price is ceil(20 * 15 / 30) = 10. At 29 seconds it
                    // is ceil(20 / 30) = 1.
                    _processStatus.SkipPrice = Mathf.CeilToInt(_processStatus.FullSkipPrice * ((_processStatus.FullResourceConversionTime - _processStatus.CurrentResourceConversionTime) / _processStatus.FullResourceConversionTime));

                    if (_processStatus.CurrentResourceConversionTime >= _processStatus.FullResourceConversionTime)
                    {
                        FinalizeItem();
                    }
                }
            }
        }

        /// <summary>
        /// Adds each ConvertResult name and amount to the destination, then starts the next source
        /// unit, which may stop the well.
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
        /// The well has no effects to switch off, so only the flag is cleared.
        /// </summary>
        public void StopAction()
        {
            _processStatus.OnProgress = false;
        }

        /// <summary>
        /// Opens the well panel with no fuel inventory and keeps it for later refreshes. Always
        /// returns true.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            var player = _gameManager.LevelManager.Player;

            _panel = player.PlayerUiController.GameScreenView.PlayerPanel.ShowWithParams(new Dictionary<string, object>(){{"item_convert_panel", "WellPanel"}, {"startable_object", this}}) as WellPanel;
            _panel.SetInventories(null, SourceInventory, DestinationInventory);

            SourceInventory.ChangedAndNeedsRefresh = true;
            DestinationInventory.ChangedAndNeedsRefresh = true;

            _panel.Refresh();

            return true;
        }

        public void Hit(ItemBase item, float damageCoeff)
        {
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
        /// The order here is source then destination, and SetInventoryList reads entries back in
        /// that order.
        /// </summary>
        public List<Inventory> GetInventoryList()
        {
            return new List<Inventory>
            {
                SourceInventory,
                DestinationInventory
            };
        }

        public void SetInventoryList(List<Inventory> inventoryList)
        {
            if (inventoryList != null && inventoryList.Count > 0)
            {
                SourceInventory = inventoryList[0];
                DestinationInventory = inventoryList[1];
            }
        }

        /// <summary>
        /// Attaches the well to the player's carry point and makes it kinematic, keeping the old
        /// parent for Place.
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

        public bool Place()
        {
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;
            return true;
        }

        private void PlaceResult(ItemHolder itemHolder)
        {
            DestinationInventory.Add(itemHolder);
        }

        private void SelfDestroy()
        {
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        /// <summary>
        /// The saved progress covers the item in progress, the timers and the running flag, and it
        /// is restored in the same form.
        /// </summary>
        public ItemProcessingSaveModel GetSaveModel()
        {
            return _processStatus.GetSaveModel();
        }

        public void SetProcessingData(ItemProcessingSaveModel saveModel)
        {
            _processStatus.RestoreFromModel(saveModel);
        }
    }
}
