/*
 * Runs a placeable campfire that burns wood from a one-slot fuel inventory and cooks food from a
 * two-slot source inventory into a two-slot destination inventory. Init must run first, because it
 * builds the inventories and the shared ItemProcessStatus. Update, StartAction, SkipIteration and
 * the open CampfirePanel all read and change that status. StartAction lights the fire; after that,
 * each frame Update advances the fuel and conversion timers, pulls in the next source item,
 * outputs finished results, and either refuels or stops when the wood runs out. The object can
 * also be damaged until it is removed, carried by the player, and saved through its inventory
 * list.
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

namespace Assets.Scripts.Models.Interactive
{
    public class CampFireInteractive : MonoBehaviour, IInitializable, IBaseInteractive, IHitable, IInventoryThing, IMoveable, IStartable
    {
        public ParticleSystem SmokeParticles;

        public GameObject LightGameObject;

        public AudioSource AudioSource;

        public Inventory FuelInventory;

        public Inventory SourceInventory;

        public Inventory DestinationInventory;

        /// <summary>
        /// Current durability. Hit subtracts from it, and the value it holds when Init runs becomes
        /// the maximum that GetMaxHp returns.
        /// </summary>
        public float StrengthPoints;
        private float _maxHp;
        /// <summary>
        /// Slot counts passed to Inventory.Init for the fuel, source and destination inventories,
        /// in that order.
        /// </summary>
        private const int FUEL_INV_SLOTS_AMOUNT = 1;
        private const int SOURCE_INV_SLOTS_AMOUNT = 2;
        private const int DEST_INV_SLOTS_AMOUNT = 2;

        private Transform _oldParentTransform;

        private GameManager _gameManager;

        private CampfirePanel _panel;

        private ItemProcessStatus _processStatus;

        private bool _isInitialized;

        #region IBaseInteractive Implementation

        public GameObject MainGameObject { get; set; }

        public int GlobalId { get; set; }

        #endregion IBaseInteractive Implementation

        #region IInitializable Implementation

        /// <summary>
        /// Must be called before Update does any work, since _processStatus and the inventories are
        /// created here; setting _isInitialized last keeps Update idle until then. Calling it again
        /// replaces all three inventories with empty ones.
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
            // One wood lasts 20 seconds of burning and one food item takes 120 seconds to convert.
            // The full skip price of 10 is scaled down as the conversion advances.
            _processStatus.FullFuelBurnTime = 20f;
            _processStatus.FullResourceConversionTime = 120f; // 2 min
            _processStatus.SkipPrice = 0;
            _processStatus.FullSkipPrice = 10;

            // The fire starts out: particles, light and sound are stopped, and OnProgress stays
            // false until StartAction succeeds.
            StopAction();

            _isInitialized = true;
        }

        #endregion IInitializable Implementation

        #region IStartable Implementation

        public void StartAction()
        {
            // The fire is already burning, so a second call must not take another piece of wood.
            if (_processStatus.OnProgress)
            {
                return;
            }

            GetSomeFuel();

            // Lighting happens only if a wood was just taken or a fuel item is still held; with an
            // empty fuel slot the call does nothing.
            if (_processStatus.ItemFuel != null)
            {
                ActivateBurnEffect();

                ProcessSourceItem();

                _processStatus.OnProgress = true;
            }
        }

        public void SkipIteration()
        {
            // Finishes the current item at once for its remaining SkipPrice. OnProgress is not
            // checked, so a conversion paused by running out of fuel can still be bought out.
            if (_processStatus.ItemProcessing != null && _processStatus.SkipPrice > 0)
            {
                var money = _gameManager.GameMoney.GetMoneyAmount();
                if (money >= _processStatus.SkipPrice)
                {
                    _gameManager.GameMoney.WriteMoney(money - _processStatus.SkipPrice, -_processStatus.SkipPrice);
                    FinalizeItem();
                }
            }
        }

        /// <summary>
        /// Picks the first source slot holding food whose Conversion names the campfire converter,
        /// and takes one unit of it. It returns early while an item is already converting, so
        /// calling it every frame from Update only starts a new item once the previous one is done.
        /// Items that do not match are left in place.
        /// </summary>
        private void ProcessSourceItem()
        {
            if (_processStatus.ItemProcessing != null)
            {
                return;
            }

            for (int i = 0; i < SourceInventory.Slots.Count; i++)
            {
                ItemHolder itemHolder = SourceInventory.Slots[i].PlacedItem;
                if (itemHolder != null && itemHolder.Amount > 0)
                {
                    if (itemHolder.Item is ItemFood)
                    {
                        ItemFood food = itemHolder.Item as ItemFood;
                        if (food.Conversion != null && food.Conversion.ConverterType == "campfire")
                        {
                            _processStatus.ItemProcessing = food;
                            _processStatus.CurrentResourceConversionTime = 0f;
                            itemHolder.Amount--;
                            // Clears the slot when its last unit is taken, so the inventory shows
                            // it as empty.
                            if (itemHolder.Amount == 0)
                            {
                                SourceInventory.Slots[i].PlacedItem = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        public ItemProcessStatus GetWorkStatus()
        {
            return _processStatus;
        }

        #endregion IStartable Implementation

        #region Implementation

        private void Update()
        {
            if (!_isInitialized) return;
            if (_processStatus.OnProgress)
            {
                float deltaTime = Time.deltaTime;

                // Fuel burns every frame while the fire is lit, even when there is nothing to
                // cook.
                _processStatus.CurrentFuelBurnTime += deltaTime;
                // Checking every frame lets food added while the fire burns start converting
                // without another StartAction.
                ProcessSourceItem();
                
                if (_processStatus.ItemProcessing != null)
                {
                    _processStatus.CurrentResourceConversionTime += deltaTime;
                    // The price shrinks with the remaining share of the conversion, rounded up.
                    // With a full price of 10 and 120 seconds, after 30 seconds (120-30)/120 =
                    // 0.75 gives 7.5, so the price is 8. It reaches 0 when the time is up, which
                    // disables SkipIteration.
                    _processStatus.SkipPrice = Mathf.CeilToInt(_processStatus.FullSkipPrice *
                                                               ((_processStatus.FullResourceConversionTime -
                                                                 _processStatus.CurrentResourceConversionTime)/
                                                                _processStatus.FullResourceConversionTime));
                    if (_processStatus.CurrentResourceConversionTime >= _processStatus.FullResourceConversionTime)
                    {
                        FinalizeItem();
                    }
                }

                // When one wood is spent, the timer restarts and another is taken; the fire stops
                // only if none is left. A stopped fire keeps ItemProcessing and its elapsed
                // conversion time, so cooking resumes where it left off after the next
                // StartAction.
                if (_processStatus.CurrentFuelBurnTime >= _processStatus.FullFuelBurnTime)
                {
                    _processStatus.CurrentFuelBurnTime = 0.0f;
                    _processStatus.ItemFuel = null;

                    GetSomeFuel();

                    if (_processStatus.ItemFuel == null)
                    {
                        StopAction();
                        if (_panel != null)
                        {
                            _panel.Refresh();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns each key/amount pair of the item's conversion result into an ItemHolder and places
        /// it in the destination inventory. It then clears the processing slot and immediately
        /// pulls the next source item, so cooking continues without a gap.
        /// </summary>
        private void FinalizeItem()
        {
            foreach (var convertResult in (_processStatus.ItemProcessing as ItemFood).Conversion.ConvertResult)
            {
                ItemHolder itemHolder = FactoryManager.ItemHolderFactory.GetItem(convertResult.Key, convertResult.Value);
                PlaceResult(itemHolder);
            }

            _processStatus.ItemProcessing = null;
            _processStatus.CurrentResourceConversionTime = 0f;

            ProcessSourceItem();

            if (_panel != null)
            {
                _panel.Refresh();
            }
        }

        public void StopAction()
        {
            _processStatus.OnProgress = false;
            SmokeParticles.Stop();
            LightGameObject.SetActive(false);
            AudioSource.Stop();
        }

        #endregion Implementation

        #region IUseItem Implementation

        /// <summary>
        /// Opens the campfire panel for the level's player, taken from LevelManager rather than
        /// from the pvc argument, and binds the three inventories to it. Marking source and
        /// destination as changed makes the following Refresh redraw them.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            PlayerViewController playerViewController = _gameManager.LevelManager.Player;
            _panel = playerViewController.PlayerUiController.GameScreenView.PlayerPanel.ShowWithParams(
                    new Dictionary<string, object>()
                    {
                        {"item_convert_panel", "CampfirePanel"}, {"startable_object", this}
                    }) as CampfirePanel;
            _panel.SetInventories(FuelInventory, SourceInventory, DestinationInventory);
            SourceInventory.ChangedAndNeedsRefresh = true;
            DestinationInventory.ChangedAndNeedsRefresh = true;
            _panel.Refresh();

            return true;
        }

        #endregion IUseItem Implementation

        #region IHit Implementation

        public void Hit(ItemBase item, float damageCoeff)
        {
            // Damage scales with the hitting item: 50 points hit by 10 damage at coefficient 1.5
            // leaves 35.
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
        /// Sets the current points only; GetMaxHp keeps returning the value captured in Init.
        /// </summary>
        public void SetMaxHp(float newHp)
        {
            StrengthPoints = newHp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        #endregion IHit Implementation

        #region IInventoryThing Implementation

        /// <summary>
        /// Returns a new list in the fixed order fuel, source, destination; SetInventoryList reads
        /// the same order back by index.
        /// </summary>
        public List<Inventory> GetInventoryList()
        {
            List<Inventory> result = new List<Inventory>();
            result.Add(FuelInventory);
            result.Add(SourceInventory);
            result.Add(DestinationInventory);

            return result;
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

        #endregion IInventoryThing Implementation

        #region IGrabbable Implementation

        /// <summary>
        /// Remembers the previous parent so Place can return the object to it, then attaches the
        /// object to the player's carry point with zeroed local position and rotation. Making the
        /// Rigidbody kinematic stops physics from pulling it away while it is carried.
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
            // Reparenting keeps the current world position, so the fire is dropped where it was
            // carried.
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;
            return true;
        }

        #endregion IGrabbable Implementation

        #region Burn Effects Implementation

        /// <summary>
        /// Takes one "wood" from the fuel inventory, but only when no fuel item is held. On success
        /// the burn timer restarts, the panel refreshes, the burn effects turn on, and the Firemage
        /// achievement unlock is requested each time.
        /// </summary>
        private void GetSomeFuel()
        {
            if (_processStatus.ItemFuel != null)
            {
                return;
            }

            bool isFuelRemoved = FuelInventory.RemoveAmountResourceByName("wood", 1);
            if (isFuelRemoved)
            {
                _processStatus.ItemFuel = FactoryManager.ItemBasePool.GetItem("wood");
                _processStatus.CurrentFuelBurnTime = 0.0f;
                if (_panel != null)
                {
                    _panel.Refresh();
                }

                ActivateBurnEffect();

                _gameManager.DataManager.SocialManager.AchievementsController.Unlock(AchievementType.Firemage);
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

        #endregion Burn Effects Implementation

        #region ISelfDestroy Implementation

        /// <summary>
        /// Removal goes through the level's world object creator rather than destroying the object
        /// here.
        /// </summary>
        private void SelfDestroy()
        {
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        #endregion ISelfDestroy Implementation
    }
}
