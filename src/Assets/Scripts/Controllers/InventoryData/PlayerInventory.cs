using System.Collections.Generic;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;

namespace Assets.Scripts.Controllers.InventoryData
{
    /// <summary>
    /// Инвентарь игрока
    /// </summary>
    public class PlayerInventory
    {
        public Inventory BagInventory;

        public Inventory EquipmentInventory;

        public Inventory QuickSlots;

        /// <summary>
        /// Fixed slot counts passed to Inventory.Init. Changing them changes the size of every
        /// inventory created by Init.
        /// </summary>
        public const int BAG_SLOTS_AMOUNT = 20;

        public const int EQUIPMENT_SLOTS_AMOUNT = 4;

        public const int QUICK_SLOTS_AMOUNT = 5;

        /// <summary>
        /// Инициализация инвентаря
        /// </summary>
        public void Init()
        {
            BagInventory = new Inventory();
            BagInventory.Init(BAG_SLOTS_AMOUNT);

            EquipmentInventory = new Inventory();
            EquipmentInventory.Init(EQUIPMENT_SLOTS_AMOUNT);

            QuickSlots = new Inventory();
            QuickSlots.Init(QUICK_SLOTS_AMOUNT);
        }

        /// <summary>
        /// Устновка прелмета на персонаже (броня, обувь, гербы, и тд)
        /// </summary>
        /// <param name="slotId">Слот на который устанавливается удет установлен предмет</param>
        /// <param name="itemHolder">Держатель предмета</param>
        public void EquipItem(int slotId, ItemHolder itemHolder)
        {
        }

        /// <summary>
        /// Количество ресурсов определённого типа во всем инвентаре
        /// </summary>
        /// <param name="type">Тип ресурса</param>
        /// <returns></returns>
        public int GetAmountResourceByType(System.Type type)
        {
            // All three inventories are summed, so equipped items count toward the total.
            var resultAmount = 0;
            resultAmount += BagInventory.GetAmountResourceByType(type);
            resultAmount += EquipmentInventory.GetAmountResourceByType(type);
            resultAmount += QuickSlots.GetAmountResourceByType(type);
            return resultAmount;
        }

        /// <summary>
        /// Количество ресурсов определённого типа по имени
        /// </summary>
        /// <param name="name">Имя ресурса</param>
        /// <returns></returns>
        public int GetAmountResourceByName(string name)
        {
            var resultAmount = 0;
            resultAmount += BagInventory.GetAmountResourceByName(name);
            resultAmount += EquipmentInventory.GetAmountResourceByName(name);
            resultAmount += QuickSlots.GetAmountResourceByName(name);
            return resultAmount;
        }

        /// <summary>
        /// Количество указанных ресурсов из всего инвентаря
        /// </summary>
        /// <param name="item">Ресурс</param>
        /// <returns></returns>
        public int GetAmountResource(ItemBase item)
        {
            var resultAmount = 0;
            resultAmount += BagInventory.GetAmountResource(item);
            resultAmount += EquipmentInventory.GetAmountResource(item);
            resultAmount += QuickSlots.GetAmountResource(item);
            return resultAmount;
        }

        /// <summary>
        /// Добавление ресурса в инвентарь
        /// </summary>
        /// <param name="itemHolder">Размещаемый предмет</param>
        /// <returns></returns>
        public bool AddItem(ItemHolder itemHolder)
        {
            // The bag is tried first. Quick slots get the item only when the bag reports it could
            // not place it, and equipment is never a target.
            var isPlacedInSlots = BagInventory.Add(itemHolder);
            if (!isPlacedInSlots)
                isPlacedInSlots = QuickSlots.Add(itemHolder);
            return isPlacedInSlots;
        }

        /// <summary>
        /// Добавление ресурса по имени в инвентарь
        /// </summary>
        /// <param name="itemName">Имя ресурса</param>
        /// <param name="amount">Количество для размещения в инвентаре</param>
        /// <returns></returns>
        public bool AddItem(string itemName, int amount)
        {
            ItemHolder item = ItemHolderFactory.GetItem(itemName, amount);

            return AddItem(item);
        }

        /// <summary>
        /// Добавление набора предметов в инвентарь
        /// </summary>
        /// <param name="itemsDict">Набор предметов</param>
        /// <returns></returns>
        public bool AddItemsPack(Dictionary<ItemBase, int> itemsDict)
        {
            // The space check runs before anything is placed, so a pack goes in whole or not at
            // all. False means no inventory was changed.
            if (IsEnoughPlaceForItems(itemsDict))

            {
                foreach (var onePair in itemsDict)
                {
                    // The bag takes what it can, and the returned leftover goes to quick slots.
                    var restAmountToPlace = BagInventory.AddItemsPack(onePair.Key, onePair.Value);

                    if (restAmountToPlace > 0)
                        QuickSlots.AddItemsPack(onePair.Key, restAmountToPlace);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Проверка достаточно ли места для размещения в инвентаре набора предметов
        /// </summary>
        /// <param name="itemsDict">Набор предметов</param>
        /// <returns></returns>
        public bool IsEnoughPlaceForItems(Dictionary<ItemBase, int> itemsDict)
        {
            // Free slots of the bag and quick slots form one shared budget. Equipment is left out,
            // matching where AddItemsPack places items.
            var freeSpace = BagInventory.GetFreeSlotsAmount();
            freeSpace += QuickSlots.GetFreeSlotsAmount();

            foreach (var onePair in itemsDict)
            {
                var leftoverAmountToPlace = onePair.Value;

                // Stackable items first top up existing holders, and only the rest needs empty
                // slots. Example: 30 to place, 25 fit into existing stacks, so 5 go to new slots.
                if (onePair.Key.IsStackable)
                {
                    leftoverAmountToPlace -= AmountCanBePlacedInExistingItemHolders(onePair.Key, onePair.Value);

                    if (leftoverAmountToPlace > 0)
                    {
                        var neededSlotsCount = Inventory.GetEmptySlotsAmountToPlaceItems(onePair.Key,
                            leftoverAmountToPlace);
                        freeSpace -= neededSlotsCount;
                        // Returns as soon as the shared budget goes negative, without checking the
                        // remaining entries.
                        if (freeSpace < 0)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    var neededSlotsCount = Inventory.GetEmptySlotsAmountToPlaceItems(onePair.Key,
                            leftoverAmountToPlace);
                    freeSpace -= neededSlotsCount;
                    if (freeSpace < 0)
                    {
                        return false;
                    }
                }
            }

            return freeSpace >= 0;
        }

        #region Utils

        /// <summary>
        /// Проверка можно ли разместить указанное количество предметов в инвентаре
        /// </summary>
        /// <param name="item">Предмет</param>
        /// <param name="amount">Количество предметов</param>
        /// <returns></returns>
        private int AmountCanBePlacedInExistingItemHolders(ItemBase item, int amount)
        {
            var rest = 0;

            rest += BagInventory.AmountCanBePlacedInExistingItemHolders(item, amount);
            // Quick slots are asked only for what the bag could not take. Example: amount 10 and
            // the bag takes 6, so quick slots are asked for 4.
            rest += QuickSlots.AmountCanBePlacedInExistingItemHolders(item, amount - rest);

            return rest;
        }

        #endregion

        /// <summary>
        /// Удаление количество указанного ресурса по имени
        /// </summary>
        /// <param name="itemName">Имя ресурса</param>
        /// <param name="amount">Количество</param>
        public void RemoveAmountResourceByName(string itemName, int amount)
        {
            RemoveAmountResource(ItemBasePool.GetItem(itemName), amount);
        }

        /// <summary>
        /// Удаление указанного ресурса
        /// </summary>
        /// <param name="item">Ресурс</param>
        /// <param name="amount">Количество</param>
        public void RemoveAmountResource(ItemBase item, int amount)
        {
            // The bag is emptied first, and only the amount it could not remove is taken from
            // quick slots. Equipment is never touched.
            amount = BagInventory.RemoveAmountResourceAndReturnNotRemovedAmount(item, amount);

            if (amount > 0)
                QuickSlots.RemoveAmountResourceAndReturnNotRemovedAmount(item, amount);
        }

        /// <summary>
        /// Получение держателя предмета по имени (сначала поиск в инвентаре сумок, потом поиск в боковом интвентаре)
        /// </summary>
        /// <param name="itemName">Имя предмета</param>
        /// <param name="amount">Количество предметов в держателе</param>
        /// <returns></returns>
        public ItemHolder GetItemHolderByItemName(string itemName, int amount = 1)
        {
            // Quick slots are searched only when the bag returns null. Null comes back if neither
            // has the item.
            var itemHolder = BagInventory.GetItemHolderByItemName(itemName, amount);
            if (itemHolder == null)
                itemHolder = QuickSlots.GetItemHolderByItemName(itemName, amount);
            return itemHolder;
        }

        /// <summary>
        /// Получить модель для сохранения
        /// </summary>
        /// <returns></returns>
        public PlayerInventorySaveModel GetModel()
        {
            var result = new PlayerInventorySaveModel();

            result.BagInventorySaveModel = BagInventory.GetInventoryBaseSaveModel();
            result.QuickSlotsInventorySaveModel = QuickSlots.GetInventoryBaseSaveModel();
            result.EquipmentInventorySaveModel = EquipmentInventory.GetInventoryBaseSaveModel();

            return result;
        }
    }
}
