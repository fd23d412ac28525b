/*
 * A fixed-count slot inventory holding ItemHolder stacks. Items are matched by checking whether a
 * holder's Names list contains the item's first name. Adding merges into existing stacks for
 * stackable items and otherwise fills the first empty slot. Queries sum amounts across slots, and
 * removals drain slots in list order. Most mutations set ChangedAndNeedsRefresh and raise
 * OnChange, and additions to a player inventory also raise OnItemAdded with the name and amount.
 * Init must run first, because the slot loops index up to MaxSlotsAmount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.Controllers.InventoryData
{
    public class Inventory
    {
        /// <summary>
        /// Raised after slot contents change, so listeners can refresh.
        /// </summary>
        public Action OnChange;
        /// <summary>
        /// Receives the item's first name and the amount added, but only when PlayerInventory is
        /// true.
        /// </summary>
        public Action<string, int> OnItemAdded;
        public int MaxSlotsAmount { get; private set; }
        public bool ChangedAndNeedsRefresh { get; set; }
        public bool PlayerInventory { get; set; }
        public List<InventorySlot> Slots = new List<InventorySlot>();

        /// <summary>
        /// Appends the requested number of empty slots to Slots and records that count.
        /// </summary>
        public void Init(int slotsAmount = 1)
        {
            MaxSlotsAmount = slotsAmount;
            for (int i = 0; i < MaxSlotsAmount; i++)
            {
                Slots.Add(new InventorySlot(this));
            }
        }

        /// <summary>
        /// A stackable item merges its whole amount into the first matching stack where it fits
        /// entirely, with no splitting. Otherwise the holder object itself is stored by reference
        /// in the first empty slot. For example, with MaxInSlot 10, a stack of 7 and 4 incoming,
        /// the merge is refused and an empty slot is used. When neither works, it returns false and
        /// nothing changes.
        /// </summary>
        public bool Add(ItemHolder item)
        {
            if (item == null)
            {
                Debug.LogError("ItemHolder is null");
                return false;
            }
            var isAdded = false;
            if (item.Item.IsStackable)
            {
                foreach (var slot in Slots)
                {
                    if (slot.PlacedItem != null && slot.PlacedItem.Item.Names.Contains(item.Item.Names[0]) && slot.PlacedItem.Amount + item.Amount <= slot.PlacedItem.Item.MaxInSlot)
                    {
                        slot.PlacedItem.Amount += item.Amount;
                        isAdded = true;
                        break;
                    }
                }
            }
            if(!isAdded)
            {
                for (int i = 0; i < MaxSlotsAmount; i++)
                {
                    if (Slots[i].PlacedItem == null)
                    {
                        Slots[i].PlacedItem = item;
                        isAdded = true;
                        break;
                    }
                }
                if(!isAdded)
                {
                    return false;
                }
            }
            ChangedAndNeedsRefresh = true;
            if (OnChange != null)
            {
                OnChange();
            }
            if (PlayerInventory && OnItemAdded != null)
            {
                OnItemAdded(item.Item.Names[0], item.Amount);
            }
            return true;
        }

        /// <summary>
        /// Matches by reference to the exact holder and clears that slot. ChangedAndNeedsRefresh is
        /// not set here.
        /// </summary>
        public bool Remove(ItemHolder item)
        {
            for (int i = 0; i < MaxSlotsAmount; i++)
            {
                if (Slots[i].PlacedItem == item)
                {
                    Slots[i].PlacedItem = null;
                    if (OnChange != null)
                    {
                        OnChange();
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the amount that could not be placed. Stackable items first top up existing
        /// stacks, then new stacks are created: the remainder first, then full ones. For example,
        /// with MaxInSlot 20, a stack of 15 and 50 incoming, the top-up takes 5 and leaves 45, then
        /// a 5-stack and two 20-stacks are created, returning 0. Non-stackable items take one slot
        /// per unit.
        /// </summary>
        public int AddItemsPack(ItemBase item, int amount = 1)
        {
            if(item.IsStackable)
            {
                var packAmount = amount;
                foreach (var slot in Slots)
                {
                    // The amount > 0 guard stops touching stacks once the pack has been fully
                    // absorbed.
                    if (slot.PlacedItem != null && slot.PlacedItem.Item.Names.Contains(item.Names[0]) && amount > 0)
                    {
                        if(slot.PlacedItem.Amount + amount <= item.MaxInSlot)
                        {
                            slot.PlacedItem.Amount += amount;
                            amount = 0;
                        }
                        else
                        {
                            var amountThatFits = item.MaxInSlot - slot.PlacedItem.Amount;
                            slot.PlacedItem.Amount += amountThatFits;
                            amount -= amountThatFits;
                        }
                    }
                }
                // Events here cover only the top-up portion. CreateItem raises its own events for
                // each new stack.
                if (amount != packAmount)
                {
                    ChangedAndNeedsRefresh = true;
                    if (OnChange != null)
                    {
                        OnChange();
                    }
                    if (PlayerInventory && OnItemAdded != null)
                    {
                        OnItemAdded(item.Names[0], packAmount - amount);
                    }
                }
                if(amount > 0)
                {
                    // When the remainder is 0, only full stacks are needed. A failed CreateItem
                    // leaves its share in the returned amount.
                    int remains = amount % item.MaxInSlot;
                    int canBeFullPlaced = 0;
                    if(remains == 0)
                    {
                        canBeFullPlaced = amount / item.MaxInSlot;
                    }
                    else
                    {
                        canBeFullPlaced = (amount - remains) / item.MaxInSlot;
                        if(CreateItem(item, remains))
                        {
                            amount -= remains;
                        }
                    }
                    for(int i = 0; i < canBeFullPlaced; ++i)
                    {
                        if (CreateItem(item, item.MaxInSlot))
                        {
                            amount -= item.MaxInSlot;
                        }
                    }
                }
            }
            else
            {
                for(int i = amount; i > 0; i--)
                {
                    if(CreateItem(item))
                    {
                        amount -= 1;
                    }
                }
            }
            return amount;
        }

        /// <summary>
        /// Creates a new holder in the first empty slot and returns false when every slot is
        /// occupied.
        /// </summary>
        public bool CreateItem(ItemBase item, int amount = 1, int ammoAmount = 0)
        {
            for (int i = 0; i < MaxSlotsAmount; i++)
            {
                if (Slots[i].PlacedItem == null)
                {
                    Slots[i].PlacedItem = new ItemHolder(item, amount, ammoAmount);
                    if (OnChange != null)
                    {
                        OnChange();
                    }
                    if (PlayerInventory && OnItemAdded != null)
                    {
                        OnItemAdded(item.Names[0], amount);
                    }
                    ChangedAndNeedsRefresh = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Compares the exact runtime type, so subclasses of the given type are not counted.
        /// </summary>
        public int GetAmountResourceByType(Type type)
        {
            int amount = 0;
            foreach (var slot in Slots)
            {
                if (slot.PlacedItem != null && slot.PlacedItem.Item.GetType() == type)
                {
                    amount += slot.PlacedItem.Amount;
                }
            }
            return amount;
        }

        public int GetAmountResourceByName(string name)
        {
            int amount = 0;
            foreach (var slot in Slots)
            {
                if (slot.PlacedItem != null && slot.PlacedItem.Item.Names.Contains(name))
                {
                    amount += slot.PlacedItem.Amount;
                }
            }
            return amount;
        }

        /// <summary>
        /// All or nothing: when the total is too small, it returns false with no change. Otherwise
        /// whole stacks are emptied in slot order before the last one is reduced. For example, with
        /// stacks of 3 and 5, removing 4 clears the first and leaves 4 in the second.
        /// </summary>
        public bool RemoveAmountResourceByName(string name, int amount)
        {
            if (GetAmountResourceByName(name) < amount)
            {
                return false;
            }
            foreach (var slot in Slots)
            {
                if (slot.PlacedItem != null && slot.PlacedItem.Item.Names.Contains(name))
                {
                    if (amount >= slot.PlacedItem.Amount)
                    {
                        amount -= slot.PlacedItem.Amount;
                        slot.PlacedItem = null;
                    }
                    else
                    {
                        slot.PlacedItem.Amount -= amount;
                        amount = 0;
                    }
                }
                if (amount <= 0)
                {
                    break;
                }
            }

            ChangedAndNeedsRefresh = true;
            if (OnChange != null)
            {
                OnChange();
            }
            return true;
        }

        public int GetAmountResource(ItemBase item)
        {
            int amount = 0;
            foreach (var res in Slots)
            {
                if (res.PlacedItem != null && res.PlacedItem.Item.Names.Contains(item.Names[0]))
                {
                    amount += res.PlacedItem.Amount;
                }
            }
            return amount;
        }

        public int GetFreeSlotsAmount()
        {
            int amount = 0;
            foreach (var res in Slots)
            {
                if (res.PlacedItem == null)
                {
                    amount += 1;
                }
            }
            return amount;
        }

        /// <summary>
        /// Removes whatever matches and returns the shortfall. OnChange is raised even when nothing
        /// matched.
        /// </summary>
        public int RemoveAmountResourceAndReturnNotRemovedAmount(ItemBase item, int amount)
        {
            foreach (var slot in Slots)
            {
                if (slot.PlacedItem != null && slot.PlacedItem.Item.Names.Contains(item.Names[0]))
                {
                    if (amount >= slot.PlacedItem.Amount)
                    {
                        amount -= slot.PlacedItem.Amount;
                        slot.PlacedItem = null;
                    }
                    else
                    {
                        slot.PlacedItem.Amount -= amount;
                        amount = 0;
                    }
                }
            }
            ChangedAndNeedsRefresh = true;
            if (OnChange != null)
            {
                OnChange();
            }
            return amount;
        }

        /// <summary>
        /// Returns the first single holder that holds at least the requested amount. Amounts are
        /// not summed across slots.
        /// </summary>
        public ItemHolder GetItemHolderByItemName(string itemName, int amount = 1)
        {
            foreach (var res in Slots)
            {
                if (res.PlacedItem != null && res.PlacedItem.Item.Names.Contains(itemName) && res.PlacedItem.Amount >= amount)
                {
                    return res.PlacedItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Ceiling of itemAmount divided by MaxInSlot. For example, 45 with MaxInSlot 20 gives
        /// leftover 5, 2 full piles, plus 1, so 3.
        /// </summary>
        public static int GetEmptySlotsAmountToPlaceItems(ItemBase item, int itemAmount)
        {
            var leftover = itemAmount % item.MaxInSlot;
            var perfectPiles = (itemAmount - leftover) / item.MaxInSlot;
            if (leftover > 0)
            {
                ++perfectPiles;
            }
            return perfectPiles;
        }

        /// <summary>
        /// Sums free capacity in matching stacks and returns early once it reaches amount, so the
        /// result can exceed the amount asked for. Empty slots are not counted.
        /// </summary>
        public int AmountCanBePlacedInExistingItemHolders(ItemBase item, int amount)
        {
            int result = 0;
            foreach (var slot in Slots)
            {
                if (slot.PlacedItem != null && slot.PlacedItem.Item.Names.Contains(item.Names[0]))
                {
                    result += slot.PlacedItem.GetFreeItemCapacity(item);
                    if (result >= amount)
                    {
                        return result;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Empties slots without raising OnChange or setting ChangedAndNeedsRefresh.
        /// </summary>
        public virtual void Clear()
        {
            for(int i = 0; i < Slots.Count; ++i)
            {
                Slots[i].PlacedItem = null;
            }
        }

        /// <summary>
        /// Records the slot count and each slot's model in slot order, so a load can rebuild the
        /// same layout.
        /// </summary>
        public InventorySaveModel GetInventoryBaseSaveModel()
        {
            var saveInventoryModel = new InventorySaveModel();
            saveInventoryModel.SlotAmount = this.MaxSlotsAmount;
            foreach (var slot in this.Slots)
            {
                saveInventoryModel.Slots.Add(slot.GetModel());
            }
            return saveInventoryModel;
        }
    }
}
