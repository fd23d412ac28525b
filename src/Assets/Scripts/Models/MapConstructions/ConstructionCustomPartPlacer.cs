/*
 * Marks a slot on a construction where a custom part can attach and caches its BoxCollider, which
 * the owning construction turns off while the slot is occupied.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    public class ConstructionCustomPartPlacer : MonoBehaviour
    {
        public List<ConstructionCustomType> ConnectableCustomObjects;
        public ConstructionObject MainObject;
        public BoxCollider Collider { get; set; }

        private void Awake()
        {
            Collider = GetComponent<BoxCollider>();
        }
    }
}
