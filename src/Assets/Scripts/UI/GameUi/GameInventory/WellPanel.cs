/*
 * Panel for a converter that works without fuel: the fuel inventory passed to SetInventories is
 * ignored, and the source and output slot panels get the other two. The start and stop buttons
 * call the converter object's StartAction or StopAction, then Refresh redraws both slot panels and
 * swaps the buttons so only the one matching the work status shows. The click handlers call into
 * the stored object, so SetConverterObject has to come before the buttons are used.
 */
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    // The well converts without fuel: a source and an output inventory only.
    public class WellPanel : ItemConvertPanel
    {
        public InventorySlotsPanel SourceInventoryPanel;
        public InventorySlotsPanel OutputInventoryPanel;

        public ItemConvertStatusWidget ConvertStatusWidget;

        public GameObject StartConvertButton;
        public GameObject StopConvertButton;

        private IStartable _currentObject;

        /// <summary>
        /// Hooks the button clicks and hands the GameManager to both slot panels and the status
        /// widget.
        /// </summary>
        protected override void OnInitialize()
        {
            UIEventListener.Get(StartConvertButton).onClick += StartConvert;
            UIEventListener.Get(StopConvertButton).onClick += StopConvert;

            SourceInventoryPanel.Init(GameManager);
            OutputInventoryPanel.Init(GameManager);

            ConvertStatusWidget.Initialize(GameManager);
        }

        public override void StartConvert(GameObject go)
        {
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
            _currentObject = mainObject;
            ConvertStatusWidget.SetStatusData(_currentObject);
            UpdateConversionStatus();
        }

        public override void SetInventories(Inventory fuelInventory, Inventory inputInventory, Inventory outputInventory)
        {
            SourceInventoryPanel.SetInventory(inputInventory);
            OutputInventoryPanel.SetInventory(outputInventory);
        }

        public override void Refresh()
        {
            SourceInventoryPanel.Refresh();
            OutputInventoryPanel.Refresh();
            UpdateConversionStatus();
        }

        private void UpdateConversionStatus()
        {
            // Before SetConverterObject there is no work status to read, so the buttons are left
            // as they are.
            if (_currentObject == null)
            {
                return;
            }
            bool onProgress = _currentObject.GetWorkStatus().OnProgress;
            StartConvertButton.SetActive(!onProgress);
            StopConvertButton.SetActive(onProgress);
        }
    }
}
