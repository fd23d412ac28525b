/*
 * Runs an electrical control unit that ties together switches that consume power, gas generators
 * that produce it, and fuel tanks that feed them. ElectricalControlUnitInteractive holds the state
 * and the connections. PowerEcuManager subscribes to its OnPowerConsumptionChanged delegate; when
 * a switch toggles, it sets the unit's state and starts or stops generators to match the load.
 * FuelEcuManager is driven every frame from the unit's Update and draws fuel cells from the tanks
 * while the unit is Working, dropping it to NotEnoughFuel when they run dry. Every state change
 * goes through ChangeStateTo, which sets MainSwitch, tints the mesh and raises StateChanged.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity;
using Assets.Scripts.UI.GameUi.Electricity;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive.Electricity.ControlUnit
{
    public class ElectricalControlUnitInteractive : BaseSceneObject, IInitializable, IBaseInteractive, ILongTapInteractive
    {
        public MeshRenderer EcuMeshRenderer;
        public string Id;
        /// <summary>
        /// Whether the unit is switched on. ChangeStateTo sets it true for Working and false for
        /// NotEnoughPower, and Use sets it directly on a tap.
        /// </summary>
        public bool MainSwitch;
        /// <summary>
        /// Sum of Consumption over the switches that are currently enabled. RefreshPowerConsumption
        /// keeps it up to date incrementally instead of recomputing it.
        /// </summary>
        public float CurrentPowerConsumption;
        public PowerEcuManager PowerEcuManager;
        public FuelEcuManager FuelEcuManager;

        public EcuState State { get; private set; }

        public List<GasGeneratorInteractive> ConnectedGenerators;
        public List<FuelTankInteractive> ConnectedFuelTanks;
        public List<ElectricSwitchInteractive> ConnectedSwitches;

        /// <summary>
        /// Raised with the new total after every switch toggle. PowerEcuManager's constructor
        /// subscribes to it, and RefreshPowerConsumption invokes it directly, so the unit needs
        /// Init before any switch changes state.
        /// </summary>
        public Action<float> OnPowerConsumptionChanged;

        /// <summary>
        /// Upper bound that counts every connected switch, enabled or not; it is recomputed on each
        /// read.
        /// </summary>
        public float MaxPowerConsumption
        {
            get
            {
                float result = 0;
                foreach (ElectricSwitchInteractive electricSwitch in ConnectedSwitches)
                {
                    result += electricSwitch.Consumption;
                }
                return result;
            }
        }

        /// <summary>
        /// Raised by ChangeStateTo only when the state actually changes.
        /// </summary>
        public Action<EcuState> StateChanged;
        private GameManager _gameManager;
        private ElectricityManager _electricityManager;
        private bool _isInitialized;

        /// <summary>
        /// Stores the state as its integer value and SetModel casts it back, so the EcuState order
        /// must stay stable for saves to load.
        /// </summary>
        public override BaseSceneSaveModel GetModel()
        {
            var model = new ElectricalControlUnitSaveModel
            {
                Id = Id,
                State = (int) State,
                Position = transform.localPosition,
                Rotation = transform.localEulerAngles,
                CurrentPowerConsumption = CurrentPowerConsumption
            };

            return model;
        }

        public override void SetModel(BaseSceneSaveModel saveModel)
        {
            var model = saveModel as ElectricalControlUnitSaveModel;
            if (model != null)
            {
                Id = model.Id;
                // Goes through ChangeStateTo so that MainSwitch, the mesh colour and StateChanged
                // listeners follow the loaded state; nothing happens if it equals the current
                // state.
                ChangeStateTo((EcuState) model.State);
                transform.localPosition = model.Position;
                transform.localEulerAngles = model.Rotation;
                CurrentPowerConsumption = model.CurrentPowerConsumption;
            }
        }

        #region IInitializable Implementation

        /// <summary>
        /// Creates both managers and the tank and switch lists. PowerEcuManager must be built here
        /// because its constructor subscribes to OnPowerConsumptionChanged.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _electricityManager = gameManager.LevelManager.ElectricityManager;

            ConnectedSwitches = new List<ElectricSwitchInteractive>();
            ConnectedFuelTanks = new List<FuelTankInteractive>();
            ConnectedSwitches = new List<ElectricSwitchInteractive>();

            PowerEcuManager = new PowerEcuManager(this);
            FuelEcuManager = new FuelEcuManager(this);
            
            
            MainGameObject = gameObject;
            // The name uses the number of units registered before this one, so the first unit
            // becomes "ECU 0"; SetModel may overwrite it when loading.
            Id = "ECU " + _electricityManager.ControlUnits.Count;

            _electricityManager.ControlUnits.Add(this);

            // Applies the colour of the initial state.
            SwitchButtonColor(State);
            _isInitialized = true;
        }

        #endregion IInitializable Implementation

        private void Update()
        {
            if (!_isInitialized) return;

            // Draining fuel is the only per-frame work; power balancing happens on switch events
            // instead.
            FuelEcuManager.ManualUpdate();
        }

        #region IBaseInteractive Implementation

        public GameObject MainGameObject { get; set; }

        public int GlobalId { get; set; }

        #endregion IBaseInteractive Implementation

        #region ILongTapInteractive Implementation

        public bool OneTimeUse { get; set; }

        /// <summary>
        /// A tap toggles the unit. From either fault state it switches on, fits the generators to
        /// the current load and forces Working. From Working it switches off and stops every
        /// enabled generator. In the None state a tap does nothing.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            switch (State)
            {
                case EcuState.NotEnoughFuel:
                    MainSwitch = true;
                    PowerEcuManager.OptimizeProducePower(CurrentPowerConsumption);
                    ChangeStateTo(EcuState.Working);

                    break;
                case EcuState.NotEnoughPower:
                    MainSwitch = true;
                    PowerEcuManager.OptimizeProducePower(CurrentPowerConsumption);
                    ChangeStateTo(EcuState.Working);

                    break;
                case EcuState.Working:
                    MainSwitch = false;
                    ChangeStateTo(EcuState.NotEnoughPower);
                    PowerEcuManager.DisableAllGenerators();
                    break;
            }

            return true;
        }

        /// <summary>
        /// Tanks and generators record this unit as their parent before the matching manager
        /// updates its totals.
        /// </summary>
        public void AddFuelTank(FuelTankInteractive newFuelTankInteractive)
        {
            newFuelTankInteractive.ParentEcu = this;
            FuelEcuManager.AddFuelTank(newFuelTankInteractive);
        }

        public void RemoveFuelTank(FuelTankInteractive removableFuelTankInteractive)
        {
            FuelEcuManager.RemoveFuelTank(removableFuelTankInteractive);
        }

        public void AddGenerator(GasGeneratorInteractive newGenerator)
        {
            newGenerator.ParentEcu = this;
            PowerEcuManager.AddGenerator(newGenerator);
        }

        public void RemoveGenerator(GasGeneratorInteractive removableGenerator)
        {
            PowerEcuManager.RemoveGenerator(removableGenerator);
        }

        /// <summary>
        /// Subscribing here routes the switch's toggles into the consumption total, and through it
        /// into generator control; RemoveSwitch unsubscribes the same handler.
        /// </summary>
        public void AddSwitch(ElectricSwitchInteractive newSwitch)
        {
            newSwitch.LineId = Id + "_" + ConnectedSwitches.Count + 1;
            newSwitch.ParentEcu = this;

            newSwitch.OnStateChanged += OnSwitchStateChanged;

            ConnectedSwitches.Add(newSwitch);
        }

        public void RemoveSwitch(ElectricSwitchInteractive removableSwitch)
        {
            removableSwitch.OnStateChanged -= OnSwitchStateChanged;

            ConnectedSwitches.Remove(removableSwitch);
        }
        
        public bool TryGetFuel(float fuelConsumption)
        {
            return true;
        }

        private void OnSwitchStateChanged(ElectricSwitchInteractive changedSwitch)
        {
            RefreshPowerConsumption(changedSwitch);
        }

        /// <summary>
        /// Adds or subtracts the switch's Consumption according to its new Enabled value, so each
        /// toggle must be reported exactly once. Example: with a total of 5, a 3-unit switch
        /// turning on gives 8, and turning off brings it back to 5.
        /// </summary>
        private void RefreshPowerConsumption(ElectricSwitchInteractive changedSwitch)
        {
            if (changedSwitch.Enabled)
            {
                CurrentPowerConsumption += changedSwitch.Consumption;
            }
            else
            {
                CurrentPowerConsumption -= changedSwitch.Consumption;
            }

            OnPowerConsumptionChanged(CurrentPowerConsumption);
        }

        public void ByLongTapUse()
        {
            ElectricalControlUnitDialogView dialog =
                _gameManager.DisplayManager.ShowDialogView("ECUDialogView") as ElectricalControlUnitDialogView;
            if (dialog != null)
            {
                dialog.SetDataContext(this, _electricityManager);
            }
        }

        #endregion ILongTapInteractive Implementation

        /// <summary>
        /// Only real changes take effect. NotEnoughPower forces MainSwitch off and Working forces
        /// it on; None and NotEnoughFuel leave it as it is.
        /// </summary>
        public void ChangeStateTo(EcuState newState)
        {
            if (State != newState)
            {
                State = newState;
                if (newState == EcuState.NotEnoughPower)
                {
                    MainSwitch = false;
                }
                if (newState == EcuState.Working)
                {
                    MainSwitch = true;
                }
                SwitchButtonColor(State);
                if (StateChanged != null)
                {
                    StateChanged(State);
                }
            }
        }

        /// <summary>
        /// Colour key: gray for None, yellow for NotEnoughFuel, red for NotEnoughPower, green for
        /// Working.
        /// </summary>
        private void SwitchButtonColor(EcuState state)
        {
            switch (state)
            {
                case EcuState.None:
                    EcuMeshRenderer.material.color = Color.gray;
                    break;

                case EcuState.NotEnoughFuel:
                    EcuMeshRenderer.material.color = Color.yellow;
                    break;

                case EcuState.NotEnoughPower:
                    EcuMeshRenderer.material.color = Color.red;
                    break;

                case EcuState.Working:
                    EcuMeshRenderer.material.color = Color.green;
                    break;
            }
        }
    }

    /// <summary>
    /// Draws fuel for the unit's generators from its connected tanks, one cell at a time, into an
    /// internal buffer.
    /// </summary>
    public class FuelEcuManager
    {
        /// <summary>
        /// _getFuelTimer accumulates frame time into one-second ticks; _currentFuelInEcu is the
        /// fuel left from the last cell taken.
        /// </summary>
        private float _getFuelTimer;
        private float _currentFuelInEcu;
        
        

        public ElectricalControlUnitInteractive ParentEcu { get; private set; }
        public List<FuelTankInteractive> ConnectedFuelTanks { get; private set; }

        /// <summary>
        /// MaxFuel = sum of ConnectedFuelTanks.MaxFuelAmount
        /// </summary>
        public float MaxFuel { get; private set; }

        /// <summary>
        /// CurrentFuel = sum of ConnectedFuelTanks.CurrentFuelCellsAmount
        /// </summary>
        public float CurrentFuel { get; private set; }

        public FuelEcuManager(ElectricalControlUnitInteractive parentControlUnit)
        {
            ParentEcu = parentControlUnit;
            
            ConnectedFuelTanks = new List<FuelTankInteractive>();

            CurrentFuel = 0.0f;
            MaxFuel = 0.0f;
        }

        /// <summary>
        /// Runs only while the parent is Working. Once per second, an empty buffer takes one cell
        /// from a tank, or switches the unit to NotEnoughFuel if none is left; otherwise the buffer
        /// loses the generators' per-second consumption. The timer resets to zero, so time beyond
        /// one second in that frame is dropped. Example: 360 per hour is 0.1 per second, so one
        /// cell lasts about ten ticks before the next is drawn.
        /// </summary>
        public void ManualUpdate()
        {
            if (ParentEcu.State != EcuState.Working) return;
            _getFuelTimer += Time.deltaTime;
            if (_getFuelTimer >= 1.0f)
            {
                _getFuelTimer = 0;
                if (_currentFuelInEcu <= 0.0f)
                {
                    bool isRemoved = RemoveFuelCell();

                    if (!isRemoved)
                    {
                        if (ParentEcu.State == EcuState.Working)
                        {
                            ParentEcu.ChangeStateTo(EcuState.NotEnoughFuel);
                        }
                    }
                    else
                    {
                        _currentFuelInEcu++;
                    }
                }
                else
                {
                    _currentFuelInEcu -= ParentEcu.PowerEcuManager.CurrentFuelConsumptionPerSec;
                }
            }
        }

        /// <summary>
        /// Tries the tanks in connection order and stops at the first one that gives a cell;
        /// CurrentFuel is re-summed either way.
        /// </summary>
        public bool RemoveFuelCell()
        {
            foreach (FuelTankInteractive fuelTank in ConnectedFuelTanks)
            {
                bool isRemoved = fuelTank.TryGetFuelCells(1);
                if (isRemoved)
                {
                    RefreshCurrentFuelLevel();
                    return true;
                }
            }
            
            RefreshCurrentFuelLevel();
            return false;
        }
        
        /// <summary>
        /// Duplicate adds are ignored, as are removals of tanks that are not connected, which keeps
        /// the running totals from being counted twice.
        /// </summary>
        public void AddFuelTank(FuelTankInteractive newFuelTankInteractive)
        {
            if (!ConnectedFuelTanks.Contains(newFuelTankInteractive))
            {
                Debug.Log("ECU:AddFuelTank");
                RefreshMaxFuelLevel(newFuelTankInteractive, true);
                ConnectedFuelTanks.Add(newFuelTankInteractive);
            }
        }

        public void RemoveFuelTank(FuelTankInteractive removableFuelTankInteractive)
        {
            if (ConnectedFuelTanks.Contains(removableFuelTankInteractive))
            {
                Debug.Log("ECU:RemoveFuelTank");
                RefreshMaxFuelLevel(removableFuelTankInteractive, false);
                ConnectedFuelTanks.Remove(removableFuelTankInteractive);
            }
        }

        /// <summary>
        /// Adjusts the totals by the tank's values at the moment of the call, so MaxFuel stays the
        /// sum over connected tanks as long as adds and removes pair up.
        /// </summary>
        public void RefreshMaxFuelLevel(FuelTankInteractive fuelTankInteractive, bool toAdd)
        {
            if (toAdd)
            {
                MaxFuel += fuelTankInteractive.MaxFuelAmount;
                CurrentFuel += fuelTankInteractive.CurrentFuelCellsAmount;
            }
            else
            {
                MaxFuel -= fuelTankInteractive.MaxFuelAmount;
                CurrentFuel -= fuelTankInteractive.CurrentFuelCellsAmount;
            }

            Debug.Log("ECU:RefreshFuelLevel " + CurrentFuel + "/" + MaxFuel);
        }

        /// <summary>
        /// Rebuilds CurrentFuel from scratch, which replaces the incremental value after cells have
        /// been taken.
        /// </summary>
        public void RefreshCurrentFuelLevel()
        {
            float currentFuel = 0.0f;
            foreach (FuelTankInteractive fuelTankInteractive in ConnectedFuelTanks)
            {
                currentFuel += fuelTankInteractive.CurrentFuelCellsAmount;
            }
            CurrentFuel = currentFuel;
            
            Debug.Log("ECU:RefreshFuelLevel " + CurrentFuel + "/" + MaxFuel);
        }
    }

    /// <summary>
    /// Keeps the unit's generators split into enabled and disabled lists, with running totals of
    /// power and fuel consumption, and switches generators on or off to meet the switches' load.
    /// </summary>
    public class PowerEcuManager
    {
        private float _currentFuelConsumptionPerHour;

        public ElectricalControlUnitInteractive ParentEcu { get; private set; }

        public List<GasGeneratorInteractive> ConnectedGenerators { get; private set; }
        public List<GasGeneratorInteractive> EnabledGenerators { get; private set; }
        public List<GasGeneratorInteractive> DisabledGenerators { get; private set; }

        /// <summary>
        /// MaxProducePower = sum of ConnectedGenerators.Power
        /// </summary>
        public float MaxProducePower { get; private set; }

        /// <summary>
        /// CurrentProducePower = sum of EnabledGenerators.Power
        /// </summary>
        public float CurrentProducePower { get; private set; }

        /// <summary>
        /// MaxFuelConsumption = sum of ConnectedGenerators.FuelConsumption
        /// </summary>
        public float MaxFuelConsumption { get; private set; }

        /// <summary>
        /// CurrentFuelConsumption = sum of EnabledGenerators.FuelConsumption
        /// </summary>
        public float CurrentFuelConsumptionPerHour
        {
            get
            {
                return _currentFuelConsumptionPerHour;
            }
            private set
            {
                _currentFuelConsumptionPerHour = value;
                // Derived per-second rate used by FuelEcuManager: 7.2 per hour gives 0.002 per
                // second.
                CurrentFuelConsumptionPerSec = _currentFuelConsumptionPerHour / 3600.0f;
            }
        }

        public float CurrentFuelConsumptionPerSec { get; private set; }

        public PowerEcuManager(ElectricalControlUnitInteractive parentControlUnit)
        {
            ParentEcu = parentControlUnit;

            CurrentFuelConsumptionPerHour = 0.0f;
            MaxFuelConsumption = 0.0f;

            CurrentProducePower = 0.0f;
            MaxProducePower = 0.0f;

            ConnectedGenerators = new List<GasGeneratorInteractive>();
            EnabledGenerators = new List<GasGeneratorInteractive>();
            DisabledGenerators = new List<GasGeneratorInteractive>();
            
            
            // This subscription is what makes the manager react to every change in the unit's
            // power consumption.
            parentControlUnit.OnPowerConsumptionChanged += OnPowerConsumptionChanged;
        }

        #region Generators settings

        /// <summary>
        /// A generator that is already running counts at once toward current power and fuel
        /// consumption and joins the enabled list; otherwise it only raises the maximums.
        /// </summary>
        public void AddGenerator(GasGeneratorInteractive newGenerator)
        {
            Debug.Log("ECU:AddGenerator:");

            RefreshMaxProducePower(newGenerator, true);
            if (newGenerator.IsWorking)
            {
                RefreshCurrentProducePower(newGenerator);
            }

            RefreshMaxFuelConsumtion(newGenerator, true);
            if (newGenerator.IsWorking)
            {
                RefreshCurrentFuelConsumption(newGenerator);
            }

            AddGeneratorToLists(newGenerator);
        }

        public void RemoveGenerator(GasGeneratorInteractive removableGenerator)
        {
            Debug.Log("ECU:RemoveGenerator:");

            RefreshMaxProducePower(removableGenerator, false);
            if (removableGenerator.IsWorking)
            {
                DisableGenerator(removableGenerator);
            }

            RefreshMaxFuelConsumtion(removableGenerator, false);
            if (removableGenerator.IsWorking)
            {
                RefreshCurrentFuelConsumption(removableGenerator);
            }

            RemoveGeneratorFromLists(removableGenerator);
        }

        private void AddGeneratorToLists(GasGeneratorInteractive newGenerator)
        {
            ConnectedGenerators.Add(newGenerator);
            if (newGenerator.IsWorking)
            {
                EnabledGenerators.Add(newGenerator);
                // Enabled generators are kept in ascending order of Power, so when
                // OptimizeProducePower cuts back it reaches the weakest ones first.
                EnabledGenerators.Sort(
                    (first, second) => (int)(first.Power - second.Power));
            }
            else
            {
                DisabledGenerators.Add(newGenerator);
            }
        }

        private void RemoveGeneratorFromLists(GasGeneratorInteractive removableGenerator)
        {
            ConnectedGenerators.Remove(removableGenerator);
            EnabledGenerators.Remove(removableGenerator);
            DisabledGenerators.Remove(removableGenerator);
        }

        #region RefreshPowerData

        private void RefreshMaxProducePower(GasGeneratorInteractive generator, bool toAdd)
        {
            if (toAdd)
            {
                MaxProducePower += generator.Power;
            }
            else
            {
                MaxProducePower -= generator.Power;
            }
            Debug.Log("ECU:RefreshProducePower " + CurrentProducePower + "/" + MaxProducePower);
        }

        /// <summary>
        /// The direction follows generator.IsWorking at call time, so this must be called after the
        /// generator has started or stopped. If a running generator appears while the unit is off
        /// and in NotEnoughPower, with positive power, the unit turns to Working.
        /// </summary>
        private void RefreshCurrentProducePower(GasGeneratorInteractive generator)
        {
            if (generator.IsWorking)
            {
                CurrentProducePower += generator.Power;
            }
            else
            {
                CurrentProducePower -= generator.Power;
            }

            if (generator.IsWorking && !ParentEcu.MainSwitch && ParentEcu.State == EcuState.NotEnoughPower && CurrentProducePower > 0)
            {
                ParentEcu.ChangeStateTo(EcuState.Working);
            }
        }

        private void RefreshMaxFuelConsumtion(GasGeneratorInteractive generator, bool toAdd)
        {
            if (toAdd)
            {
                MaxFuelConsumption += generator.FuelConsumption;
            }
            else
            {
                MaxFuelConsumption -= generator.FuelConsumption;
            }

            Debug.Log("ECU:RefreshMaxFuelConsumption " + CurrentFuelConsumptionPerHour + "/" + MaxFuelConsumption);
        }

        /// <summary>
        /// As with RefreshCurrentProducePower, the sign comes from IsWorking, so the call has to
        /// follow StartGenerator or StopGenerator.
        /// </summary>
        private void RefreshCurrentFuelConsumption(GasGeneratorInteractive generator)
        {
            if (generator.IsWorking)
            {
                CurrentFuelConsumptionPerHour += generator.FuelConsumption;
            }
            else
            {
                CurrentFuelConsumptionPerHour -= generator.FuelConsumption;
            }

            Debug.Log("ECU:RefreshCurrentFuelConsumption " + CurrentFuelConsumptionPerHour + "/" + MaxFuelConsumption);
        }

        #endregion RefreshPowerData

        #region Changing enabled/disabled generator

        /// <summary>
        /// Acts only on a connected generator that is in the disabled list, so repeated calls
        /// cannot count it twice.
        /// </summary>
        private void EnableGenerator(GasGeneratorInteractive generator)
        {
            if (ConnectedGenerators.Contains(generator))
            {
                if (DisabledGenerators.Remove(generator))
                {
                    generator.StartGenerator();
                    RefreshCurrentFuelConsumption(generator);
                    RefreshCurrentProducePower(generator);
                    EnabledGenerators.Add(generator);
                }
            }
        }

        private void DisableGenerator(GasGeneratorInteractive generator)
        {
            if (ConnectedGenerators.Contains(generator))
            {
                if (EnabledGenerators.Remove(generator))
                {
                    generator.StopGenerator();
                    RefreshCurrentFuelConsumption(generator);
                    RefreshCurrentProducePower(generator);
                    DisabledGenerators.Add(generator);
                }
            }
        }

        /// <summary>
        /// Removes by position instead of searching, which DisableAllGenerators relies on while
        /// walking the list backwards.
        /// </summary>
        private void DisableGenerator(GasGeneratorInteractive generator, int index)
        {
            if (ConnectedGenerators.Contains(generator))
            {
                generator.StopGenerator();
                RefreshCurrentFuelConsumption(generator);
                RefreshCurrentProducePower(generator);
                DisabledGenerators.Add(generator);
                EnabledGenerators.RemoveAt(index);
            }
        }

        /// <summary>
        /// Compares against what all connected generators could produce, not what is running now.
        /// </summary>
        private bool ValidatePower(float powerConsumption)
        {
            return powerConsumption <= MaxProducePower;
        }

        /// <summary>
        /// Zero or negative demand stops everything. If demand meets or exceeds current output,
        /// disabled generators are started in list order until output covers it. Otherwise enabled
        /// generators are stopped, weakest first, while the rest still produce strictly more than
        /// the demand. Example: with 2, 5 and 10 enabled (total 17) and a demand of 6, stopping 2
        /// leaves 15 and stopping 5 leaves 10; stopping 10 would leave 0, so 10 keeps running.
        /// </summary>
        public void OptimizeProducePower(float powerConsumption)
        {
            if (powerConsumption <= 0)
            {
                DisableAllGenerators();
            }
            else if (powerConsumption >= CurrentProducePower)
            {
                //enable
                foreach (GasGeneratorInteractive generator in DisabledGenerators.ToArray())
                {
                    // The loop runs over a copy because EnableGenerator removes each started
                    // generator from DisabledGenerators.
                    EnableGenerator(generator);
                    if (powerConsumption <= CurrentProducePower)
                    {
                        break;
                    }
                }
            }
            else
            {
                //disable
                foreach (GasGeneratorInteractive generator in EnabledGenerators.ToArray())
                {
                    float generatorPower = generator.Power;
                    if (powerConsumption < (CurrentProducePower - generatorPower))
                    {
                        DisableGenerator(generator);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        public void DisableAllGenerators()
        {
            // Walks backwards so that RemoveAt does not shift entries not yet visited.
            for (int i = EnabledGenerators.Count - 1; i >= 0; i--)
            {
                DisableGenerator(EnabledGenerators[i], i);
            }
        }

        /// <summary>
        /// Demand within MaxProducePower is met and the unit is set to Working. Demand beyond it,
        /// say 20 against a maximum of 15, sets NotEnoughPower without touching the generators.
        /// Zero or less sets None and stops all generators.
        /// </summary>
        private void OnPowerConsumptionChanged(float powerConsumption)
        {
            if (powerConsumption > 0f)
            {
                if (ValidatePower(powerConsumption))
                {
                    OptimizeProducePower(powerConsumption);
                    ParentEcu.ChangeStateTo(EcuState.Working);
                }
                else
                {
                    ParentEcu.ChangeStateTo(EcuState.NotEnoughPower);
                }
            }
            else
            {
                ParentEcu.ChangeStateTo(EcuState.None);
                OptimizeProducePower(powerConsumption);
            }
            Debug.Log("ECU STATE : " + ParentEcu.State);
        }

        #endregion Changing enabled/disabled generator

        #endregion Generators settings
    }
}
