/*
 * Runs a drivable car on top of EVP.VehicleController and EVP.VehicleAudio. It tracks fuel and
 * wear for each part in CarPartsConditions and keeps a trunk inventory. Init must run first: it
 * fetches components, fills the name, condition and repair-item tables, adds the trunk
 * InventoryBox and the hood controller, and only then sets _initialized so Update starts working.
 * Each frame, Update either holds a parked car on a light brake and watches whether it has been
 * lying on its side, or, while the player's WorldInteractionController points at this car, turns
 * the input modifiers into throttle and steering, burns fuel, wears parts and turns the gauge
 * needles. SetCarData and GetModel read and write the same CarSaveModel fields.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics
{
    public class OihCarController : MonoBehaviour, IBaseInteractive
    {
        #region Public properties

        /// <summary>
        /// SwitchHeadlight toggles CarHeadlight and CarHeadlightGo together, flipping each one's
        /// own active state.
        /// </summary>
        public Light CarHeadlight;
        public GameObject CarHeadlightGo;
        /// <summary>
        /// Turned about its local z axis every initialized frame to match the steering input; Init
        /// stores its starting angles.
        /// </summary>
        public Transform SteeringWheelObject;
        public GameObject TrunkObject;
        public GameObject HoodObject;
        /// <summary>
        /// Dashboard needles, turned about local z by ProcessArrows only while the car is being
        /// driven.
        /// </summary>
        public Transform SpeedArrow;
        public Transform GasLevelArrow;
        public Transform RpmArrow;

        /// <summary>
        /// Init copies these starting values into GasLevel and CarPartsConditions, and a later
        /// SetCarData call overwrites them. The code treats conditions as percentages: body repair
        /// fills up to 100, and the Gasoline entry is a percentage of MaxGasLevel.
        /// </summary>
        public float InitGasLevel;
        public float InitBodyCondition;
        public float InitBeltsCondition;
        public float InitOilCondition;
        public float InitSparkPlugsCondition;
        public float InitWheelFLCondition;
        public float InitWheelFRCondition;
        public float InitWheelRLCondition;
        public float InitWheelRRCondition;

        public GameObject PlayerPlaceInCar;
        public GameObject ExitPoint;
        public bool OneTimeUse { get; set; }

        #region IBaseInteractive

        /// <summary>
        /// While driving, these are added each frame to the current throttle and steering; a value
        /// of zero drops that input straight back to zero.
        /// </summary>
        public float AccelModifier { get; set; }
        public float SteeringModifier { get; set; }

        public EVP.VehicleController VehicleContr { get; set; }

        public EVP.VehicleAudio VehicleAudio { get; set; }

        public GameObject MainGameObject { get; set; }

        public int GlobalId { get; set; }

        public string PrefabName { get; set; }

        /// <summary>
        /// Measured in the same units as MaxGasLevel (60). The Gasoline entry in CarPartsConditions
        /// is always derived from this value and is never worn down directly.
        /// </summary>
        public float GasLevel { get; set; }

        public float MaxGasLevel { get; set; }

        /// <summary>
        /// The inventory item needed to repair each part. Body has no entry because RepairCarPart
        /// repairs it with metal fragments.
        /// </summary>
        public Dictionary<CarPartType, ItemBase> CarPartsTypes { get; set; }

        public Dictionary<CarPartType, float> CarPartsConditions { get; set; }

        public Dictionary<CarPartType, string> CarPartsNames { get; set; }

        public InventoryBox TrunkInventory { get; set; }

        /// <summary>
        /// Update sets this after three seconds on its side without a driver, and Respawn clears
        /// it. While it is set, Use rights the car instead of letting the player in.
        /// </summary>
        public bool NeedRespawn { get; set; }

        #endregion

        #endregion

        #region Private fields

        private Transform _cachedTransform;
        private GameManager _gameManager;
        private PlayerViewController _player;

        /// <summary>
        /// Only z is overwritten each frame, so the wheel keeps the x and y angles it had in the
        /// scene.
        /// </summary>
        private Vector3 _steerWheelRot;

        /// <summary>
        /// Inputs accumulated from the modifiers and kept within -1 to 1 before being handed to
        /// VehicleContr.
        /// </summary>
        private float _currentAccel;
        private float _currentSteer;

        /// <summary>
        /// Seconds the car has stayed rolled more than 60 degrees while nobody drives it; reset to
        /// zero as soon as it is upright again.
        /// </summary>
        private float _tornUpTime;

        /// <summary>
        /// Keeps Update inert until Init has set up every reference it uses.
        /// </summary>
        private bool _initialized;

        #endregion

        #region Public methods

        /// <summary>
        /// Call this once after instantiation and before SetCarData, because it creates the
        /// dictionaries and MaxGasLevel that SetCarData writes into. For example, InitGasLevel 30
        /// gives a Gasoline condition of 100 × 30 / 60 = 50.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = _gameManager.LevelManager.Player;

            _cachedTransform = transform;

            MainGameObject = gameObject;
            VehicleContr = gameObject.GetComponent<EVP.VehicleController>();
            VehicleAudio = gameObject.GetComponent<EVP.VehicleAudio>();

            // Set before the gasoline percentage below, which divides by it.
            MaxGasLevel = 60f;

            _steerWheelRot = SteeringWheelObject.transform.localEulerAngles;

            // TransportManager overwrites this default after Init with the prefab name it actually
            // spawned.
            PrefabName = "Pickup";

            // The trunk is configured (eight slots, no starting items, a name) before its Init
            // call and marked undestroyable afterwards.
            TrunkInventory = TrunkObject.AddComponent<InventoryBox>();
            TrunkInventory.MaxSlots = 8;
            TrunkInventory.InitialItems = new Dictionary<string, int>();
            TrunkInventory.Name = "Trunk";
            TrunkInventory.Init(_gameManager);
            TrunkInventory.Undestroyable = true;

            CarPartsNames = new Dictionary<CarPartType, string>();
            CarPartsNames[CarPartType.Body] = "ui-car_part-body";
            CarPartsNames[CarPartType.Oil] = "ui-car_part-oil";
            CarPartsNames[CarPartType.Belts] = "ui-car_part-belts";
            CarPartsNames[CarPartType.SparkPlugs] = "ui-car_part-spark_plugs";
            CarPartsNames[CarPartType.Gasoline] = "ui-car_part-gasoline";
            CarPartsNames[CarPartType.FrontLeftWheel] = "ui-car_part-fl_wheel";
            CarPartsNames[CarPartType.FrontRightWheel] = "ui-car_part-fr_wheel";
            CarPartsNames[CarPartType.RearLeftWheel] = "ui-car_part-rl_wheel";
            CarPartsNames[CarPartType.RearRightWheel] = "ui-car_part-rr_wheel";

            // TEMP CONDITIONS
            CarPartsConditions = new Dictionary<CarPartType, float>();
            CarPartsConditions[CarPartType.Body] = InitBodyCondition;
            CarPartsConditions[CarPartType.Oil] = InitOilCondition;
            CarPartsConditions[CarPartType.Belts] = InitBeltsCondition;
            CarPartsConditions[CarPartType.SparkPlugs] = InitSparkPlugsCondition;
            GasLevel = InitGasLevel;
            CarPartsConditions[CarPartType.Gasoline] = 100f * GasLevel / MaxGasLevel;
            CarPartsConditions[CarPartType.FrontLeftWheel] = InitWheelFLCondition;
            CarPartsConditions[CarPartType.FrontRightWheel] = InitWheelFRCondition;
            CarPartsConditions[CarPartType.RearLeftWheel] = InitWheelRLCondition;
            CarPartsConditions[CarPartType.RearRightWheel] = InitWheelRRCondition;
            // END TEMP CONDITIONS

            OnInitialize();

            // CarHood Controller посде OnInitialize()
            CarHoodController carHoodController = HoodObject.AddComponent<CarHoodController>();
            carHoodController.Init(_gameManager);
            carHoodController.SetCar(this);

            // Set last so that Update skips every frame until all of the references above exist.
            _initialized = true;
        }

        /// <summary>
        /// Virtual so that a derived car can supply other repair items. All four wheels take the
        /// same item type.
        /// </summary>
        protected virtual void OnInitialize()
        {
            //инициализация объектов, необходимых для ремонта
            CarPartsTypes = new Dictionary<CarPartType, ItemBase>();
            CarPartsTypes[CarPartType.Oil] = ItemBasePool.GetItem("car_oil");
            CarPartsTypes[CarPartType.Belts] = ItemBasePool.GetItem("car_belts");
            CarPartsTypes[CarPartType.SparkPlugs] = ItemBasePool.GetItem("car_spark_plugs");
            CarPartsTypes[CarPartType.Gasoline] = ItemBasePool.GetItem("Gasoline");
            CarPartsTypes[CarPartType.FrontLeftWheel] = ItemBasePool.GetItem("car_wheel");
            CarPartsTypes[CarPartType.FrontRightWheel] = ItemBasePool.GetItem("car_wheel");
            CarPartsTypes[CarPartType.RearLeftWheel] = ItemBasePool.GetItem("car_wheel");
            CarPartsTypes[CarPartType.RearRightWheel] = ItemBasePool.GetItem("car_wheel");
        }

        /// <summary>
        /// Overwrites the trunk contents only when the saved list is non-null and the trunk exists;
        /// otherwise the trunk stays as Init left it. Part conditions and fuel are replaced, and
        /// the Gasoline percentage is recomputed with MaxGasLevel from Init.
        /// </summary>
        public void SetCarData(CarSaveModel carModel)
        {
            if (carModel.InventoryList.InventoryList != null && TrunkInventory != null)
            {
                var invList = new List<Inventory>();
                // Each saved inventory is rebuilt separately, and the trunk then receives the
                // whole list in one call.
                foreach (InventorySaveModel invSaveModel in carModel.InventoryList.InventoryList)
                {
                    invList.Add(invSaveModel.BuildInventoryBase());
                }

                TrunkInventory.SetInventoryList(invList);
            }

            // TEMP CONDITIONS
            CarPartsConditions[CarPartType.Body] = carModel.BodyCondition;
            CarPartsConditions[CarPartType.Oil] = carModel.OilCondition;
            CarPartsConditions[CarPartType.Belts] = carModel.BeltCondition;
            CarPartsConditions[CarPartType.SparkPlugs] = carModel.SparkPlugsCondition;
            GasLevel = carModel.GasLevel;
            CarPartsConditions[CarPartType.Gasoline] = 100f * GasLevel / MaxGasLevel;
            CarPartsConditions[CarPartType.FrontLeftWheel] = carModel.WheelFLCondition;
            CarPartsConditions[CarPartType.FrontRightWheel] = carModel.WheelFRCondition;
            CarPartsConditions[CarPartType.RearLeftWheel] = carModel.WheelRLCondition;
            CarPartsConditions[CarPartType.RearRightWheel] = carModel.WheelRRCondition;
            // END TEMP CONDITIONS

            transform.position = carModel.Position;
            transform.localEulerAngles = carModel.Rotation;
        }

        #region IBaseInteractive

        /// <summary>
        /// Returns true on every path. A car flagged NeedRespawn is righted instead of entered, and
        /// a player under water is refused silently. Otherwise the player's interaction controller
        /// is pointed at this car, which is what makes Update treat it as driven. The pvc argument
        /// is ignored in favour of the player cached in Init.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            if (NeedRespawn)
            {
                Respawn();
                return true;
            }
            
            if (_player.PlayerStatsController.IsUnderWater)
            {
                return true;
            }
            
            _player.WorldInteractionController.CarController = this;
            _player.WorldInteractionController.EnterCar();
            return true;
        }

        /// <summary>
        /// Fetches the player from LevelManager on each call; true only while that player's
        /// controller refers to this car.
        /// </summary>
        public bool IsUsing()
        {
            PlayerViewController player = _gameManager.LevelManager.Player;
            return player.WorldInteractionController.CarController == this;
        }

        #endregion

        public void SwitchHeadlight()
        {
            CarHeadlight.gameObject.SetActive(!CarHeadlight.gameObject.activeSelf);
            CarHeadlightGo.gameObject.SetActive(!CarHeadlightGo.gameObject.activeSelf);
        }

        /// <summary>
        /// Repairs one part from the player's inventory in one of three ways. Fuel is poured from a
        /// medium gas can. The body uses metal fragments, one point per fragment. Any other part is
        /// swapped with a better-condition item of its type.
        /// </summary>
        public void RepairCarPart(CarPartType partType)
        {
            if (partType == CarPartType.Gasoline)
            {
                int countOfGascanMedium =
                    _player.InventoryController.PlayerInventory.GetAmountResource(ItemBasePool.GetItem("gas_can_medium"));
                if (countOfGascanMedium > 0)
                {
                    ItemHolder itemHolder =
                        _player.InventoryController.PlayerInventory.GetItemHolderByItemName("gas_can_medium");
                    // Pours only as much as fits. With MaxGasLevel 60 and GasLevel 45, 15 is
                    // needed: a can holding 10 brings the car to 55 and is emptied, while a can
                    // holding 20 brings it to 60 and keeps 5.
                    float neededGasAmount = MaxGasLevel - GasLevel;
                    if (neededGasAmount > itemHolder.FluidAmount)
                    {
                        GasLevel += itemHolder.FluidAmount;
                        itemHolder.FluidAmount = 0;
                    }
                    else
                    {
                        GasLevel += neededGasAmount;
                        itemHolder.FluidAmount -= neededGasAmount;
                    }

                    // After the 55 case above, the Gasoline condition becomes 100 × 55 / 60 ≈
                    // 91.7.
                    CarPartsConditions[CarPartType.Gasoline] = 100f * GasLevel / MaxGasLevel;
                }
            }
            else if (partType == CarPartType.Body)
            {
                ItemBase metalFragment = ItemBasePool.GetItem("metal_fragment");
                int countOfMetalFragments = _player.InventoryController.PlayerInventory.GetAmountResource(metalFragment);
                // Missing points are counted from the floored condition: for a body at 70.4, 100 -
                // 70 = 30.
                int missedBodyConditionPoints = 100 - Mathf.FloorToInt(CarPartsConditions[CarPartType.Body]);

                // Это механика для полного ремонта.
                if (missedBodyConditionPoints < countOfMetalFragments)
                {
                    // With more fragments than missing points, only the missing points are spent
                    // and the body is set to exactly 100. For example, with 40 fragments, 30 are
                    // used and 10 remain.
                    _player.InventoryController.PlayerInventory.RemoveAmountResource(metalFragment,
                        missedBodyConditionPoints);
                    CarPartsConditions[CarPartType.Body] = 100f;
                }
                else
                {
                    // Это механика для частичного ремонта.
                    _player.InventoryController.PlayerInventory.RemoveAmountResource(metalFragment,
                        countOfMetalFragments);
                    // Otherwise every fragment is spent at one point each: 10 fragments take the
                    // body from 70.4 to 80.4.
                    CarPartsConditions[CarPartType.Body] += countOfMetalFragments;
                }
            }
            else
            {
                int countOfItems = _player.InventoryController.PlayerInventory.GetAmountResource(CarPartsTypes[partType]);
                if (countOfItems > 0)
                {
                    // Looks up the holder by the first name of the part's item type. The swap
                    // below touches only that one holder, even when the player has several.
                    ItemHolder partItemHolder =
                        _player.InventoryController.PlayerInventory.GetItemHolderByItemName(
                            CarPartsTypes[partType].Names[0]);
                    // Swaps conditions only when the carried item is better, so the car's old part
                    // goes back into the inventory. For example, a car at oil 20 with an oil item
                    // at 90 ends with the car at 90 and the item at 20. The bag and the quick
                    // slots are then refreshed to show the new item condition.
                    if (partItemHolder.Condition > CarPartsConditions[partType])
                    {
                        float buf = partItemHolder.Condition;
                        partItemHolder.Condition = CarPartsConditions[partType];
                        CarPartsConditions[partType] = buf;
                        _player.InventoryController.PlayerInventory.BagInventory.ChangedAndNeedsRefresh = true;
                        _player.PlayerUiController.GameScreenView.QuickSlotsPanel.Refresh();
                    }
                }
            }
        }

        #endregion

        #region Private methods

        private void Update()
        {
            if (!_initialized)
            {
                return;
            }

            // With no driver, steering and throttle are zeroed and a light brake of 0.3 is held.
            if (_player.WorldInteractionController.CarController != this)
            {
                VehicleContr.steerInput = 0f;
                VehicleContr.throttleInput = 0f;
                VehicleContr.brakeInput = 0.3f;

                // CarReset
                if (!NeedRespawn)
                {
                    // Maps the roll angle from 0 to 360 onto -180 to 180. For example, z = 270
                    // gives (450 % 360) - 180 = -90, and z = 90 gives 90.
                    float curZRot = (_cachedTransform.localEulerAngles.z + 180f) % 360f - 180f;
                    // The result is always below 180, so this counts any roll beyond 60 degrees
                    // either way; both 90 and -90 above add time.
                    if (curZRot < 181f && curZRot > 60f || curZRot < -60f && curZRot > -181f)
                    {
                        _tornUpTime += Time.deltaTime;
                    }
                    else
                    {
                        _tornUpTime = 0f;
                    }

                    // The roll must last more than three seconds without a break. Once the flag is
                    // set, the check stops running until Respawn clears it.
                    if (_tornUpTime > 3f)
                    {
                        NeedRespawn = true;
                    }
                }

                return;
            }


            // The car moves only with fuel left and the four core parts above zero. In the else
            // branch the inputs are zeroed, but no brake is applied.
            if (GasLevel > 0f && CanDrive())
            {
                #region Movement

                // Input ramps up rather than jumping: with AccelModifier 0.1, throttle reaches 1
                // after ten frames. Releasing the input (modifier 0) resets it at once.
                if (AccelModifier != 0f)
                {
                    _currentAccel += AccelModifier;
                    if (_currentAccel > 1f)
                    {
                        _currentAccel = 1f;
                    }

                    if (_currentAccel < -1f)
                    {
                        _currentAccel = -1f;
                    }
                }
                else
                {
                    _currentAccel = 0f;
                }

                if (SteeringModifier != 0f)
                {
                    _currentSteer += SteeringModifier;
                    if (_currentSteer > 1f)
                    {
                        _currentSteer = 1f;
                    }

                    if (_currentSteer < -1f)
                    {
                        _currentSteer = -1f;
                    }
                }
                else
                {
                    _currentSteer = 0f;
                }

                VehicleContr.steerInput = _currentSteer;
                VehicleContr.throttleInput = _currentAccel;

                #endregion

                #region ComputingFuel and Condition

                // Wear scales with absolute speed and frame time. For speed 20 and a frame time of
                // 0.02 s: 1.5 × 0.02 × 20 / 60 = 0.01, which burns 0.002 fuel and adds 0.2 to
                // PlayerDrived.
                float speedValue = 1.5f * Time.deltaTime * Mathf.Abs(VehicleContr.speed) / 60f;
                float fuelValue = speedValue / 5;
                GasLevel -= fuelValue;
                _gameManager.LevelManager.Player.PlayerStatsController.Ratings.PlayerDrived += fuelValue * 100.0f;

                RecalculateConditions(speedValue);

                #endregion

                // The needles are updated only in this branch, so they stay where they are when
                // the car cannot drive.
                ProcessArrows();
            }
            else
            {
                VehicleContr.steerInput = 0f;
                VehicleContr.throttleInput = 0f;
            }

            // Process visual movements

            _steerWheelRot.z = -VehicleContr.steerInput * 100f;
            // Runs whenever a player is driving, with or without fuel. A steerInput of -1 to 1
            // maps to a wheel z angle of 100 to -100.
            SteeringWheelObject.localEulerAngles = _steerWheelRot;
        }

        /// <summary>
        /// Maps each reading linearly onto a needle angle. Speed 0 gives 145, and a speed of 200/3
        /// ≈ 66.7 gives -145. A full tank gives -60 and an empty one 60. An RPM of 0 gives 133, and
        /// 6000 gives -107.
        /// </summary>
        private void ProcessArrows()
        {
            Vector3 speedArrowRot = SpeedArrow.localEulerAngles;
            speedArrowRot.z = 145f - 290f * (3f * VehicleContr.speed / 200f);
            SpeedArrow.localEulerAngles = speedArrowRot;

            Vector3 gasLevelArrowRot = GasLevelArrow.localEulerAngles;
            gasLevelArrowRot.z = 60f - 120f * (GasLevel / MaxGasLevel);
            GasLevelArrow.localEulerAngles = gasLevelArrowRot;

            Vector3 rpmArrowRot = RpmArrow.localEulerAngles;
            rpmArrowRot.z = 133f - 240f * (VehicleAudio.simulatedEngineRpm / 6000f);
            RpmArrow.localEulerAngles = rpmArrowRot;
        }

        /// <summary>
        /// Wheels and the Gasoline entry are not checked; Update checks fuel separately through
        /// GasLevel.
        /// </summary>
        public bool CanDrive()
        {
            return CarPartsConditions[CarPartType.Body] > 0f && CarPartsConditions[CarPartType.Oil] > 0f &&
                   CarPartsConditions[CarPartType.Belts] > 0f && CarPartsConditions[CarPartType.SparkPlugs] > 0f;
        }

        /// <summary>
        /// Each part wears at its own rate per unit of speedValue. With speedValue 0.01, oil loses
        /// 0.0022 and the body 0.00021. Every worn part is then clamped at zero, so conditions
        /// never go negative. Gasoline is recomputed from GasLevel instead of being worn.
        /// </summary>
        private void RecalculateConditions(float speedValue)
        {
            CarPartsConditions[CarPartType.Body] -= 0.021f * speedValue;
            CarPartsConditions[CarPartType.Oil] -= 0.22f * speedValue;
            CarPartsConditions[CarPartType.Belts] -= 0.05f * speedValue;
            CarPartsConditions[CarPartType.SparkPlugs] -= 0.075f * speedValue;

            CarPartsConditions[CarPartType.Gasoline] = 100f * GasLevel / MaxGasLevel;

            CarPartsConditions[CarPartType.FrontLeftWheel] -= 0.034f * speedValue;
            CarPartsConditions[CarPartType.FrontRightWheel] -= 0.035f * speedValue;
            CarPartsConditions[CarPartType.RearLeftWheel] -= 0.034f * speedValue;
            CarPartsConditions[CarPartType.RearRightWheel] -= 0.033f * speedValue;

            if (CarPartsConditions[CarPartType.Body] < 0f)
            {
                CarPartsConditions[CarPartType.Body] = 0f;
            }

            if (CarPartsConditions[CarPartType.Oil] < 0f)
            {
                CarPartsConditions[CarPartType.Oil] = 0f;
            }

            if (CarPartsConditions[CarPartType.Belts] < 0f)
            {
                CarPartsConditions[CarPartType.Belts] = 0f;
            }

            if (CarPartsConditions[CarPartType.SparkPlugs] < 0f)
            {
                CarPartsConditions[CarPartType.SparkPlugs] = 0f;
            }

            if (CarPartsConditions[CarPartType.FrontLeftWheel] < 0f)
            {
                CarPartsConditions[CarPartType.FrontLeftWheel] = 0f;
            }

            if (CarPartsConditions[CarPartType.FrontRightWheel] < 0f)
            {
                CarPartsConditions[CarPartType.FrontRightWheel] = 0f;
            }

            if (CarPartsConditions[CarPartType.RearLeftWheel] < 0f)
            {
                CarPartsConditions[CarPartType.RearLeftWheel] = 0f;
            }

            if (CarPartsConditions[CarPartType.RearRightWheel] < 0f)
            {
                CarPartsConditions[CarPartType.RearRightWheel] = 0f;
            }
        }

        /// <summary>
        /// Does nothing unless the car is flagged. It zeroes only the roll, keeping position, yaw
        /// and pitch, and resets the flip timer so that detection starts over.
        /// </summary>
        public void Respawn()
        {
            if (NeedRespawn)
            {
                Vector3 zeroZRotation = _cachedTransform.localEulerAngles;
                zeroZRotation.z = 0f;
                _cachedTransform.localEulerAngles = zeroZRotation;
                _tornUpTime = 0f;
                NeedRespawn = false; 
            }         
        }
        
        /// <summary>
        /// Mirrors SetCarData: the same condition fields, GasLevel, world position and local
        /// rotation, plus the trunk inventories wrapped in a list save model.
        /// </summary>
        public CarSaveModel GetModel()
        {
            var carSaveModel = new CarSaveModel();
            carSaveModel.PrefabName = PrefabName;

            carSaveModel.BeltCondition = CarPartsConditions[CarPartType.Belts];
            carSaveModel.BodyCondition = CarPartsConditions[CarPartType.Body];
            carSaveModel.GasLevel = GasLevel;
            carSaveModel.OilCondition = CarPartsConditions[CarPartType.Oil];
            carSaveModel.SparkPlugsCondition = CarPartsConditions[CarPartType.SparkPlugs];
            carSaveModel.WheelFLCondition = CarPartsConditions[CarPartType.FrontLeftWheel];
            carSaveModel.WheelFRCondition = CarPartsConditions[CarPartType.FrontRightWheel];
            carSaveModel.WheelRLCondition = CarPartsConditions[CarPartType.RearLeftWheel];
            carSaveModel.WheelRRCondition = CarPartsConditions[CarPartType.RearRightWheel];

            Transform thisTransform = transform;
            carSaveModel.Position = thisTransform.position;
            carSaveModel.Rotation = thisTransform.localEulerAngles;
            carSaveModel.InventoryList = new InventoryBaseListSaveModel(TrunkInventory.GetInventoryList());
            return carSaveModel;
        }

        #endregion
    }
}
