/*
 * Abstract base holding the fields shared by item definitions. Subclasses fill these fields in
 * their GetModel factories from JSON. They set CraftCategory or IsConsumable in their
 * constructors.
 */
using System.Collections.Generic;
using Assets.Scripts.Tools.LockedData;

namespace Assets.Scripts.Models.Items
{
    public abstract class ItemBase
    {
        public List<string> Names;
        public string LocalizedName;
        public string LocalizedType;
        public string Description;
        public string Icon;
        public string CategoryIcon;
        public string Prefab;
        /// <summary>
        /// No GetModel factory in these item classes sets this field, so it keeps "WorldItem"
        /// unless a caller replaces it.
        /// </summary>
        public string DefaultSpawnPrefab = "WorldItem";
        public LockedInt ShopPrice;
        public Dictionary<string, int> Recipe;
        public float CraftTime;
        public float CraftPointsToLearn;
        public float MaxConditionPoints;
        public bool NeedWorkbench;
        public bool IsStackable;
        /// <summary>
        /// Starts at 1. Factories that read "max_in_slot" overwrite it, and the others keep 1.
        /// </summary>
        public int MaxInSlot = 1;
        public int DamagePoints;
        public bool IsBreakable;
        public bool IsSelectable;
        public bool IsConsumable;
        public bool IsPackage;
        public bool IsUsedUnderwater;
        public CraftCategory CraftCategory;
        public ItemCategory ItemCategory;

        protected ItemBase()
        {
        }

        protected ItemBase(List<string> names)
        {
            Names = names;
        }
    }
}
