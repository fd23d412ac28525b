/*
 * Panel for a blood clearing station. It shows one inventory in a slots panel and passes the start
 * button click to whatever StartAction the owner assigned.
 */
using System;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Models.Items.ItemFactory;
using Assets.Scripts.UI.UiBaseControllers;

namespace Assets.Scripts.UI.GameUi.GameInventory
{
    using UnityEngine;

    public class BloodClearingStationPanel : UiBasePanelView
    {
        public InventorySlotsPanel BloodInventoryPanel;

        public GameObject StartBloodClearingButton;

        public Action StartAction;

        protected override void OnInitialize()
        {
            UIEventListener.Get(StartBloodClearingButton).onClick += StartBloodClearing;

            BloodInventoryPanel.Init(GameManager);
        }

        public void SetInventories(Inventory bloodInventory)
        {
            // SetInventory only builds the slot views, so Refresh is called here to draw the items
            // straight away.
            BloodInventoryPanel.SetInventory(bloodInventory);
            BloodInventoryPanel.Refresh();
        }

        private void StartBloodClearing(GameObject go)
        {
            // With no StartAction assigned, the click does nothing.
            if (StartAction != null)
                StartAction();
        }

        public void Refresh()
        {
            BloodInventoryPanel.Refresh();
        }
    }
}
