/*
 * Holds a stack of one item type with its amount, ammo, condition and fluid, and converts it to
 * and from ItemHolderSaveModel. The amount is stored as a string offset by DataManager.RandomInt.
 * GetFreeItemCapacity reports how many more of an item fit.
 */
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;

namespace Assets.Scripts.Controllers.World.Base
{
    public class ItemHolder
    {
        /// <summary>
        /// Set stores value plus DataManager.RandomInt as text and get subtracts it again; with
        /// RandomInt 7, setting 5 stores "12" and reads back 5. This holds only while RandomInt
        /// keeps its value. An unset field reads as 0.
        /// </summary>
        public int Amount
        {
            get
            {
                if (string.IsNullOrEmpty(_amount))
                {
                    _amount = DataManager.RandomInt.ToString();
                    return 0;
                }
                return int.Parse(_amount) - DataManager.RandomInt;
            }
            set { _amount = (value + DataManager.RandomInt).ToString(); }
        }

        public ItemBase Item { get; protected set; }

        public ItemHolder(ItemBase item, int amount, int ammoAmount = 0, float condition = -1.0f, float fluidAmount = 0.0f)
        {
            Amount = amount;
            Item = item;
            AmmoAmount = ammoAmount;
            Condition = condition;
            FluidAmount = fluidAmount;
        }

        public ItemHolder(ItemHolderSaveModel saveModel)
        {
            Amount = saveModel.Amount;
            Item = FactoryManager.ItemBasePool.GetItem(saveModel.ItemName);
            AmmoAmount = saveModel.AmmoAmount;
            Condition = saveModel.Condition;
            FluidAmount = saveModel.FluidAmount;
        }

        public ItemHolderSaveModel GetModel()
        {
            var saveModel = new ItemHolderSaveModel();
            // Only the first name is saved, and the loading constructor looks the item up by it.
            saveModel.ItemName = Item.Names[0];
            saveModel.Amount = Amount;
            saveModel.AmmoAmount = AmmoAmount;
            // Fluid is saved only for fluid cans and condition only for breakable items; all other
            // items save 0.
            saveModel.FluidAmount = Item.ItemCategory == ItemCategory.FluidCans ? FluidAmount : 0.0f;
            saveModel.Condition = (Item.IsBreakable) ? Condition : 0.0f;
            return saveModel;
        }

        // returns max capacity to put itemToCheck into current ItemHolder (1st parameter) or returns zero if this type of item is imcompatible
        public int GetFreeItemCapacity(ItemBase itemToCheck)
        {
            if (Item != null)
            {
                // Matches when the held item lists the checked item's first name; MaxInSlot 10
                // holding 7 leaves 3. An empty holder accepts a full slot.
                if (Item.Names.Contains(itemToCheck.Names[0]))
                    return GetRestItemAmount();
                else
                    return 0;
            }
            else
                return itemToCheck.MaxInSlot;

        }

        private int GetRestItemAmount()
        {
            return Item.MaxInSlot - Amount;
        }


        private string _amount;
        public int AmmoAmount;
        public float Condition;
        public float FluidAmount;
    }
}
