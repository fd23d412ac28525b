/*
 * An inspector entry read by ResourceProducersSpawnZone: the producer type, the number of rolls,
 * and the percent chance that each roll succeeds.
 */
using System;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    [Serializable]
    public class SerializedResourceProducerSpawnType
    {
        public ResourceProducerType ResourceProducerPlacerType;
        public int Amount;
        public float Chance;
    }
}
