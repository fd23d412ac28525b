/*
 * An inspector entry that pairs a world item with a roll count and a chance for each roll.
 */
using System;
using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    [Serializable]
    public class SerializedWorldItemSpawnType
    {
        public WorldItem WorldItemToSpawn;
        public int Amount;
        public float Chance;
    }
}
