/*
 * Shows live figures for one electrical control unit as four gauges: fuel level, fuel consumption,
 * produced power and power consumption. Each gauge is a fill ratio plus a "current/max" label.
 * SetDataContext must bind a unit first; until then OnUpdate does nothing. After binding, OnUpdate
 * counts a timer down and redraws all four gauges together every three seconds. The close button
 * handler is added in OnInitialize and removed in OnClose.
 */
namespace Assets.Scripts.UI.GameUi.Electricity
{
    using Models.Interactive.Electricity.ControlUnit;
    using UnityEngine;
    using UiBaseControllers;
    using Controllers.World.Technics;

    public class ElectricalControlUnitDialogView : UiBaseDialogView
    {
        public GameObject CloseButton;
        public UILabel Title;
        public UILabel Idlabel;
        
        /// <summary>
        /// Each Progress field holds the last current/maximum ratio that was computed. It is shown
        /// in the Inspector as a 0–1 slider and copied into its sprite's fillAmount.
        /// </summary>
        [Range(0.0f, 1.0f)]
        public float FuelLevelProgress;
        public UISprite FuelLevelProgressSprite;
        public UILabel FuelLevelLabel;

        [Range(0.0f, 1.0f)]
        public float FuelConsumptionProgress;
        public UISprite FuelConsumptionProgressSprite;
        public UILabel FuelConsumptionLabel;

        [Range(0.0f, 1.0f)]
        public float ProducePowerProgress;
        public UISprite ProducePowerProgressSprite;
        public UILabel ProducePowerLabel;

        [Range(0.0f, 1.0f)]
        public float PowerConsumptionProgress;
        public UISprite PowerConsumptionProgressSprite;
        public UILabel PowerConsumptionLabel;

        private ElectricalControlUnitInteractive _controlUnit;
        
        private ElectricityManager _manager;

        /// <summary>
        /// Seconds left until the next redraw. It starts at zero, so the first redraw happens on
        /// the first update after a unit is bound.
        /// </summary>
        private float _updateTimer;
        /// <summary>
        /// Redraw period in seconds.
        /// </summary>
        private const float _updateTime = 3;

        protected override void OnInitialize()
        {
            UIEventListener.Get(CloseButton).onClick += OnCloseButtonClicked;
        }

        public override void OnUpdate(float deltaTime)
        {
            // Both checks are needed because the dialog can be initialized before SetDataContext
            // supplies a unit.
            if (Initialized && _controlUnit != null)
            {
                _updateTimer -= deltaTime;
                if (_updateTimer <= 0)
                {
                    // The period is added rather than the timer being reset, so any overshoot
                    // carries over. For example, 0.1 left and a 0.25 frame give -0.15, then 2.85,
                    // which keeps redraws on a steady three-second cadence.
                    _updateTimer += _updateTime;
                    UpdateFuelLevel();
                    UpdateFuelConsumption();
                    UpdateProducePower();
                    UpdatePowerConsumption();
                }
            }
        }

        private void UpdateFuelLevel()
        {
            float current = _controlUnit.FuelEcuManager.CurrentFuel;
            float maximum = _controlUnit.FuelEcuManager.MaxFuel;

            // For example, 30 of 120 gives a fill of 0.25 and the label "30/120". The other three
            // gauges follow the same pattern.
            FuelLevelProgress = current/maximum;
            FuelLevelProgressSprite.fillAmount = FuelLevelProgress;

            FuelLevelLabel.text = string.Format("{0}/{1}", current, maximum);
        }

        private void UpdateFuelConsumption()
        {
            // This gauge compares the hourly consumption figure against MaxFuelConsumption.
            float current = _controlUnit.PowerEcuManager.CurrentFuelConsumptionPerHour;
            float maximum = _controlUnit.PowerEcuManager.MaxFuelConsumption;

            FuelConsumptionProgress = current / maximum;
            FuelConsumptionProgressSprite.fillAmount = FuelConsumptionProgress;

            FuelConsumptionLabel.text = string.Format("{0}/{1}", current, maximum);
        }

        private void UpdateProducePower()
        {
            float current = _controlUnit.PowerEcuManager.CurrentProducePower;
            float maximum = _controlUnit.PowerEcuManager.MaxProducePower;

            ProducePowerProgress = current / maximum;
            ProducePowerProgressSprite.fillAmount = ProducePowerProgress;

            ProducePowerLabel.text = string.Format("{0}/{1}", current, maximum);
        }

        private void UpdatePowerConsumption()
        {
            // Power consumption is read from the unit itself, not from one of its managers.
            float current = _controlUnit.CurrentPowerConsumption;
            float maximum = _controlUnit.MaxPowerConsumption;

            PowerConsumptionProgress = current / maximum;
            PowerConsumptionProgressSprite.fillAmount = PowerConsumptionProgress;

            PowerConsumptionLabel.text = string.Format("{0}/{1}", current, maximum);
        }

        public void SetDataContext(ElectricalControlUnitInteractive ecu, ElectricityManager manager)
        {
            _controlUnit = ecu;
            _manager = manager;
            
            // The title comes from a localization key, while the id label shows the unit's raw Id.
            Title.text = Localization.Get("ui-electrical_control_unit");
            Idlabel.text = _controlUnit.Id;
        }

        public override void OnClose()
        {
            // Unsubscribes the handler added in OnInitialize, so the button no longer calls Close
            // on this dialog.
            UIEventListener.Get(CloseButton).onClick -= OnCloseButtonClicked;
        }

        private void OnCloseButtonClicked(GameObject go)
        {
            Close();
        }
    }
}
