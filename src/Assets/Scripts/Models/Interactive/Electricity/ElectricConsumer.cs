/*
 * Models a powered light that draws power through a switch, which in turn belongs to an electrical
 * control unit. Init must run before anything else: it caches the electricity manager, registers
 * the consumer in its Consumers list and turns the lamp off, and until then Update does nothing.
 * The switch drives the light through OnParentSwitchStateChanged when toggled. Each frame, Update
 * polls the switch's control unit and turns the light off on a fuel or power shortage, then back
 * on once the unit is Working. Saving stores only the switch's LineId, and loading reattaches
 * through the manager's switch lookup.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models.Interactive.Electricity.ControlUnit;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity;
using Assets.Scripts.UI.GameUi.Electricity;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive.Electricity
{
    public class ElectricConsumer : BaseSceneObject, IBaseInteractive
    {
        public LampController LampController;
        public ElectricSwitchInteractive ParentSwitch;

        /// <summary>
        /// Setting this property always calls the lamp controller, even when the new value equals
        /// the old one.
        /// </summary>
        public bool IsTurnedOn
        {
            get { return _isTurnedOn; }
            set
            {
                _isTurnedOn = value;
                SwitchLight(_isTurnedOn);
            }
        }
        public ItemConstructionCustom Item { get; private set; }

        /// <summary>
        /// Copied from the item's PowerConsumption in Init. A switch adds this value to its line
        /// total on attach and subtracts it on detach, so the total stays consistent only if the
        /// value is not changed while attached.
        /// </summary>
        public float Consumption;

        private GameManager _gameManager;
        private ElectricityManager _electricityManager;
        private bool _isTurnedOn;
        private Transform _oldParentTransform;
        private bool _isInitialized;
        private bool _isUsing;

        /// <summary>
        /// A consumer without a switch saves the literal "none", which SetModel checks for.
        /// </summary>
        public override BaseSceneSaveModel GetModel()
        {
            return new ElectricConsumerSaveModel()
            {
                SwitchId = ParentSwitch != null ? ParentSwitch.LineId : "none",
            };
        }

        /// <summary>
        /// Reads _electricityManager, so Init must have run first. An id of "none" only clears the
        /// field. An id the manager cannot resolve leaves the current switch as it was.
        /// </summary>
        public override void SetModel(BaseSceneSaveModel saveModel)
        {
            // The direct cast throws InvalidCastException if given another save model type.
            var consumerModel = (ElectricConsumerSaveModel)saveModel;

            if (consumerModel.SwitchId == "none")
            {
                this.ParentSwitch = null;
                return;
            }
            var sw = _electricityManager.GetSwitchById(consumerModel.SwitchId);
            if (sw != null)
            {
                this.OnChangeSwitch(sw);
            }
        }

        public void Init(GameManager gameManager, ItemConstructionCustom item)
        {
            _gameManager = gameManager;
            _electricityManager = gameManager.LevelManager.ElectricityManager;
            MainGameObject = gameObject;
            Item = item;
            // Reads from Item, so a null item throws here before the consumer is registered.
            this.Consumption = this.Item.PowerConsumption;
            // The lamp starts dark, matching _isTurnedOn's default of false.
            this.LampController.LightOff();
            _electricityManager.Consumers.Add(this);
            _isInitialized = true;
        }

        void Update()
        {
            if (_isInitialized == false)
                return;

            if(ParentSwitch == null || ParentSwitch.ParentEcu == null)
                return;

            // A lit consumer on an enabled switch goes dark only on a fuel or power shortage. A
            // dark one on an enabled switch lights once the unit is Working. A disabled switch is
            // left to OnParentSwitchStateChanged.
            if (this._isTurnedOn)
            {
                if (ParentSwitch.Enabled)
                {
                    if (ParentSwitch.ParentEcu.State == EcuState.NotEnoughFuel || ParentSwitch.ParentEcu.State == EcuState.NotEnoughPower)
                    {
                        IsTurnedOn = false;
                    }
                }
            }
            else
            {
                if (ParentSwitch.Enabled)
                {
                    if (ParentSwitch.ParentEcu.State == EcuState.Working)
                    {
                        IsTurnedOn = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs through the switch's OnStateChanged and mirrors Enabled without checking the unit.
        /// For example, switching on while the unit reports NotEnoughFuel lights the lamp, and the
        /// next Update turns it off again.
        /// </summary>
        public void OnParentSwitchStateChanged(ElectricSwitchInteractive switcher)
        {
            IsTurnedOn = switcher.Enabled;
        }

        public void OnLineIdChanged(string newLineId)
        {
        }

        private void SwitchLight(bool isTurnedOn)
        {
            if(isTurnedOn)
                this.LampController.LightOn();
            else
                this.LampController.LightOff();
        }

        /// <summary>
        /// Reassigning the same switch does nothing. newSwitch must be non-null because AddConsumer
        /// is called on it, and that call also sets IsTurnedOn from the switch's Enabled.
        /// </summary>
        public void OnChangeSwitch(ElectricSwitchInteractive newSwitch)
        {
            if (ParentSwitch != newSwitch)
            {
                if (ParentSwitch != null)
                {
                    ParentSwitch.RemoveConsumer(this);
                }
                this.ParentSwitch = newSwitch;
                this.ParentSwitch.AddConsumer(this);
            }
        }

        /// <summary>
        /// Unregisters from the manager's list and asks the world creator to remove the placed
        /// object.
        /// </summary>
        private void SelfDestroy()
        {
            _electricityManager.Consumers.Remove(this);
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        #region IInteractive impl

        public bool OneTimeUse { get; set; }

        public GameObject MainGameObject { get; set; }

        public int GlobalId { get; set; }

        /// <summary>
        /// Opens the consumer dialog and hands it this consumer and the manager. Returns true even
        /// if the dialog is not an ElectricConsumerDialogView.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            var dialog = _gameManager.DisplayManager.ShowDialogView("ElectricConsumerDialogView", null) as ElectricConsumerDialogView;
            if (dialog != null)
            {
                dialog.SetDataContext(this, _electricityManager);
            }

            return true;
        }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public bool IsUsing()
        {
            _isUsing = false;
            return _isUsing;
        }

        #endregion //IInteractive impl
    }
}
