/*
 * Checks the game's reference data and inventory saving against the real game code. The static
 * constructor runs once for the class, before either test, and fills process-wide state: a
 * GameManager with its ReferencesManager, then ModelsData, which backs ItemBasePool. One test
 * looks up items and the model tables read from the references. The other fills an inventory,
 * counts its change events, then writes a SaveModel to JSON text, parses it back and compares the
 * values.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.MainManagers.GameReferences;
using Assets.Scripts.Controllers.MainManagers.ModelsManager;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GameDataTests
    {
        static GameDataTests()
        {
            // The references as GameManager loads them in development mode, read by the game's ModelsData.
            var gameManager = new GameObject("GameManager").AddComponent<GameManager>();
            var references = new ReferencesManager();
            references.Initialize(gameManager);
            references.LoadReferencesDevMode(true);
            // The references must be on the GameManager before ModelsData.Initialize runs, so this
            // property is set first.
            typeof(GameManager).GetProperty("ReferencesManager").SetValue(gameManager, references);
            new ModelsData().Initialize(gameManager);
        }

        [Fact]
        public void EveryReferenceIsReadIntoTheModels()
        {
            // Items are looked up by name key; a null here means the references lack that item or
            // ModelsData did not read its category.
            foreach (var name in new[] { "knife", "antidote", "water_bottle", "canned_food_fish", "keycard_green", "fuel_cell", "empty_fuel_cell",
                "gas_can_medium", "car_oil", "car_belts", "car_spark_plugs", "car_wheel", "metal_fragment", "wood", "raw_sea_bream", "airdrop_box" })
            {
                Assert.NotNull(ItemBasePool.GetItem(name));
            }

            Assert.NotEmpty(ModelsData.ProducerTemplates);
            Assert.NotEmpty(ModelsData.PlantTemplates);
            Assert.NotEmpty(ModelsData.AnimalTemplates);
            Assert.NotEmpty(ModelsData.BaseBuildingModels);
            Assert.NotEmpty(ModelsData.GameSettingsPresets);
            Assert.NotNull(ModelsData.GameWorldData);
            Assert.NotNull(ItemBasePool.GetItem("starter_pack"));
            // An unknown name gives null rather than throwing.
            Assert.Null(ItemBasePool.GetItem("no_such_item"));
            // Every item must fit at least one per slot; a failure names the item by its first
            // name.
            Assert.All(ModelsData.AllItems.Values, item => Assert.True(item.MaxInSlot > 0, item.Names[0] + " has no room in a slot"));
        }

        [Fact]
        public void InventoryKeepsItsItemsThroughASave()
        {
            var bag = new Inventory();
            // Five slots. AddItemsPack returns the amount that did not fit, so 0 means all 120
            // wood went in.
            bag.Init(5);
            Assert.Equal(0, bag.AddItemsPack(ItemBasePool.GetItem("wood"), 120));
            Assert.True(bag.Add(ItemHolderFactory.GetItem("knife", 1)));
            var changes = 0;
            // The handler is attached after filling, so only the three calls below are counted:
            // the removal of 60, the added pile of 1 and the removal of 1.
            bag.OnChange += () => changes++;
            Assert.True(bag.RemoveAmountResourceByName("wood", 60));
            // Piles changed in place tell the inventory's views, as new piles do.
            Assert.Equal(0, bag.AddItemsPack(ItemBasePool.GetItem("wood"), 1));
            Assert.Equal(0, bag.RemoveAmountResourceAndReturnNotRemovedAmount(ItemBasePool.GetItem("wood"), 1));
            Assert.Equal(3, changes);
            // 120 - 60 + 1 - 1 = 60.
            Assert.Equal(60, bag.GetAmountResourceByName("wood"));
            // Asking for more than is held fails and takes nothing, which the 60 read back after
            // loading also shows.
            Assert.False(bag.RemoveAmountResourceByName("wood", 61));

            // Only the fields the round trip needs are filled; the quick slot and equipment
            // inventories are saved empty.
            var save = new SaveModel
            {
                PlayerSaveModel = new PlayerSaveModel
                {
                    CurrentScene = "FarmIsland",
                    Position = new Vector3(1f, 2f, 3f),
                    Stats = new System.Collections.Generic.Dictionary<string, float> { { "hunger", 40f } },
                    Skills = new System.Collections.Generic.Dictionary<string, float>(),
                    CurrentCraft = new CurrentCraftSaveModel(),
                    PlayerInventory = new PlayerInventorySaveModel
                    {
                        BagInventorySaveModel = bag.GetInventoryBaseSaveModel(),
                        QuickSlotsInventorySaveModel = new Inventory().GetInventoryBaseSaveModel(),
                        EquipmentInventorySaveModel = new Inventory().GetInventoryBaseSaveModel()
                    },
                    LearnedBlueprints = new ListItemBaseSaveModel(new System.Collections.Generic.List<string> { "blueprint_rifle" })
                },
                AllScenesSaveModel = new AllScenesSaveModel()
            };
            // A scene entry with empty JSON shows that scenes survive the round trip by key.
            save.AllScenesSaveModel.ScenesData["FarmIsland"] = new SceneSaveModel(new JSONObject(), "FarmIsland");

            // Serializes to text and parses it back through the string constructor, as a load from
            // disk would.
            var loaded = new SaveModel(save.GetSerializedJson().ToString());

            // BuildInventoryBase rebuilds a working Inventory from the saved model.
            var loadedBag = loaded.PlayerSaveModel.PlayerInventory.BagInventorySaveModel.BuildInventoryBase();
            Assert.Equal(60, loadedBag.GetAmountResourceByName("wood"));
            Assert.Equal(1, loadedBag.GetAmountResourceByName("knife"));
            Assert.Equal(new Vector3(1f, 2f, 3f), loaded.PlayerSaveModel.Position);
            Assert.Equal(40f, loaded.PlayerSaveModel.Stats["hunger"]);
            Assert.True(loaded.AllScenesSaveModel.ScenesData.ContainsKey("FarmIsland"));
            // Blueprints are checked through their JSON form: the first list element's string.
            Assert.Equal("blueprint_rifle", loaded.PlayerSaveModel.LearnedBlueprints.GetSerializedJson().list[0].str);
        }
    }
}
