/*
 * Fills a fixed loot container when it is initialized. Init runs the base setup, then SetReward
 * picks random starting items by box type through AddItem. The inventory is then spawned, and
 * SpawnGas adds a partly filled fuel can for gas-station fuel boxes. Finally the box is locked in
 * place. For plane boxes, the reward tier depends on the player's TotalInGameDays, capped at 6.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Models
{
    public class LootInventoryBox : InventoryBox
    {
        public LootType LootBoxType;

        private float _luckCoeff;
        private int _rewardType;

        public LootInventoryBox() { }

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            // SetReward runs first so MaxSlots and InitialItems are set before SpawnInventory;
            // SpawnGas then adds straight into _inventory.
            SetReward();

            SpawnInventory(true);
            SpawnGas();

            Unmoveable = true;
        }

        private void SpawnGas()
        {
            // Only GasStationFuel boxes get the can, filled to 10–70% of its volume, e.g. a volume
            // of 20 gives 2 to 14. The cast throws if the holder's item is not an ItemFluidCan.
            if (LootBoxType == LootType.GasStationFuel)
            {
                var emptyItemHolder = FactoryManager.ItemHolderFactory.GetItem("gas_can_medium", 1);
                float totalCapacity = ((ItemFluidCan)emptyItemHolder.Item).CanVolume;
                emptyItemHolder.FluidAmount = totalCapacity * UnityEngine.Random.Range(0.1f, 0.7f);
                _inventory.Add(emptyItemHolder);
            }
        }
        private void SetReward()
        {
            MaxSlots = 8;
            // A new dictionary is made on each call; box types other than Plane and GasStation get
            // no initial items but still get 8 slots.
            InitialItems = new Dictionary<string, int>();
            if (LootBoxType == LootType.Plane)
            {
                InitialItems["water_bottle"] = UnityEngine.Random.Range(1, 2);
                InitialItems["canned_food_fish"] = UnityEngine.Random.Range(1, 2);
                _luckCoeff = 1F + _gameManager.LevelManager.Player.PlayerStatsController.Skills.UpgradableStats["Luck"].GetProgressToMax() * 2F;
                int inGameDays = _gameManager.LevelManager.Player.PlayerStatsController.TotalInGameDays;

                // The cap at 6 makes the integer Range, which excludes its upper bound, return 0
                // to 5, matching the six tiers; e.g. 3 days allows tiers 0, 1 or 2.
                if (inGameDays > 6)
                    inGameDays = 6;

                _rewardType = UnityEngine.Random.Range(0, inGameDays);

                if (_rewardType == 0)
                {
                    AddItem("stone_hatchet", 0, 1);
                    AddItem("ammo_pistol", 0, 12);
                    AddItem("plasma", 0, 1);
                }
                if (_rewardType == 1)
                {
                    AddItem("metal_hatchet", 0, 1);
                    AddItem("ammo_pistol", 0, 8);
                }
                if (_rewardType == 2)
                {
                    AddItem("wood_plank", 0, 6);
                    AddItem("glass_fragment", 0, 11);
                }
                if (_rewardType == 3)
                {
                    AddItem("wood_plank", 5, 16);
                    AddItem("glass_fragment", 4, 18);
                    AddItem("plasma", 0, 2);
                }
                if (_rewardType == 4)
                {
                    AddItem("wood_plank", 5, 16);
                    AddItem("glass_fragment", 4, 18);
                    AddItem("gunpowder", 12, 16);
                }
                if (_rewardType == 5)
                {
                    AddItem("wood_plank", 5, 16);
                    AddItem("glass_fragment", 4, 18);
                    AddItem("metal_fragment", 12, 16);
                }
            }
            else if (LootBoxType == LootType.GasStation)
            {
                // Integer Range(0, 2) gives 0 or 1 of each.
                InitialItems["water_bottle"] = UnityEngine.Random.Range(0, 2);
                InitialItems["canned_food_fish"] = UnityEngine.Random.Range(0, 2);
                AddItem("metal_fragment", 0, 16);
                AddItem("wood_plank", 0, 6);
                AddItem("glass_fragment", 0, 8);
            }

            Name = "Loot";
        }

        private void AddItem(string itemId, int minAmount, int maxAmount)
        {
            // The + 1 makes maxAmount inclusive, e.g. AddItem with 5 and 16 yields 5 to 16; a
            // repeated id overwrites the earlier count.
            InitialItems[itemId] = UnityEngine.Random.Range(minAmount, maxAmount + 1);
        }
    }
}
