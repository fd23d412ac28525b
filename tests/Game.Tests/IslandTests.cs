using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Controllers.World.Wheather;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters;
using Assets.Scripts.Controllers.Characters.Behaviours;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.WeaponControllers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.BaseBuildings;
using Assets.Scripts.Controllers.World.CollisionControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Controllers.World.Underwater;
using Assets.Scripts.Controllers.World.ZoneSystem.ZoneApi;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Interactive.Electricity;
using Assets.Scripts.Models.Interactive.Electricity.ControlUnit;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Controllers.MainManagers.InApps;
using Assets.Scripts.Controllers.MainManagers.ModelsManager;
using Assets.Scripts.Models.GameWorldData;
using Assets.Scripts.Models;
using UnityEngine;
using Play;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    // The player's jobs on the island, played through the host from a new game.
    public class IslandTests : IDisposable
    {
        /// <summary>
        /// A slot's index is added to these paths; BagSlot's −1 for a missing item names no object,
        /// so Run fails.
        /// </summary>
        private const string Bag = "BagInventorySlotsPanel/Root/SlotsGrid/Slot_";
        private const string Quick = "QuickSlotsPanel/Root/SlotsGrid/Slot_";
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own data folder and a
        /// fresh new game; Dispose deletes the folder.
        /// </summary>
        private readonly string _data = Path.Combine(Path.GetTempPath(), "play-test-" + Guid.NewGuid().ToString("N"));
        private readonly StringWriter _screen = new StringWriter();
        private readonly Host _host;

        /// <summary>
        /// The waits are game time given to the menu and then the new game before they are clicked
        /// or read.
        /// </summary>
        public IslandTests()
        {
            _host = new Host(_data, _screen);
            _host.Start();
            Run("wait 3", "click NewGameButton", "click YesButton", "wait 3");
        }

        public void Dispose()
        {
            _host.Stop();
            Directory.Delete(_data, true);
        }

        /// <summary>
        /// The output is cleared before each command, so the no-such-object check sees only that
        /// command's report. Any error the host holds fails the batch.
        /// </summary>
        private void Run(params string[] commands)
        {
            foreach (var command in commands)
            {
                _screen.GetStringBuilder().Clear();
                _host.Execute(command);
                Assert.DoesNotContain("no such object", _screen.ToString());
            }
            Assert.True(_host.Errors.Count == 0, string.Join("\n", _host.Errors));
        }

        /// <summary>
        /// Looked up on each use, so it follows the GameManager after a save is continued or
        /// another host starts.
        /// </summary>
        private static GameManager Game => UnityEngine.Object.FindObjectOfType<GameManager>();

        private static PlayerInventory Inventory => Game.LevelManager.Player.InventoryController.PlayerInventory;

        /// <summary>
        /// Null when nothing is held.
        /// </summary>
        private static string InHand => Game.LevelManager.Player.PlayerEquipmentController.GetCurrentItemController().SelectedItem?.Item.Names[0];

        /// <summary>
        /// Null for an empty slot.
        /// </summary>
        private static string At(Inventory inventory, int slot) => inventory.Slots[slot].PlacedItem?.Item.Names[0];

        [Fact]
        public void ItemsMoveBetweenBagQuickSlotsHandsAndGround()
        {
            // A new game's bag holds the knife in slot 0, 5 water bottles in slot 2 and the green
            // keycard in slot 4, as the asserts below show.
            Run("click ModeButtons/Root/InventoryButton", "click " + Bag + "0");
            Assert.Contains("SelectedItemInfoWidget/Root/TypeLabel = item_type-tool", Screen());
            Run("drag " + Bag + "0 " + Quick + "0", "drag " + Bag + "2 " + Quick + "1");
            Assert.Equal("knife", At(Inventory.QuickSlots, 0));
            Assert.Null(At(Inventory.BagInventory, 0));
            // A pile asks how much to move; MoveButton moves all 5.
            Run("click MoveButton");
            Assert.Equal(5, Inventory.QuickSlots.Slots[1].PlacedItem.Amount);

            Run("drag " + Bag + "4 DropPlace", "click PlayerPanel/Root/CloseButton", "wait 2");
            Assert.Equal(0, Inventory.BagInventory.GetAmountResourceByName("keycard_green"));
            // F picks the dropped keycard back up.
            Run("key F 0.2");
            Assert.Equal(1, Inventory.BagInventory.GetAmountResourceByName("keycard_green"));

            Run("click " + Quick + "0", "wait 0.5");
            Assert.Equal("knife", InHand);
            // Clicking the same quick slot again puts the knife away.
            Run("click " + Quick + "0", "wait 0.5");
            Assert.Null(InHand);
            // A water bottle is drunk, not held: 5 − 1 = 4 left and the hand stays empty.
            Run("click " + Quick + "1", "wait 0.5");
            Assert.Equal(4, Inventory.QuickSlots.Slots[1].PlacedItem.Amount);
            Assert.Null(InHand);

            // An item taken from its place goes back to the pool; the next place that gets it is the one taken.
            Run("key D 2.3", "key F 1.3", "key A 2.3", "key W 2", "wait 1.5");
            var taken = Game.LevelManager.ResourceSpawnZonesAgregator.WorldItemsSpawnZones.SelectMany(zone => zone.WorldItemsPlacers).Single(placer => placer.IsCollected);
            var next = new WorldItemSpawnPlacer { ItemName = taken.ItemName, Position = Game.LevelManager.Player.CachedTransform.position };
            // At the player's position, so the F press below reaches it.
            Game.LevelManager.SpawnPoolController.EnableWorldItemPlacerAndPlaceItemInIt(next);
            Run("wait 1.5", "key F 1.3");
            Assert.True(next.IsCollected);

            // The hand lets go of the knife once it leaves its quick slot.
            Run("click " + Quick + "0", "key I 0.2", "drag " + Quick + "0 " + Bag + "9", "wait 0.5");
            Assert.Equal("knife", At(Inventory.BagInventory, 9));
            Assert.Null(InHand);
        }

        [Fact]
        public void PilesStayWithinASlotAndClothingOnlyOnItsWearPoint()
        {
            // Set straight into the slots, without the UI.
            Inventory.BagInventory.Slots[10].PlacedItem = ItemHolderFactory.GetItem("canned_food_fish", 8);
            Inventory.BagInventory.Slots[11].PlacedItem = ItemHolderFactory.GetItem("jacket", 1);
            Run("click ModeButtons/Root/InventoryButton", "drag " + Bag + "3 " + Bag + "10");
            // Slot 3's 4 cans dropped on slot 10's 8 leave 8 and 4; the 12 are kept.
            Assert.Equal(new[] { 8, 4 }, new[] { 3, 10 }.Select(i => Inventory.BagInventory.Slots[i].PlacedItem.Amount));

            // The quick slot takes all 8, then only 2 of slot 10's 4: its pile stops at 10, and 2
            // stay in the bag.
            Run("drag " + Bag + "3 " + Quick + "0", "click MoveButton", "drag " + Bag + "10 " + Quick + "0");
            Assert.Contains("AmountLabel = 2/2", Screen());
            Run("click MoveButton");
            Assert.Equal(10, Inventory.QuickSlots.Slots[0].PlacedItem.Amount);
            Assert.Equal(2, Inventory.BagInventory.Slots[10].PlacedItem.Amount);

            // Neither goes on: the knife is no clothing, and the jacket is not worn on the hat
            // point.
            Run("drag " + Bag + "0 VestSlotView", "drag " + Bag + "11 HatSlotView");
            Assert.Null(At(Inventory.EquipmentInventory, 0));
            Assert.Null(At(Inventory.EquipmentInventory, 1));
            Run("drag " + Bag + "11 VestSlotView");
            Assert.Equal("jacket", At(Inventory.EquipmentInventory, 1));
            // Dropped on the knife's slot, the jacket stays on and the knife stays put.
            Run("drag VestSlotView " + Bag + "0");
            Assert.Equal("jacket", At(Inventory.EquipmentInventory, 1));
            Assert.Equal("knife", At(Inventory.BagInventory, 0));
            Run("drag VestSlotView " + Bag + "11");
            Assert.Equal("jacket", At(Inventory.BagInventory, 11));
            Assert.Null(At(Inventory.EquipmentInventory, 1));
        }

        [Fact]
        public void CraftingPaysTheRecipeAndDeliversTheItemInTime()
        {
            Run("click ModeButtons/Root/CraftButton", "click CommonButton", "click [item-bandage]");
            Assert.Contains("Ingredient_0/ItemNameLabel = item-cloth", Screen());
            // With no cloth the craft does not start.
            Run("click StartCraftButton");
            Assert.Contains("InfoLog/TextLabel = ui-not_enough_resources_to_craft", Screen());
            Assert.Null(Game.LevelManager.Player.CraftController.CurrentCraft);

            Inventory.BagInventory.AddItemsPack(ItemBasePool.GetItem("cloth"), 4);
            // Starting pays the recipe: 4 − 2 = 2 cloth left.
            Run("click StartCraftButton", "wait 1");
            Assert.Equal(2, Inventory.GetAmountResourceByName("cloth"));
            Assert.Contains("StartCraftLabel = ui-cancel_craft", Screen());
            Assert.Contains("RemainingTimeLabel = ", Screen());
            // The same button now cancels, and the 2 cloth come back.
            Run("click StartCraftButton");
            Assert.Equal(4, Inventory.GetAmountResourceByName("cloth"));
            Assert.Null(Game.LevelManager.Player.CraftController.CurrentCraft);

            // Skipping with no money leaves the craft running; it still finishes within the 6
            // seconds.
            Run("click StartCraftButton", "click SkipButton");
            Assert.NotNull(Game.LevelManager.Player.CraftController.CurrentCraft);
            Run("wait 6");
            Assert.Equal(1, Inventory.GetAmountResourceByName("bandage"));

            Game.GameMoney.WriteMoney(100, 100);
            // With money, skipping finishes it at once and costs some of it.
            Run("click StartCraftButton", "click SkipButton", "wait 0.5");
            Assert.Equal(2, Inventory.GetAmountResourceByName("bandage"));
            Assert.True(Game.GameMoney.GetMoneyAmount() < 100);
        }

        [Fact]
        public void StatsDrainConsumablesRaiseThemDeathAndSleepOpenTheirDialogs()
        {
            var stats = Game.LevelManager.Player.PlayerStatsController;
            // A minute drains hunger and thirst below full but not to empty.
            Run("wait 60");
            Assert.InRange(stats.Hunger.CurrentValue, 1f, 99.5f);
            Assert.InRange(stats.Thirst.CurrentValue, 1f, 99.5f);
            Assert.DoesNotContain("HungerView/CurrentLevelLabel = 100\n", Screen());
            Assert.DoesNotContain("ThirstView/CurrentLevelLabel = 100\n", Screen());

            var thirst = stats.Thirst.CurrentValue;
            var hunger = stats.Hunger.CurrentValue;
            // Water from quick slot 1 and a can from quick slot 2, each used by one click.
            Run("click ModeButtons/Root/InventoryButton", "drag " + Bag + "2 " + Quick + "1", "click MoveButton", "drag " + Bag + "3 " + Quick + "2", "click MoveButton",
                "click PlayerPanel/Root/CloseButton", "click " + Quick + "1", "click " + Quick + "2");
            Assert.True(stats.Thirst.CurrentValue > thirst && stats.Hunger.CurrentValue > hunger);
            Assert.Equal(4, Inventory.GetAmountResourceByName("water_bottle"));

            // 150 damage kills the player.
            Game.LevelManager.Player.MakeDamage(150);
            Run("wait 1");
            Assert.Contains("dialog: UiDeadView", Screen());
            // Thirst is emptied first; the respawn below brings it back to at least 49.
            stats.Thirst.UpdateStat(-100);
            Run("click RespawnNowButton");
            // Respawning costs coins; with none the player stays dead.
            Assert.Contains("InfoLog/TextLabel = ui-not_enough_coins", Screen());
            Assert.True(stats.IsDead);
            Game.GameMoney.WriteMoney(200, 200);
            Run("click RespawnNowButton", "wait 2");
            Assert.False(stats.IsDead);
            // The respawn gives 50 health.
            Assert.Equal(50f, stats.Health.CurrentValue, 0);
            Assert.True(stats.Thirst.CurrentValue >= 49f);
            Assert.DoesNotContain("dialog:", Screen());

            // Full infection opens the sleep dialog.
            stats.Infection.UpdateStat(100);
            Run("wait 1");
            Assert.Contains("dialog: UiSleepView", Screen());
        }

        [Fact]
        public void LoadLastSaveAfterDeathStartsANewGameWhenNothingIsSaved()
        {
            // Walking off first shows that the new game puts the player back at z = 500.
            Run("key W 2");
            Game.LevelManager.Player.MakeDamage(150);
            Run("wait 1", "click LoadLastSaveButton", "wait 5");
            var screen = Screen();
            Assert.Contains("screen: GamePlayScreenView (HUD_Simple)", screen);
            Assert.DoesNotContain("dialog:", screen);
            Assert.False(Game.LevelManager.Player.PlayerStatsController.IsDead);
            Assert.Equal(500f, Game.LevelManager.Player.transform.position.z, 1);
        }

        [Fact]
        public void ShopSellsForGameMoneyAndTheStoreNeverPays()
        {
            Run("click ActionButtons/Root/ShopButton");
            var screen = Screen();
            Assert.Contains("dialog: UiNewShopView", screen);
            Assert.Contains("slot_0/BuyButton/Label = 0.99 USD", screen);
            // Buying coins and watching ads pay nothing here: money stays 0 and the ad ends in a
            // warning.
            Run("click slot_0/BuyButton", "click WatchAdButton", "click CloseWindowButton", "click ActionButtons/Root/ShopButton", "click WatchAdButton", "wait 6");
            Assert.Equal(0, Game.GameMoney.GetMoneyAmount());
            Assert.Contains("dialog: UiWarningDialogView", Screen());
            Run("click UiWarningDialogView(Clone)/Root/BackButton");

            Run("click MainCategoryButton", "click [item-water_bottle]/BuyButton");
            Assert.Contains("dialog: UiConfirmDialogView", Screen());
            // Without money the purchase asks to confirm; backing out leaves the 5 bottles.
            Run("click BackButton");
            Assert.Equal(5, Inventory.GetAmountResourceByName("water_bottle"));

            Game.GameMoney.WriteMoney(100, 100);
            Game.LevelManager.Player.PlayerStatsController.Hunger.UpdateStat(-50);
            // With 100, both cost 30 in all: 100 − 30 = 70. The can is eaten at once, so 4 stay,
            // and hunger, lowered by 50, ends above 80.
            Run("click [item-water_bottle]/BuyButton", "click [item-canned_food_fish]/BuyAndUseButton");
            Assert.Equal(70, Game.GameMoney.GetMoneyAmount());
            Assert.Equal(6, Inventory.GetAmountResourceByName("water_bottle"));
            Assert.Equal(4, Inventory.GetAmountResourceByName("canned_food_fish"));
            Assert.True(Game.LevelManager.Player.PlayerStatsController.Hunger.CurrentValue > 80f);
            Assert.Contains("water_bottle", Game.GameServerApi.User.LocalInAppHistory);

            ((StandInStoreController)OihInAppController.m_StoreController).Pay("coins_small");
            // Paying for coins_small through the store controller above added 500: 70 + 500 = 570.
            Assert.Equal(570, Game.GameMoney.GetMoneyAmount());
            Run("click CloseWindowButton");
            Assert.DoesNotContain("dialog:", Screen());
        }

        [Fact]
        public void WorkbenchRecipesAreMadeNextToAPlacedWorkbench()
        {
            foreach (var (name, amount) in new[] { ("wood", 10), ("stone", 25), ("metal_fragment", 2), ("blueprint_furnace", 1) })
            {
                Inventory.BagInventory.AddItemsPack(ItemBasePool.GetItem(name), amount);
            }
            Run("key I 0.2", "drag " + Bag + BagSlot("blueprint_furnace") + " " + Quick + "0", "click PlayerPanel/Root/CloseButton", "click " + Quick + "0");
            Run("click ModeButtons/Root/CraftButton", "click " + CategoryOf("furnace") + "Button", "click [item-furnace]", "click StartCraftButton");
            Assert.Contains("InfoLog/TextLabel = ui-need_workbench_to_craft", Screen());

            // The workbench is crafted within the 21 s wait and goes to the bag.
            Run("click " + CategoryOf("workbench") + "Button", "click [item-workbench]", "click StartCraftButton", "wait 21", "click CraftPanel/Root/CloseButton");
            Assert.Equal(1, Inventory.GetAmountResourceByName("workbench"));
            // Looking down and attacking places the held workbench; the craft controller then has
            // it as CurrentWorkbench.
            Run("key I 0.2", "drag " + Bag + BagSlot("workbench") + " " + Quick + "1", "click PlayerPanel/Root/CloseButton", "click " + Quick + "1", "look 0 -300", "wait 0.5",
                "click ActionButtons/Root/AttackButton", "wait 3");
            Assert.Equal(0, Inventory.GetAmountResourceByName("workbench"));
            Assert.NotNull(Game.LevelManager.Player.CraftController.CurrentWorkbench);

            Run("click ModeButtons/Root/CraftButton", "click " + CategoryOf("furnace") + "Button", "click [item-furnace]", "click StartCraftButton");
            Assert.Equal("furnace", Game.LevelManager.Player.CraftController.CurrentCraft.Item.Names[0]);
        }

        [Fact]
        public void OnlyAMiningToolTakesWoodFromATreeAndLogsAreTheirOwnProducer()
        {
            // The options hide the craft's message as it rises; the next message still shows.
            Run("click ModeButtons/Root/CraftButton", "click CommonButton", "click [item-bandage]", "click StartCraftButton", "click CraftPanel/Root/CloseButton",
                "click GamePlayScreenView(Clone)/Root/OptionsButton", "click CloseWindowButton");
            // Bag slot 0 holds the knife; 4.3 s of W reach a tree.
            Run("click ModeButtons/Root/InventoryButton", "drag " + Bag + "0 " + Quick + "0", "click PlayerPanel/Root/CloseButton",
                "click " + Quick + "0", "key W 4.3", "click ActionButtons/Root/AttackButton", "wait 1");
            Assert.Contains("InfoLog/TextLabel = wrong_mining_instrument", Screen());
            Assert.Equal(0, Inventory.GetAmountResourceByName("wood"));

            Give("stone_hatchet", 1);
            Hold("stone_hatchet", 1);
            Run("click ActionButtons/Root/AttackButton", "wait 1");
            Assert.True(Inventory.GetAmountResourceByName("wood") > 0);
            Assert.Contains("ResourceIncomeWidget/Root/ResourceNameLabel = item-wood", Screen());
            // A tree stays when emptied; its logs go once used up.
            var producers = UnityEngine.Object.FindObjectsOfType<ResourceProducer>();
            Assert.Contains(producers, p => p.ProducerType == ResourceProducerType.WoodLogs && p.SelfDestroyWhenEmpty);
            Assert.Contains(producers, p => p.ProducerType == ResourceProducerType.Tree && !p.SelfDestroyWhenEmpty);
        }

        [Fact]
        public void AGunReloadsFromTheBagAndFiresOneRoundThatHits()
        {
            Give("garden_bed", 1);
            Give("pistol", 1);
            Give("ammo_pistol", 10);
            Hold("garden_bed", 1);
            // A garden bed placed ahead of the player is the target.
            Run("look 0 -200", "wait 0.5", "click ActionButtons/Root/AttackButton");
            Hold("pistol", 0);
            // 0 loaded, 10 in the bag.
            Assert.Contains("AmmoWidget/Root/AmmoLabel = 0/10", Screen());
            Run("click WeaponViewHud/Root/ReloadButton", "wait 0.5");
            // Reloading takes time: half a second in, nothing is loaded yet.
            Assert.Contains("AmmoLabel = 0/10", Screen());
            Run("wait 1.5");
            // The magazine takes 8 of the 10, leaving 2 in the bag.
            Assert.Contains("AmmoLabel = 8/2", Screen());
            Assert.Equal(2, Inventory.GetAmountResourceByName("ammo_pistol"));
            Run("click ActionButtons/Root/AttackButton", "wait 0.5");
            Assert.Contains("AmmoLabel = 7/2", Screen());
            // One round hits the bed.
            Assert.Equal(75f, UnityEngine.Object.FindObjectOfType<GardenBedController>().GetHp());
            // A round that strikes a collider linked to the bed hits the bed.
            var link = new GameObject("Link");
            link.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 2f;
            link.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 0.2f);
            link.AddComponent<HitableReference>().HitableObject = UnityEngine.Object.FindObjectOfType<GardenBedController>().gameObject;
            Run("click ActionButtons/Root/AttackButton", "wait 0.5");
            // The second hit takes another 25: 75 − 25 = 50.
            Assert.Equal(50f, UnityEngine.Object.FindObjectOfType<GardenBedController>().GetHp());
        }

        [Fact]
        public void TheBowNeedsArrowsAndShootsOneFromThePool()
        {
            Give("bow", 1);
            Hold("bow", 0);
            // Without arrows the bow does not shoot.
            Run("click ActionButtons/Root/AttackButton", "wait 1.2");
            Assert.Contains("InfoLog/TextLabel = no_arrows", Screen());

            Give("arrow", 3);
            // One of 3 arrows is shot, leaving 2; it lands within 5 of a tree.
            Run("key W 3.2", "click ActionButtons/Root/AttackButton", "wait 1.5");
            Assert.Equal(2, Inventory.GetAmountResourceByName("arrow"));
            var arrow = UnityEngine.Object.FindObjectOfType<ArrowController>();
            var tree = UnityEngine.Object.FindObjectsOfType<ResourceProducer>().First(p => p.ProducerType == ResourceProducerType.Tree);
            Assert.True((arrow.transform.position - tree.transform.position).magnitude < 5f);

            // An arrow that strikes a collider linked to a hittable object hits that object.
            var bed = new GameObject("Bed").AddComponent<GardenBedController>();
            // A bare bed needs its hit points set.
            bed.SetMaxHp(100f);
            var link = new GameObject("Link");
            link.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 3f;
            link.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 0.2f);
            link.AddComponent<HitableReference>().HitableObject = bed.gameObject;
            Run("click ActionButtons/Root/AttackButton", "wait 1.5");
            Assert.True(bed.GetHp() < 100f);
        }

        [Fact]
        public void TheRodCatchesASeaBreamOverTheWater()
        {
            Give("fishing_rod", 1);
            Hold("fishing_rod", 0);
            Run("key A 2.8", "key W 18.3", "wait 6");
            // Casts until a fish is caught, at most 200 times.
            for (int i = 0; i < 200 && Inventory.GetAmountResourceByName("raw_sea_bream") == 0; i++)
            {
                Run("click ActionButtons/Root/AttackButton", "wait 0.3");
            }
            Run("wait 1.5");
            Assert.Equal(1, Inventory.GetAmountResourceByName("raw_sea_bream"));
            // Put between walls closer than its margin, the fish swims on once they are gone.
            var fish = UnityEngine.Object.FindObjectsOfType<FishController>().First(f => f.transform.position != Vector3.zero);
            var at = fish.transform.position;
            var walls = new GameObject("Walls");
            walls.transform.position = at;
            // Four boxes, each 0.6 from the fish on one side.
            foreach (var side in new[] { new Vector3(0.6f, 0f, 0f), new Vector3(-0.6f, 0f, 0f), new Vector3(0f, 0f, 0.6f), new Vector3(0f, 0f, -0.6f) })
            {
                walls.AddComponent<BoxCollider>().center = side;
            }
            fish.SetPosition(at);
            Run("wait 1");
            UnityEngine.Object.Destroy(walls);
            Run("wait 2");
            Assert.True(fish.transform.position != at);
        }

        [Fact]
        public void TheTorchIsHeldAndDoesNotAttack()
        {
            Give("torch", 1);
            Hold("torch", 0);
            Run("click ActionButtons/Root/AttackButton", "wait 1");
            Assert.Equal("torch", InHand);
            // Attacking with a torch keeps the simple HUD.
            Assert.Contains("screen: GamePlayScreenView (HUD_Simple)", Screen());
        }

        [Fact]
        public void ConstructionsPlaceFromThePileAttachAndComeBackFromTheSave()
        {
            Give("wood_foundation", 2);
            Hold("wood_foundation", 0);
            Assert.Contains("HUD_Construction", Screen());
            Run("look 0 -200", "click ConstructionButtons/Root/MinusButton", "click ActionButtons/Root/AttackButton");
            Assert.Equal(1, Inventory.GetAmountResourceByName("wood_foundation"));
            // The second foundation, a step to the side, attaches to the first at the same height.
            Run("key D 1.4", "click ActionButtons/Root/AttackButton");
            Assert.Equal(0, Inventory.GetAmountResourceByName("wood_foundation"));
            var placed = UnityEngine.Object.FindObjectsOfType<ConstructionObject>();
            Assert.Equal(2, placed.Length);
            Assert.Contains(placed, c => c.Parent != null);
            Assert.Equal(placed[0].transform.position.y, placed[1].transform.position.y, 2);

            Give("plan_shelter", 1);
            Give("hammer", 1);
            Give("wood_plank", 20);
            Give("wood", 10);
            Give("stone", 10);
            Run("key A 1.4", "key A 3");
            Hold("plan_shelter", 1);
            Run("click ActionButtons/Root/AttackButton");
            Hold("hammer", 2);
            // Eight hammer hits build the shelter, using 20 − 6 = 14 planks.
            for (int i = 0; i < 8; i++)
            {
                Run("click ActionButtons/Root/AttackButton", "wait 1");
            }
            Assert.Equal(6, Inventory.GetAmountResourceByName("wood_plank"));
            Assert.True(UnityEngine.Object.FindObjectOfType<BaseBuilding>().BuildingRoot.activeSelf);

            // Saved, left to the menu and continued: both foundations and the building come back.
            Run("click GamePlayScreenView(Clone)/Root/OptionsButton", "click SaveButton", "click YesButton", "wait 1",
                "click GamePlayScreenView(Clone)/Root/OptionsButton", "click ExitButton", "wait 3", "click ContinueGameButton", "wait 5");
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<ConstructionObject>().Length);
            Assert.True(UnityEngine.Object.FindObjectOfType<BaseBuilding>().BuildingRoot.activeSelf);
        }

        [Fact]
        public void AGardenBedGrowsItsSeedIntoTheHarvestWhenTheTimeIsUp()
        {
            Give("garden_bed", 2);
            Give("seed_carrot", 2);
            Hold("garden_bed", 0);
            Run("look 0 -200", "wait 0.5", "click ActionButtons/Root/AttackButton", "wait 0.5");
            // The next bed, aimed at the ground before the first one and then at it, is not placed.
            Hold("garden_bed", 0);
            Run("look 0 -60", "wait 0.5", "look 0 60", "wait 0.5", "click ActionButtons/Root/AttackButton", "wait 0.5");
            Assert.Single(UnityEngine.Object.FindObjectsOfType<GardenBedController>());
            Run("press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton");
            Assert.Contains("panel: GardenBedPanel", Screen());
            Run("drag " + Bag + BagSlot("seed_carrot") + " GardenBedPanel(Clone)/Root/SlotsGrid/Slot_0", "click MoveButton", "click GardenBedPanel(Clone)/Root/PlantButton", "wait 2.5");
            Assert.Contains("PlantView/PlantTitle = item-carrot", Screen());
            // A new planting shows just under 24 hours left.
            Assert.Contains("TimeProgressLabel = 23ui-hours_short 59ui-minutes_short", Screen());
            // Saved under one culture (its own calendar), continued under another: the planting time comes back.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            Run("click PlayerPanel/Root/CloseButton", "click GamePlayScreenView(Clone)/Root/OptionsButton", "click SaveButton", "click YesButton", "wait 1",
                "click GamePlayScreenView(Clone)/Root/OptionsButton", "click ExitButton", "wait 3");
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Run("click ContinueGameButton", "wait 5");

            var bed = UnityEngine.Object.FindObjectOfType<GardenBedController>();
            // The planting time comes back within a minute of now.
            Assert.InRange((DateTime.Now - bed.PlantTime).TotalMinutes, 0, 1);
            // 24 hours back, the time is up.
            bed.PlantTime = DateTime.Now.AddHours(-24);
            Run("wait 2.5");
            // The seed left in the slot stays; the harvest comes once it is taken out.
            Assert.Equal("seed_carrot", At(bed.MainInventory, 0));
            Run("look 0 -200", "wait 0.5", "press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton",
                "drag GardenBedPanel(Clone)/Root/SlotsGrid/Slot_0 " + Bag + "10", "wait 2.5");
            Assert.Equal(1, Inventory.GetAmountResourceByName("seed_carrot"));
            Assert.Equal("carrot", At(bed.MainInventory, 0));
            // The harvest is 3 carrots, counted as one farming.
            Assert.Equal(3, bed.MainInventory.Slots[0].PlacedItem.Amount);
            Assert.Equal(1, Game.LevelManager.Player.PlayerStatsController.Ratings.PlayerFarmed);
        }

        [Fact]
        public void ACampfireBurnsItsFuelToCookInTimeAndCanBeCarriedElsewhere()
        {
            Give("campfire", 1);
            Give("wood", 10);
            Give("raw_meat", 1);
            Hold("campfire", 0);
            Run("look 0 -200", "click ActionButtons/Root/AttackButton", "wait 1",
                "press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton");
            Assert.Contains("panel: CampfirePanel", Screen());
            // Wood as fuel, raw meat as the source.
            Run("drag " + Bag + BagSlot("wood") + " FuelInventoryPanel/Root/SlotsGrid/Slot_0", "click MoveButton",
                "drag " + Bag + BagSlot("raw_meat") + " SourceInventoryPanel/Root/SlotsGrid/Slot_0", "click StartConvertButton", "wait 110");
            // After 110 s nothing is cooked; by 125 s the meat is, and 10 − 3 = 7 wood have
            // burned.
            var campfire = UnityEngine.Object.FindObjectOfType<CampFireInteractive>();
            Assert.Null(At(campfire.DestinationInventory, 0));
            Run("wait 15");
            Assert.Equal("cooked_meat", At(campfire.DestinationInventory, 0));
            Assert.Equal(3, campfire.FuelInventory.Slots[0].PlacedItem.Amount);
            Assert.True(Game.DataManager.SocialManager.AchievementsController.GetSerializedJson()["Firemage"]["Unlocked"].b);
            // Stopped, the fire burns no more: still 3 after 25 s.
            Run("click StopConvertButton", "wait 25");
            Assert.Equal(3, campfire.FuelInventory.Slots[0].PlacedItem.Amount);

            var place = campfire.transform.position;
            // A 1.3 s hold of Use picks the fire up, where 0.3 s opens its panel; attacking after
            // a step aside sets it down over 1.5 away.
            Run("click PlayerPanel/Root/CloseButton", "press ActionButtons/Root/UseButton", "wait 1.3", "release ActionButtons/Root/UseButton",
                "key A 1", "click ActionButtons/Root/AttackButton", "wait 1");
            Assert.True((campfire.transform.position - place).magnitude > 1.5f);

            // A furnace lit before its ore is put in smelts it; a well started with nothing to draw stops.
            Give("furnace", 1);
            Give("wood", 2);
            Give("metal_ore", 1);
            Hold("furnace", 0);
            Run("key A 1", "click ActionButtons/Root/AttackButton", "wait 1", "press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton",
                "drag " + Bag + BagSlot("wood") + " FuelInventoryPanel/Root/SlotsGrid/Slot_0", "click MoveButton", "click StartConvertButton",
                "drag " + Bag + BagSlot("metal_ore") + " SourceInventoryPanel/Root/SlotsGrid/Slot_0", "wait 35", "click PlayerPanel/Root/CloseButton");
            Assert.Equal("metal_fragment", At(UnityEngine.Object.FindObjectOfType<FurnaceInteractive>().DestinationInventory, 0));
            Give("well", 1);
            Hold("well", 0);
            Run("key A 1", "click ActionButtons/Root/AttackButton", "wait 1", "press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton",
                "click StartConvertButton");
            Assert.False(UnityEngine.Object.FindObjectOfType<WellInteractive>().GetWorkStatus().OnProgress);
        }

        [Fact]
        public void TheCarDrivesAndTurnsOnItsFuelAndStandsWithoutIt()
        {
            Run("key W 1.8", "key D 2.6", "look 520 0", "press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton", "wait 0.5");
            // The car starts with 30 of 60 fuel.
            Assert.Contains("GasAmountLabel = 30/60", Screen());
            var car = UnityEngine.Object.FindObjectOfType<OihCarController>();
            var start = car.transform.position;
            Run("press CarControlWidget/Root/AccelButton", "press CarControlWidget/Root/RightTurnButton", "wait 3",
                "release CarControlWidget/Root/RightTurnButton", "release CarControlWidget/Root/AccelButton");
            // Three seconds of throttle and right turn move it over 10, turn it toward +x and burn
            // fuel.
            Assert.True((car.transform.position - start).magnitude > 10f);
            Assert.True(car.transform.forward.x > 0.3f);
            Assert.True(car.GasLevel < 30f);

            // Run dry with the throttle held, the car only slows down.
            car.GasLevel = 0.02f;
            Run("press CarControlWidget/Root/AccelButton", "wait 2");
            Assert.True(car.GasLevel <= 0f);
            var speed = Math.Abs(car.GetComponent<EVP.VehicleController>().speed);
            Run("wait 2", "release CarControlWidget/Root/AccelButton");
            Assert.True(Math.Abs(car.GetComponent<EVP.VehicleController>().speed) < speed);
            Run("click CarControlWidget/Root/LeaveCarButton", "wait 0.5");
            Assert.Contains("HUD_Simple", Screen());
            // Left lying on its other side, the car is marked for its reset.
            car.transform.localEulerAngles = new Vector3(0f, car.transform.localEulerAngles.y, 270f);
            Run("wait 4");
            Assert.True(car.NeedRespawn);
        }

        [Fact]
        public void TheHoodShowsEachPartAGasCanRefuelsAndASparePartReplacesAWornOne()
        {
            var car = UnityEngine.Object.FindObjectOfType<OihCarController>();
            // Belts worn to 20, a spare set in the bag and a can holding 20 fuel.
            car.CarPartsConditions[CarPartType.Belts] = 20f;
            Inventory.AddItem(ItemHolderFactory.GetItem("car_belts"));
            Give("gas_can_medium", 1);
            Inventory.GetItemHolderByItemName("gas_can_medium").FluidAmount = 20f;
            Run("key W 2.8", "key D 2.5", "look 640 0", "look 0 -70", "press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton");
            var screen = Screen();
            Assert.Contains("dialog: CarConditionDialogView", screen);
            Assert.Contains("GasolineWidget/CarPartConditionLabel = ui-condition 50%", screen);
            Assert.Contains("BeltsWidget/CarPartConditionLabel = ui-condition 20%", screen);

            // The can empties into the car: 30 + 20 = 50. The spare goes in at 100, and the worn
            // belts come back to the bag at 20.
            Run("click GasolineWidget/RepairButton", "click BeltsWidget/RepairButton");
            Assert.Equal(50f, car.GasLevel);
            Assert.Equal(0f, Inventory.GetItemHolderByItemName("gas_can_medium").FluidAmount);
            Assert.Equal(100f, car.CarPartsConditions[CarPartType.Belts]);
            Assert.Equal(20f, Inventory.GetItemHolderByItemName("car_belts").Condition);
        }

        [Fact]
        public void TheBoatTravelsToAnotherIslandAndBackToTheSavedOne()
        {
            Give("wood_foundation", 2);
            Hold("wood_foundation", 0);
            // One foundation is placed on FarmIsland to be found again after the trip.
            Run("look 0 -200", "click ActionButtons/Root/AttackButton", "click " + Quick + "0", "look 0 120",
                "key A 1.3", "key W 5.5", "press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton");
            Assert.Contains("dialog: WorldMapDialogView", Screen());
            Run("click WorldMapDialogView(Clone)/Root/HarborIsland", "wait 6");
            // Another island has none of FarmIsland's constructions.
            Assert.Equal("HarborIsland", Game.LevelManager.SelectedScene);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<ConstructionObject>());
            Assert.Contains("screen: GamePlayScreenView (HUD_Simple)", Screen());

            Run("key W 3", "key A 1.3", "key W 2.5", "look 0 -80", "press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton",
                "click WorldMapDialogView(Clone)/Root/MainIsland", "wait 6");
            // MainIsland on the map leads to the FarmIsland scene, and its foundation is back.
            Assert.Equal("FarmIsland", Game.LevelManager.SelectedScene);
            Assert.Single(UnityEngine.Object.FindObjectsOfType<ConstructionObject>());
        }

        [Fact]
        public void ASwitchLightsTheLampOnTheUnitsGeneratorWhichBurnsTheTanksCellsAndTheLinksComeBackFromTheSave()
        {
            Give("wood_foundation", 2);
            Give("fuel_cell", 3);
            Hold("wood_foundation", 0);
            Run("look 0 -200");
            for (int i = 0; i < 5; i++)
            {
                Run("click ConstructionButtons/Root/MinusButton");
            }
            Run("click ActionButtons/Root/AttackButton", "key D 1.4", "click ActionButtons/Root/AttackButton", "key A 1.4", "look 0 30");
            // Unit, generator, tank, switch and lamp on the foundation's custom placers 2, 1, 0, 3, 4, a lamp and a generator on the side foundation.
            foreach (var (part, look) in new[] { ("control_unit", "0"), ("gas_generator", "-80"), ("fuel_tank", "-80"), ("electric_switch", "240"), ("electric_lamp", "80"), ("electric_lamp", "80"), ("gas_generator", "80") })
            {
                Give(part, 1);
                Hold(part, 1);
                Run("look " + look + " 0", "click ActionButtons/Root/AttackButton");
            }
            // Both lamps are consumers.
            Assert.Equal(2, Game.LevelManager.ElectricityManager.Consumers.Count);
            Run("look -80 0");

            // The dialogs' picks set the parts' links; all 3 fuel cells go into the tank.
            Run("press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton", "pick ElectricConsumerDialogView(Clone)/Root/PopupList",
                "click ElectricConsumerDialogView(Clone)/Root/CloseButton", "look -80 0",
                "press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton", "pick ElectricConsumerDialogView(Clone)/Root/PopupList",
                "click ElectricConsumerDialogView(Clone)/Root/CloseButton", "look -80 0", "press ActionButtons/Root/UseButton", "wait 1.3", "release ActionButtons/Root/UseButton",
                "pick ElectricSwitchDialogView(Clone)/Root/PopupList", "click ElectricSwitchDialogView(Clone)/Root/CloseButton", "look -240 0",
                "press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton", "pick FuelTankPanel(Clone)/Root/PopupList",
                "drag " + Bag + BagSlot("fuel_cell") + " FuelTankPanel(Clone)/Root/SourceInventoryPanel/Root/SlotsGrid/Slot_0", "click MoveButton",
                "click PlayerPanel/Root/CloseButton", "look 80 0", "press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton",
                "pick GeneratorDialogView(Clone)/Root/PopupList", "click GeneratorDialogView(Clone)/Root/CloseButton");
            var ecu = UnityEngine.Object.FindObjectOfType<ElectricalControlUnitInteractive>();
            var lamps = UnityEngine.Object.FindObjectsOfType<LampController>();
            var tank = UnityEngine.Object.FindObjectOfType<FuelTankInteractive>();
            // Nothing runs before the switch is turned on.
            Assert.Equal(EcuState.None, ecu.State);

            // Switched on, one generator gives 100 and burns a cell: 3 − 1 = 2, the empty cell in
            // the output.
            Run("look 160 0", "press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton", "wait 3");
            Assert.Equal(EcuState.Working, ecu.State);
            Assert.All(lamps, lamp => Assert.True(lamp.IsOn));
            Assert.Equal(100f, ecu.PowerEcuManager.CurrentProducePower);
            Assert.Equal(2, tank.SourceInventory.Slots[0].PlacedItem.Amount);
            Assert.Equal("empty_fuel_cell", At(tank.DestinationInventory, 0));

            // Switched off, the lamps go out and no power is made.
            Run("press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton", "wait 0.5");
            Assert.All(lamps, lamp => Assert.False(lamp.IsOn));
            Assert.Equal(0f, ecu.PowerEcuManager.CurrentProducePower);

            Run("press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton");
            // Each part comes back once, however often the game is saved and continued.
            var manager = Game.LevelManager.ElectricityManager;
            for (int i = 0; i < 2; i++)
            {
                Run("click GamePlayScreenView(Clone)/Root/OptionsButton", "click SaveButton", "click YesButton", "wait 1",
                    "click GamePlayScreenView(Clone)/Root/OptionsButton", "click ExitButton", "wait 3", "click ContinueGameButton", "wait 5");
                manager = Game.LevelManager.ElectricityManager;
                Assert.Single(manager.ControlUnits);
                Assert.Equal(2, manager.Generators.Count);
                Assert.Equal(2, manager.Consumers.Count);
            }
            ecu = manager.ControlUnits[0];
            Assert.Equal(EcuState.Working, ecu.State);
            Assert.Same(ecu, manager.Generators[0].ParentEcu);
            Assert.Same(ecu, manager.FuelTanks[0].ParentEcu);
            Assert.All(manager.Consumers, consumer => Assert.Same(manager.Switches[0], consumer.ParentSwitch));
            Assert.All(UnityEngine.Object.FindObjectsOfType<LampController>(), lamp => Assert.True(lamp.IsOn));
            Assert.Equal(100f, ecu.PowerEcuManager.CurrentProducePower);

            // The player faces the switch again; a line that needs more than the generators give leaves the unit short of power.
            Run("look 0 -200", "look 0 30", "press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton");
            Assert.Equal(EcuState.None, ecu.State);
            // 150 needed against 100 given.
            manager.Switches[0].Consumption = 150f;
            Run("press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton");
            Assert.Equal(EcuState.NotEnoughPower, ecu.State);

            // The side foundation's generator linked: the unit runs both, switched off it stops both and stays off;
            // a running generator taken off the unit stops and its power goes with it.
            manager.Generators[1].OnEcuChanged(ecu);
            Run("look -80 0", "press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton");
            // Two generators give 200.
            Assert.Equal(200f, ecu.PowerEcuManager.CurrentProducePower);
            Run("press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton");
            Assert.Equal(EcuState.NotEnoughPower, ecu.State);
            Assert.Equal(0f, ecu.PowerEcuManager.CurrentProducePower);
            Run("press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton");
            ecu.RemoveGenerator(manager.Generators[1]);
            Assert.False(manager.Generators[1].IsWorking);
            Assert.Equal(100f, ecu.PowerEcuManager.CurrentProducePower);

            // A switch given its hit points outlasts a knife's hit.
            manager.Switches[0].SetMaxHp(100f);
            // The knife's damage points come off the 100.
            manager.Switches[0].Hit(ItemBasePool.GetItem("knife"), 1f);
            Assert.Equal(100f - ItemBasePool.GetItem("knife").DamagePoints, manager.Switches[0].GetHp());
        }

        [Fact]
        public void TheClockRunsTheSkyAndTheSoundsAndRollsOverToTheNextDay()
        {
            var time = Game.LevelManager.WorldController.GameTimeController;
            // A new game starts at 9:00; 60 s of play move the clock to 10.
            Assert.Contains("TimeLabel = 9 : 0", Screen());
            Run("wait 60");
            Assert.Equal(10, time.Hours);
            Assert.Contains("TimeLabel = 10 : ", Screen());
            // The sky's hour is the cycle's fraction times 24, within an hour.
            Assert.Equal(time.GetDayNightCycleSmoothPercent() * 24f, UnityEngine.Object.FindObjectOfType<TOD_Sky>().Cycle.Hour, 1);
            Assert.Contains("birds_sounds", See());

            var day = time.GetCurrentGameDay();
            // Half a second before the cycle ends; the day rolls over to hour 0.
            time.SetCurrentCycleTime(time.GetFullCycleTime() - 0.5f);
            Run("wait 6");
            Assert.Equal(day + 1, time.GetCurrentGameDay());
            Assert.Equal(0, time.Hours);
            Assert.Contains("night_nature_sounds", See());
            // A walk toward the shore brings the shore sounds.
            Run("key W 1.5", "wait 6");
            Assert.Contains("sea_shore_sounds", See());
        }

        [Fact]
        public void RainComesWithTheMonthsChanceShowsAndStops()
        {
            var time = Game.LevelManager.WorldController.GameTimeController;
            var weather = Game.LevelManager.WorldController.WeatherManager;
            foreach (var month in ModelsData.GameWorldData.MonthsData)
            {
                // Every month's chance set to 100, so the next day draws a rain event.
                typeof(MonthData).GetProperty("RainChance").SetValue(month, 100f);
            }
            // The day rolls over here and draws its weather.
            time.SetCurrentCycleTime(time.GetFullCycleTime() - 0.5f);
            Run("wait 1");
            Assert.False(weather.RainObject.activeSelf);
            // The day's rain starts and ends at the times its event drew.
            var rain = typeof(WeatherManager).GetField("_currentEvent", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(weather);
            float DayTime(string field) => (float)typeof(BaseWeatherEvent).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(rain);
            // The drawn times are fractions of the cycle; times the full cycle they give the
            // moment, and 1 s past it the rain is on.
            time.SetCurrentCycleTime(time.GetFullCycleTime() * (DayTime("StartDayTime") + DayTime("StartTime")) + 1f);
            Run("wait 1");
            Assert.True(weather.RainObject.activeSelf);
            Assert.Contains("rain_looped", See());
            time.SetCurrentCycleTime(time.GetFullCycleTime() * DayTime("EndDayTime") + 1f);
            Run("wait 1");
            Assert.False(weather.RainObject.activeSelf);
        }

        [Fact]
        public void TheAirplaneDropsItsRewardOnceEveryOtherDay()
        {
            Run("wait 20");
            // 20 s in, the plane's sound plays.
            Assert.True(GameObject.Find("airplane_pass").GetComponent<AudioSource>().isPlaying);
            Run("wait 35", "look 0 -150", "press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton", "wait 0.5");
            var box = UnityEngine.Object.FindObjectOfType<AirdropBoxController>();
            // By 55 s its box has landed, with water in slot 0.
            Assert.True(box.transform.position.y < 1f);
            Assert.Equal("Air Drop", box.GetComponent<InventoryBox>().Name);
            Assert.Contains("InventorySlotsPanel(Clone)/Root/SlotsGrid/Slot_0/Root/ItemIcon = icon_water_bottle", Screen());
            var water = Inventory.GetAmountResourceByName("water_bottle");
            Run("drag InventorySlotsPanel(Clone)/Root/SlotsGrid/Slot_0 " + Bag + "10");
            // MoveButton shows only when the move asks how much to take.
            if (Screen().Contains("MoveButton"))
            {
                Run("click MoveButton");
            }
            Assert.True(Inventory.GetAmountResourceByName("water_bottle") > water);
            // A second flight in the same run drops again.
            Game.LevelManager.AirplaneManager.ActivateAirplane(0);
            Run("wait 16");
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<AirdropBoxController>().Length);

            // Two days played: the next start drops once, the one after does not.
            Game.LevelManager.Player.PlayerStatsController.TotalSecondsPlayed = 2 * 1200 + 10;
            Run("click PlayerPanel/Root/CloseButton");
            for (int start = 0; start < 2; start++)
            {
                Run("click GamePlayScreenView(Clone)/Root/OptionsButton", "click SaveButton", "click YesButton", "wait 1",
                    "click GamePlayScreenView(Clone)/Root/OptionsButton", "click ExitButton", "wait 3", "click ContinueGameButton", "wait 50");
                // Only the first start drops; both keep 2 as the last drop day.
                Assert.Equal(start == 0, UnityEngine.Object.FindObjectOfType<AirdropBoxController>() != null);
                Assert.Equal(2, Game.LevelManager.Player.PlayerStatsController.LastAirDropDay);
            }
        }

        [Fact]
        public void TheLootZoneFillsItsBoxWhileThePlayerIsAwayAndItsItemsCanBeTaken()
        {
            var box = UnityEngine.Object.FindObjectOfType<LootInventoryBox>();
            // The box is filled from the start.
            Assert.Equal("water_bottle", At(box.GetInventoryList()[0], 0));
            // 44 s of D reach the box.
            Run("key D 44", "look 640 0", "look 0 -250", "press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton", "wait 0.5");
            Assert.Contains("CentralInfoLabel = Loot", Screen());
            var fish = Inventory.GetAmountResourceByName("canned_food_fish");
            // Slot 1 holds a can: one more in the bag.
            Run("drag InventorySlotsPanel(Clone)/Root/SlotsGrid/Slot_1 " + Bag + "10");
            Assert.Equal(fish + 1, Inventory.GetAmountResourceByName("canned_food_fish"));

            // Loaded with the player beside it, the zone keeps its boxes out of the way.
            Run("click PlayerPanel/Root/CloseButton", "click GamePlayScreenView(Clone)/Root/OptionsButton", "click SaveButton", "click YesButton", "wait 1",
                "click GamePlayScreenView(Clone)/Root/OptionsButton", "click ExitButton", "wait 3", "click ContinueGameButton", "wait 5");
            Assert.Null(UnityEngine.Object.FindObjectOfType<LootInventoryBox>());
        }

        [Fact]
        public void TheWolfWandersChasesAndBitesWithinItsRangeAndDiesOfEnoughHitsGivingItsMeat()
        {
            Give("pistol", 1);
            Give("ammo_pistol", 8);
            Hold("pistol", 0);
            // 8 rounds loaded before walking off.
            Run("click WeaponViewHud/Root/ReloadButton", "wait 2", "key A 12", "wait 1");
            var wolf = UnityEngine.Object.FindObjectOfType<PredatorAnimal>();
            Assert.Equal(AnimalType.Wolf, wolf.AnimalType);
            Assert.IsType<PredatorWanderState>(wolf.Behaviour.CurrentState);
            // Nearer until the wolf comes and bites, then the shots, before its bites kill.
            var health = Game.LevelManager.Player.PlayerStatsController.Stats["Health"];
            Run("click ModeButtons/Root/AutoAimButton");
            // Stepped in until the first bite, at most 60 steps.
            for (int i = 0; i < 60 && health.CurrentValue >= 100f; i++)
            {
                Run("key A 0.25");
            }
            Assert.IsType<PredatorChaseState>(wolf.Behaviour.CurrentState);

            // At most 8 shots, the 8 loaded.
            for (int i = 0; i < 8 && !wolf.IsDead; i++)
            {
                Run("click ActionButtons/Root/AttackButton", "wait 0.6");
            }
            Assert.True(wolf.IsDead);
            Assert.True(health.CurrentValue < 100f);
            // The bites shook the camera, which still looks where its pivot looks.
            var pivot = Game.LevelManager.Player.PlayerMovementController.CameraPivot;
            Assert.True(UnityEngine.Vector3.Angle(pivot.forward, UnityEngine.Camera.main.transform.forward) < 1f);
            // The dead wolf leaves raw meat.
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<WorldItem>(), item => item.ItemHolder?.Item.Names[0] == "raw_meat");
            // The same habitat drawn about its own place: its centre and its points stay where they are in the world.
            var zone = UnityEngine.Object.FindObjectOfType<NavigationZoneApi>();
            var mesh = zone.GetComponent<MeshFilter>().sharedMesh;
            var place = mesh.vertices[0];
            zone.transform.position = place;
            // The mesh moved so its first point is the zone's origin, and the zone placed there:
            // the world shape is unchanged.
            mesh.vertices = mesh.vertices.Select(vertex => vertex - place).ToArray();
            zone.Initialize(Game.LevelManager.Player);
            // The centre lies 6 from that point in x and z; random points fall within 17.
            Assert.True((zone.Center - place - new Vector3(6f, 0f, 6f)).magnitude < 0.01f);
            Assert.True((zone.GetRandomPointVector3() - place).magnitude < 17f);
        }

        [Fact]
        public void TheConsolesSwitchOpensTheDoorAlongItsWayPointsAndClosesItAgain()
        {
            var leaf = GameObject.Find("DoorLeaf").transform;
            var closed = leaf.position;
            Run("key D 1.4", "press ActionButtons/Root/UseButton", "wait 0.3", "release ActionButtons/Root/UseButton");
            Assert.Contains("ActivatedObjectStateLabel1 = Closed", Screen());
            Run("click SwitchButton1", "wait 1");
            Assert.Contains("ActivatedObjectStateLabel1 = Open", Screen());
            // Opening rises 2.5 over time: partway at 1 s, all the way by 3 s; closing brings it
            // back.
            Assert.True(leaf.position.y > closed.y && leaf.position.y < closed.y + 2.5f);
            Run("wait 2");
            Assert.Equal(closed.y + 2.5f, leaf.position.y, 3);
            Run("click SwitchButton1", "wait 3");
            Assert.Contains("ActivatedObjectStateLabel1 = Closed", Screen());
            Assert.Equal(closed.y, leaf.position.y, 3);
        }

        [Fact]
        public void TheCountersRiseAreSavedAndComeBackOnTheNextStart()
        {
            Give("stone_hatchet", 1);
            Hold("stone_hatchet", 0);
            Run("key W 4.3", "click ActionButtons/Root/AttackButton", "wait 1");
            var wood = Game.DataManager.SocialManager.AchievementsController.GetSerializedJson()["Lumberjack"]["CurrentValue"].n;
            var walked = Game.LevelManager.Player.PlayerStatsController.Ratings.PlayerWalked;
            Assert.True(wood > 0);
            Assert.True(walked > 5f);
            Game.DataManager.SocialManager.AchievementsController.Unlock(AchievementType.Firemage);
            Run("click GamePlayScreenView(Clone)/Root/OptionsButton", "click SaveButton", "click YesButton", "wait 1");
            // Stopped after saving; another host on the same folder continues the game.
            _host.Stop();

            var again = new Host(_data, _screen);
            again.Start();
            // Execute, not Run: Run drives _host, so this host's errors are checked at the end.
            foreach (var command in new[] { "wait 3", "click ContinueGameButton", "wait 5" })
            {
                again.Execute(command);
            }
            Assert.Equal(wood, Game.DataManager.SocialManager.AchievementsController.GetSerializedJson()["Lumberjack"]["CurrentValue"].n);
            Assert.True(Game.LevelManager.Player.PlayerStatsController.Ratings.PlayerWalked >= walked);
            Assert.True(Game.DataManager.SocialManager.AchievementsController.GetSerializedJson()["Firemage"]["Unlocked"].b);
            Assert.Empty(again.Errors);
            again.Stop();

            // That start uploaded them and dropped the local copy: the next start reads them back from the server.
            var third = new Host(_data, _screen);
            third.Start();
            third.Execute("wait 3");
            Assert.Equal(wood, Game.DataManager.SocialManager.AchievementsController.GetSerializedJson()["Lumberjack"]["CurrentValue"].n);
            Assert.True(Game.DataManager.SocialManager.AchievementsController.GetSerializedJson()["Firemage"]["Unlocked"].b);
            Assert.Empty(third.Errors);
            third.Stop();
        }

        [Fact]
        public void TheJoystickWalksTurnsAndPressesAsTheTouchControlsDo()
        {
            var player = Game.LevelManager.Player.transform;
            // Half the vertical axis for 2 s moves the player more than 5 past z = 500.
            Run("key [Joystick Vertical 1]=0.5 2");
            Assert.True(player.position.z > 505f);
            var forward = UnityEngine.Camera.main.transform.forward;
            // Full horizontal on the second stick turns the camera over 30°.
            Run("key [Joystick Horizontal 2]=1 0.5");
            Assert.True(UnityEngine.Vector3.Angle(forward, UnityEngine.Camera.main.transform.forward) > 30f);
            // The run button runs while held; let go, the player stops.
            var walked = player.position;
            // Joystick button 5 held 1 s runs the player over 3.
            Run("key [Joystick 5] 1");
            var ran = player.position;
            Assert.True((ran - walked).magnitude > 3f);
            Run("wait 1");
            Assert.True((player.position - ran).magnitude < 0.1f);
            // Button B opens the inventory.
            Run("key [Joystick B] 0.2");
            Assert.Contains("screen: GamePlayScreenView (HUD_Inventory)", Screen());
        }

        /// <summary>
        /// Straight into the bag, without the UI.
        /// </summary>
        private static void Give(string name, int amount) => Inventory.BagInventory.AddItemsPack(ItemBasePool.GetItem(name), amount);

        // Puts the bag's item in a quick slot and takes it in hand.
        private void Hold(string name, int quickSlot)
        {
            // Counted before the drag: a stackable pile of more than one asks how much to move.
            var many = Inventory.GetAmountResourceByName(name) > 1;
            Run("click ModeButtons/Root/InventoryButton", "drag " + Bag + BagSlot(name) + " " + Quick + quickSlot);
            if (ItemBasePool.GetItem(name).IsStackable && many)
            {
                Run("click MoveButton");
            }
            Run("click PlayerPanel/Root/CloseButton", "click " + Quick + quickSlot, "wait 0.5");
        }

        /// <summary>
        /// −1 when the bag lacks it, which names no slot.
        /// </summary>
        private static int BagSlot(string name) => Inventory.BagInventory.Slots.FindIndex(slot => slot.PlacedItem?.Item.Names[0] == name);

        /// <summary>
        /// The craft tab's button is named after the category.
        /// </summary>
        private static string CategoryOf(string name) => ItemBasePool.GetItem(name).CraftCategory.ToString();

        /// <summary>
        /// Clears the output first so only this command's report comes back; not through Run, so
        /// errors are not checked.
        /// </summary>
        private string See()
        {
            _screen.GetStringBuilder().Clear();
            _host.Execute("see");
            return _screen.ToString();
        }

        private string Screen()
        {
            _screen.GetStringBuilder().Clear();
            _host.Execute("screen");
            return _screen.ToString();
        }
    }
}
