/*
 * Marks a structural slot, listing which construction types may attach there and the owning
 * construction.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    public class ConstructionPartPlacer : MonoBehaviour
    {
        public List<ConstructionObjectType> ConnectableObjects;
        public ConstructionObject MainObject;
    }
}
