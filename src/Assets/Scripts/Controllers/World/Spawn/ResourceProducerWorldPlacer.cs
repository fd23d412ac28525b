/*
 * Holds the data for one planned resource producer: its world position and its producer type.
 */
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    public class ResourceProducerWorldPlacer
    {
        public Vector3 Position;
        public ResourceProducerType ProducerType;
    }
}
