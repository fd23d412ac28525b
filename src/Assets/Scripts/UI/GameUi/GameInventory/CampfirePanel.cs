/*
 * Campfire conversion panel. Three slot panels show the fuel, source and output inventories, two
 * widgets show conversion and fuel status, and start and stop buttons drive the converter object.
 * The owner must call SetConverterObject before any button click or Refresh, since both read the
 * stored IStartable without a null check. After every start, stop or refresh the panel reads the
 * object's work status. It then shows only the button that fits that status, and the fire
 * particles emit only while work is in progress.
 */
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items.ItemFactory;
using Assets.Scripts.UI.UiBaseControllers;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    using UnityEngine;

    public class CampfirePanel : ItemConvertPanel
    {
        public InventorySlotsPanel FuelInventoryPanel;
        public InventorySlotsPanel SourceInventoryPanel;
        public InventorySlotsPanel OutputInventoryPanel;

        public ItemConvertStatusWidget ConvertStatusWidget;
        public ItemConvertFuelStatusWidget FuelStatusWidget;

        public GameObject StartConvertButton;
        public GameObject StopConvertButton;

        public ParticleSystem OnWorkParticles;

        private IStartable _currentObject;

        protected override void OnInitialize()
        {
            UIEventListener.Get(StartConvertButton).onClick += StartConvert;
            UIEventListener.Get(StopConvertButton).onClick += StopConvert;

            FuelInventoryPanel.Init(GameManager);
            SourceInventoryPanel.Init(GameManager);
            OutputInventoryPanel.Init(GameManager);

            ConvertStatusWidget.Initialize(GameManager);
            FuelStatusWidget.Initialize(GameManager);
        }

        public override void StartConvert(GameObject go)
        {
            // The action is applied to the object first; Refresh then reads the new work status to
            // swap the buttons.
            _currentObject.StartAction();
            Refresh();
        }

        public override void StopConvert(GameObject go)
        {
            _currentObject.StopAction();
            Refresh();
        }

        public override void SetConverterObject(IStartable mainObject)
        {
            //What kind of conversion type is placed (create or burn).
            _currentObject = mainObject;
            //Set the data source
            ConvertStatusWidget.SetStatusData(_currentObject);
            FuelStatusWidget.SetStatusData(_currentObject);
            //Refresh the view.
            UpdateConversionStatus();
        }

        public override void SetInventories(Inventory fuelInventory, Inventory inputInventory, Inventory outputInventory)
        {
            // Only builds the slot views. Items appear on the next Refresh, inventory change event
            // or flagged update.
            FuelInventoryPanel.SetInventory(fuelInventory);
            SourceInventoryPanel.SetInventory(inputInventory);
            OutputInventoryPanel.SetInventory(outputInventory);
        }

        public override void Refresh()
        {
            FuelInventoryPanel.Refresh();
            SourceInventoryPanel.Refresh();
            OutputInventoryPanel.Refresh();
            UpdateConversionStatus();
        }

        private void UpdateConversionStatus()
        {
            var status = _currentObject.GetWorkStatus();
            // Exactly one of the two buttons is active: while OnProgress is true only Stop shows,
            // otherwise only Start.
            OnWorkParticles.enableEmission = status.OnProgress;
            StartConvertButton.SetActive(!status.OnProgress);
            StopConvertButton.SetActive(status.OnProgress);
        }

        private void OnDestroy()
        {
            // Removes the click handlers added in OnInitialize.
            UIEventListener.Get(StartConvertButton).onClick -= StartConvert;
            UIEventListener.Get(StopConvertButton).onClick -= StopConvert;
        }
    }
}
