/*
 * Stores fuel cells for an electrical control unit in a one-slot source inventory and collects the
 * spent cells in a one-slot destination inventory. Init must run before anything else: it creates
 * both inventories, looks up the "fuel_cell" item, derives MaxFuelAmount from it and registers the
 * tank with the electricity manager. A unit draws fuel through TryGetFuelCells, which trades the
 * full cells taken for an empty one. Saving records the cell count, the parent unit id and both
 * inventories. The inventories are saved in source-then-destination order, which SetInventoryList
 * relies on when loading.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models.Interactive.Electricity.ControlUnit;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity;
using Assets.Scripts.UI.GameUi.Electricity;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive.Electricity
{
    public class FuelTankInteractive : BaseSceneObject, IInventoryThing, IBaseInteractive
    {
        public ElectricalControlUnitInteractive ParentEcu;
        /// <summary>
        /// Capacity in cells: the fuel cell's per-slot maximum times the source inventory's slot
        /// count. For example, 20 per slot and 1 slot gives 20. If the fuel cell item is not found,
        /// the value is left as it was.
        /// </summary>
        public float MaxFuelAmount;

        public ElectricityManager ElectricityManager { get; private set; }

        public Inventory SourceInventory;
        public Inventory DestinationInventory;

        private GameManager _gameManager;
        private bool _isInitialized;
        private FuelTankPanel _panel;

        private ItemResource _fuelCellItem;

        public ItemConstructionCustom Item { get; private set; }

        public GameObject MainGameObject { get; set; }

        public int GlobalId { get; set; }

        public bool OneTimeUse { get; set; }

        /// <summary>
        /// Counts full cells in the source inventory only, so empties in the destination are
        /// excluded. Depends on the inventories and item that Init sets up.
        /// </summary>
        public int CurrentFuelCellsAmount { get { return SourceInventory.GetAmountResource(_fuelCellItem); } }

        public override BaseSceneSaveModel GetModel()
        {
            // CurrentFuelAmount is written, but SetModel restores the fuel from the inventory
            // list, not from this value.
            return new FuelTankSaveModel()
            {
                CurrentFuelAmount = this.CurrentFuelCellsAmount,
                EcuId = this.ParentEcu != null ? ParentEcu.Id : "none",
                InventorySaveModel = new InventoryBaseListSaveModel(GetInventoryList()),
            };
        }

        public override void SetModel(BaseSceneSaveModel saveModel)
        {
            // The direct cast throws InvalidCastException on another save model type.
            FuelTankSaveModel fuelTankModel = (FuelTankSaveModel)saveModel;
            if (fuelTankModel.EcuId == "none")
            {
                this.ParentEcu = null;
            }
            else
            {
                // ElectricityManager is assigned in Init, so Init must come before loading.
                var ecu = ElectricityManager.GetEcuById(fuelTankModel.EcuId);
                if (ecu != null)
                {
                    ecu.AddFuelTank(this);
                }
            }
            // Rebuilds each saved inventory and replaces the ones made in Init. With no inventory
            // model, the empty inventories from Init are kept.
            if (fuelTankModel.InventorySaveModel != null)
            {
                var inventories = new List<Inventory>();
                foreach (var inventorySave in fuelTankModel.InventorySaveModel.InventoryList)
                {
                    inventories.Add(inventorySave.BuildInventoryBase());
                }
                this.SetInventoryList(inventories);
            }

        }

        public void Init(GameManager gameManager, ItemConstructionCustom item)
        {
            _gameManager = gameManager;
            ElectricityManager = gameManager.LevelManager.ElectricityManager;
            MainGameObject = gameObject;
            SourceInventory = new Inventory();
            DestinationInventory = new Inventory();
            // One slot each, which also fixes MaxFuelAmount at one slot's worth.
            SourceInventory.Init(1);
            DestinationInventory.Init(1);
            Item = item;
            _fuelCellItem = FactoryManager.ItemBasePool.GetItem("fuel_cell") as ItemResource;
            if (_fuelCellItem != null)
                MaxFuelAmount = _fuelCellItem.MaxInSlot * SourceInventory.MaxSlotsAmount;
            ElectricityManager.FuelTanks.Add(this);
            _isInitialized = true;
        }

        /// <summary>
        /// Order matters: index 0 is the source and index 1 is the destination, matching
        /// SetInventoryList and the save model.
        /// </summary>
        public List<Inventory> GetInventoryList()
        {
            return new List<Inventory>()
            {
                this.SourceInventory,
                this.DestinationInventory,
            };
        }

        public void SetInventoryList(List<Inventory> inventoryList)
        {
            // Expects both entries. A null or empty list leaves the current inventories in place.
            if (inventoryList != null && inventoryList.Count > 0)
            {
                SourceInventory = inventoryList[0];
                DestinationInventory = inventoryList[1];
            }
        }

        /// <summary>
        /// Removes the requested number of cells by the fuel item's first name. If removal reports
        /// success, one empty cell is added whatever the count; asking for 3 removes 3 full cells
        /// and adds 1 empty. Otherwise nothing is added and the method returns false.
        /// </summary>
        public bool TryGetFuelCells(int neededFuelCells = 1)
        {
            if (this.SourceInventory.RemoveAmountResourceByName(_fuelCellItem.Names[0], neededFuelCells))
            {
                this.DestinationInventory.Add(new ItemHolder(FactoryManager.ItemBasePool.GetItem("empty_fuel_cell"), 1));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens the player's fuel tank panel with this tank as its model and keeps the panel in
        /// _panel; the method always returns true.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            var player = _gameManager.LevelManager.Player;
            this._panel = player.PlayerUiController.GameScreenView.PlayerPanel.ShowWithParams(new Dictionary<string, object>()
                    {
                        { "fuel_tank_panel", typeof(FuelTankPanel).Name },
                        {"model", this},
                    }) as FuelTankPanel;
            return true;
        }

        /// <summary>
        /// A null newEcu is ignored. Otherwise the tank leaves its old unit and joins the new one.
        /// </summary>
        public void OnEcuChanged(ElectricalControlUnitInteractive newEcu)
        {
            if (newEcu != null)
            {
                if (ParentEcu != null)
                {
                    ParentEcu.RemoveFuelTank(this);
                }
                ParentEcu = newEcu;
                ParentEcu.AddFuelTank(this);   
            }
        }
    }
}
