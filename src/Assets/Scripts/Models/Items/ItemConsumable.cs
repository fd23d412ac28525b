/*
 * Consumable item definition with five float effect values and a LeaveAfterUse map; its
 * constructor sets IsConsumable to true.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items
{
    public class ItemConsumable : ItemBase
    {
        public float HealthEffect;
        public float HungerEffect;
        public float ThirstEffect;
        public float EnergyEffect;
        public float ComfortEffect;
        public Dictionary<string, int> LeaveAfterUse;

        public ItemConsumable() : base()
        {
            IsConsumable = true;
        }
    }
}
