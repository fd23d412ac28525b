/*
 * Keeps pools of reusable resource producers and world items, so that a spawn placer can be given
 * a live object when it becomes active and can hand that object back when it goes inactive. Each
 * active placer maps to the object it holds. Freed objects wait in lists keyed by producer type or
 * by item name. Objects are always taken from the front of a pool list, and a new prefab is
 * instantiated only when that list is missing or empty. Initialize must run first, because it
 * builds the parent objects that new instances are put under and stores the manager passed to
 * their Init.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    /// <summary>
    /// Producers and world items are pooled separately: producers are parked at the origin but stay
    /// active, while items are also deactivated and cleared of their holder.
    /// </summary>
    public class SpawnPoolController : MonoBehaviour
    {
        private GameManager _gameManager;

        private GameObject _poolObjectsRoot;

        private GameObject _resourceProducersRoot;
        private GameObject _worldItemsRoot;
        private GameObject _animalsRoot;


        /// <summary>
        /// Each enabled producer placer maps to the object currently standing at its position; a
        /// placer missing from this map has nothing spawned.
        /// </summary>
        private Dictionary<ResourceProducerWorldPlacer, BaseWorldObject> _producerPlacers = new Dictionary<ResourceProducerWorldPlacer, BaseWorldObject>();
        private Dictionary<ResourceProducerType, List<BaseWorldObject>> _freeResourceProducers = new Dictionary<ResourceProducerType, List<BaseWorldObject>>();

        private Dictionary<WorldItemSpawnPlacer, WorldItem> _worldItemPlacers = new Dictionary<WorldItemSpawnPlacer, WorldItem>();
        /// <summary>
        /// Free items are keyed by item name, so a pooled object is only reused for the same item
        /// type.
        /// </summary>
        private Dictionary<string, List<WorldItem>> _freeItems = new Dictionary<string, List<WorldItem>>();

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;

            // A null parent makes this a scene-level object; the three category roots below are
            // nested under it.
            _poolObjectsRoot = CreateRootObject("PoolObjectsRoot",null);

            _resourceProducersRoot = CreateRootObject("ResourceProducersRoot", _poolObjectsRoot.transform);
            _worldItemsRoot = CreateRootObject("WorldItemsRoot", _poolObjectsRoot.transform);
            _animalsRoot = CreateRootObject("AnimalsRoot", _poolObjectsRoot.transform);
        }

        private GameObject CreateRootObject(string objName, Transform rootTransform)
        {
            GameObject obj = new GameObject(objName);
            obj.transform.position = Vector3.zero;
            obj.transform.rotation = Quaternion.identity;

            if (rootTransform != null)
            {
                obj.transform.parent = rootTransform;
            }

            return obj;
        }


        /// <summary>
        /// A placer that is already enabled is ignored, so calling this twice never takes a second
        /// object from the pool.
        /// </summary>
        public void EnableProducerPlacerAndAddResourceProducerToIt(ResourceProducerWorldPlacer producerPlacer)
        {
            if (!_producerPlacers.ContainsKey(producerPlacer))
            {
                _producerPlacers[producerPlacer] = GetFreeResourceProducerFromPool(producerPlacer.ProducerType);

                _producerPlacers[producerPlacer].transform.position = producerPlacer.Position;
            }
        }

        /// <summary>
        /// The object goes back to the pool before its mapping is removed, because
        /// AddFreeResProducerToPool reads it from the map.
        /// </summary>
        public void RemoveResourceProducerFromPlacerAndAddToPool(ResourceProducerWorldPlacer producerPlacer)
        {
            if (_producerPlacers.ContainsKey(producerPlacer))
            {
                AddFreeResProducerToPool(producerPlacer);

                _producerPlacers.Remove(producerPlacer);
            }
        }

        /// <summary>
        /// Needs the placer to still be in _producerPlacers; its object is appended to the list for
        /// the placer's producer type and moved to the origin.
        /// </summary>
        void AddFreeResProducerToPool(ResourceProducerWorldPlacer producerPlacer)
        {
            if (_producerPlacers[producerPlacer] != null)
            {
                if (!_freeResourceProducers.ContainsKey(producerPlacer.ProducerType))
                {
                    _freeResourceProducers[producerPlacer.ProducerType] = new List<BaseWorldObject>();
                }

                _freeResourceProducers[producerPlacer.ProducerType].Add(_producerPlacers[producerPlacer]);
                _producerPlacers[producerPlacer].transform.position = Vector3.zero;
            }
        }

        BaseWorldObject GetFreeResourceProducerFromPool(ResourceProducerType producerType)
        {
            // For example, if three producers of one type are free, the oldest one added is at
            // index 0 and is handed out first.
            if (_freeResourceProducers.ContainsKey(producerType) && _freeResourceProducers[producerType].Count > 0)
            {
                BaseWorldObject obj = _freeResourceProducers[producerType][0];
                _freeResourceProducers[producerType].RemoveAt(0);

                return obj;
            }
            else //create new 
            {
                // No free object exists for this type, so a fresh instance is built from the
                // type's template prefab and initialized with the stored manager.
                ProducerTemplate template = FactoryManager.ResourceProducerTemplatesPool.GetTemplate(producerType);

                BaseWorldObject producerObj = GameResourcesManager.InstantiateFromReference
                        (template.DefaultPrefab)
                    .GetComponent<BaseWorldObject>();

               producerObj.GetComponent<IInitializable>().Init(_gameManager);
                producerObj.transform.parent = _resourceProducersRoot.transform;

                return producerObj;
            }
        }


        public void EnableWorldItemPlacerAndPlaceItemInIt(WorldItemSpawnPlacer itemPlacer)
        {
            // Collected placers get no item again, and a placer that already holds an item keeps
            // it.
            if (!itemPlacer.IsCollected && !_worldItemPlacers.ContainsKey(itemPlacer))
            {
                _worldItemPlacers[itemPlacer] = GetFreeWorldItemFromPool(itemPlacer.ItemName);

                _worldItemPlacers[itemPlacer].transform.position = itemPlacer.Position;
            }
        }

        public void DisableWorldItemPlacerAndAddItemToPool(WorldItemSpawnPlacer itemPlacer)
        {
            if (_worldItemPlacers.ContainsKey(itemPlacer))
            {
                // A placer flagged as collected does not send its object back to the pool here.
                if (!itemPlacer.IsCollected)
                {
                    AddFreeWorldItemFromPlacerToPool(itemPlacer);
                }

                _worldItemPlacers.Remove(itemPlacer);
            }
        }

        /// <summary>
        /// Used when a placed item is picked up: its object goes back to the pool, the placer is
        /// marked collected so it is not refilled, and the mapping is dropped. Returns false when
        /// the item was not placed through this controller.
        /// </summary>
        public bool RemoveWorldItemFromPlacer(WorldItem wItem)
        {
            if (_worldItemPlacers.ContainsValue(wItem))
            {
                foreach (var worldItemPlacer in _worldItemPlacers)
                {
                    if (worldItemPlacer.Value == wItem)
                    {
                        AddFreeWorldItemFromPlacerToPool(worldItemPlacer.Key);
                        worldItemPlacer.Key.IsCollected = true;
                        // The dictionary is changed inside the foreach, which is why the method
                        // returns right away instead of continuing the loop.
                        _worldItemPlacers.Remove(worldItemPlacer.Key);
                        return true;
                    }
                }
            }

            return false;
        }

        void AddFreeWorldItemFromPlacerToPool(WorldItemSpawnPlacer itemPlacer)
        {
            if (_worldItemPlacers[itemPlacer]!=null)
            {
                if (!_freeItems.ContainsKey(itemPlacer.ItemName))
                {
                    _freeItems[itemPlacer.ItemName] = new List<WorldItem>();
                }

                _freeItems[itemPlacer.ItemName].Add(_worldItemPlacers[itemPlacer]);
                _worldItemPlacers[itemPlacer].transform.position = Vector3.zero;
                _worldItemPlacers[itemPlacer].ItemHolder = null;
                // Pooled items are hidden until GetFreeWorldItemFromPool turns them back on.
                _worldItemPlacers[itemPlacer].gameObject.SetActive(false);
            }
        }

        WorldItem GetFreeWorldItemFromPool(string itemName)
        {
            if (_freeItems.ContainsKey(itemName) && _freeItems[itemName].Count > 0)
            {
                WorldItem obj = _freeItems[itemName][0];
                // A reused object is switched back on and refreshed before it is handed out, and
                // only then taken out of the free list.
                obj.gameObject.SetActive(true);
                obj.RefreshData();

                _freeItems[itemName].RemoveAt(0);

                return obj;
            }
            else //create new 
            {
                ItemBase baseItem = FactoryManager.ItemBasePool.GetItem(itemName);
                // The item's own Prefab is used when it is set; a null or empty value falls back
                // to DefaultSpawnPrefab.
                string resourcePath = !string.IsNullOrEmpty(baseItem.Prefab) ? baseItem.Prefab : baseItem.DefaultSpawnPrefab;
                WorldItem obj = GameResourcesManager.InstantiateFromReference(resourcePath)
                    .GetComponent<WorldItem>();
                // ItemType is set before Init so that Init already sees which item this object
                // stands for.
                obj.ItemType = itemName;
                obj.Init(_gameManager);
                obj.transform.parent = _worldItemsRoot.transform;

                return obj;
            }
        }
    }
}
