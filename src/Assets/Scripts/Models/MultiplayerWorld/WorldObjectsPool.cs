/*
 * Keeps four static registries of live world objects: dropped world items, resource spawners,
 * ground-placed interactive objects and life forms. Each registry is keyed by an integer id and
 * has its own next-free-id counter. Every Add method creates its dictionary on demand, then either
 * hands out the counter value and advances it, or stores the object under an id the caller passes
 * in. Remove methods destroy the object and drop its key. ClearWorld tears down all four pools and
 * resets every counter to zero, and because all of this is static, the state is shared
 * process-wide until then.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Characters;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Models.MultiplayerWorld {
    public class WorldObjectsPool {

        /// <summary>
        /// Next id handed out by AddWorldItem when no id is given. Only auto-assigned adds advance
        /// it; an add with an explicit id leaves it as is. The same rule holds for the three
        /// counters below.
        /// </summary>
        public static int FreeId;
        public static int FreeResSpawnerId;
        public static int FreeInteractiveObjId;
        public static int FreeAnimalId;
        /// <summary>
        /// Each pool stays null until first touched, and every method in the class creates it on
        /// demand, so callers need no setup call.
        /// </summary>
        public static Dictionary<int,WorldItem> WorldItemsPool;
        public static Dictionary<int, ResourceProducer> ResourceSpawnersPool;
        public static Dictionary<int,IBaseInteractive> InteractiveObjectsPool;
        public static Dictionary<int,BasicLifeForm> AnimalsPool;
        
        /// <summary>
        /// A globalId of -1 means "assign the next free id". For example, with FreeId at 5 the item
        /// is stored under 5, its GlobalId becomes 5, and FreeId moves to 6. With an explicit id,
        /// the indexer replaces any entry already under that key without destroying it.
        /// </summary>
        public static void AddWorldItem(WorldItem item, int globalId = -1) {
            if (WorldItemsPool == null) {
                WorldItemsPool = new Dictionary<int, WorldItem>();
            }

            if (globalId == -1) {
                WorldItemsPool[FreeId] = item;
                item.GlobalId = FreeId;
                FreeId += 1;
            }
            else {
                WorldItemsPool[globalId] = item;
                item.GlobalId = globalId;
            }
        }

        /// <summary>
        /// Calls DestroyObject on the item before removing its key. An unknown id only logs an
        /// error and leaves the pool unchanged.
        /// </summary>
        public static void RemoveWorldItem(int globalId) {
            if (WorldItemsPool == null) {
                WorldItemsPool = new Dictionary<int, WorldItem>();
            }

            if (WorldItemsPool.ContainsKey(globalId)) {
                WorldItemsPool[globalId].DestroyObject();
                WorldItemsPool.Remove(globalId);
            }
            else {
                Debug.LogError("World item with ID " + globalId + " not found");
            }
        }

        public static void AddResourceSpawner(ResourceProducer item, int globalId = -1) {
            if (ResourceSpawnersPool == null) {
                ResourceSpawnersPool = new Dictionary<int, ResourceProducer>();
            }

            if (globalId == -1) {
                ResourceSpawnersPool[FreeResSpawnerId] = item;
                item.GlobalId = FreeResSpawnerId;
                FreeResSpawnerId += 1;
            }
            else {
                ResourceSpawnersPool[globalId] = item;
                item.GlobalId = globalId;
            }
        }

        public static void RemoveResourceSpawner(int globalId) {
            if (ResourceSpawnersPool == null) {
                ResourceSpawnersPool = new Dictionary<int, ResourceProducer>();
            }

            if (ResourceSpawnersPool.ContainsKey(globalId)) {
                // Skips DestroyObject when the spawner is already in its destroy state, but the
                // entry is still removed either way.
                if (!ResourceSpawnersPool[globalId].OnDestroyState) {
                    ResourceSpawnersPool[globalId].DestroyObject();
                }
                ResourceSpawnersPool.Remove(globalId);
            }
            else {
                Debug.LogError("World item with ID " + globalId + " not found");
            }
        }

        public static void AddGroundPlacedItem(IBaseInteractive item, int globalId = -1) {
            if (InteractiveObjectsPool == null) {
                InteractiveObjectsPool = new Dictionary<int, IBaseInteractive>();
            }

            if (globalId == -1) {
                InteractiveObjectsPool[FreeInteractiveObjId] = item;
                item.GlobalId = FreeInteractiveObjId;
                FreeInteractiveObjId += 1;
            }
            else {
                InteractiveObjectsPool[globalId] = item;
                item.GlobalId = globalId;
            }
        }

        public static void RemoveGroundPlacedItem(int globalId) {
            if (InteractiveObjectsPool == null) {
                InteractiveObjectsPool = new Dictionary<int, IBaseInteractive>();
            }

            if (InteractiveObjectsPool.ContainsKey(globalId)) {
                // The GameObject reference is read before the entry is removed and is destroyed
                // through Unity's Object.Destroy, not through a method on the interface.
                var instance = InteractiveObjectsPool[globalId].MainGameObject;
                InteractiveObjectsPool.Remove(globalId);
                Object.Destroy(instance);
            }
            else {
                Debug.LogError("Interactive item with ID " + globalId + " not found");
            }
        }

        /// <summary>
        /// Uses the same id scheme as the other pools but writes to Id rather than GlobalId.
        /// Entries leave this pool only through ClearWorld.
        /// </summary>
        public static void AddLifeForm(BasicLifeForm item, int globalId = -1) {
            if (AnimalsPool == null) {
                AnimalsPool = new Dictionary<int, BasicLifeForm>();
            }

            if (globalId == -1) {
                AnimalsPool[FreeAnimalId] = item;
                item.Id = FreeAnimalId;
                FreeAnimalId += 1;
            }
            else {
                AnimalsPool[globalId] = item;
                item.Id = globalId;
            }
        }

        /// <summary>
        /// For each pool, in turn: destroy every entry, then Clear it and reset its counter, so ids
        /// restart at 0. Each dictionary is cleared only after its loop, so the foreach itself
        /// never changes the collection it is walking.
        /// </summary>
        public static void ClearWorld() {
            if (WorldItemsPool == null) {
                WorldItemsPool = new Dictionary<int, WorldItem>();
            }

            foreach (KeyValuePair<int, WorldItem> keyVal in WorldItemsPool) {
                keyVal.Value.DestroyObject();
            }
            
            WorldItemsPool.Clear();
            FreeId = 0;
            
            if (ResourceSpawnersPool == null) {
                ResourceSpawnersPool = new Dictionary<int, ResourceProducer>();
            }

            // Unlike RemoveResourceSpawner, this calls DestroyObject on every spawner whatever its
            // OnDestroyState.
            foreach (KeyValuePair<int, ResourceProducer> keyVal in ResourceSpawnersPool) {
                keyVal.Value.DestroyObject();
            }
            
            ResourceSpawnersPool.Clear();
            FreeResSpawnerId = 0;
            
            if (InteractiveObjectsPool == null) {
                InteractiveObjectsPool = new Dictionary<int, IBaseInteractive>();
            }

            foreach (KeyValuePair<int, IBaseInteractive> keyVal in InteractiveObjectsPool) {
                Object.Destroy(keyVal.Value.MainGameObject);
            }
            
            InteractiveObjectsPool.Clear();
            FreeInteractiveObjId = 0;
            
            if (AnimalsPool == null) {
                AnimalsPool = new Dictionary<int, BasicLifeForm>();
            }

            foreach (KeyValuePair<int, BasicLifeForm> keyVal in AnimalsPool) {
                keyVal.Value.DestroyObject();
            }
            
            AnimalsPool.Clear();
            FreeAnimalId = 0;
        }
    }
}
