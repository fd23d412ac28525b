/*
 * Keeps track of objects the player has placed on the ground, mapping each scene object to the
 * item name it was built from. Interactive objects are also registered with WorldObjectsPool.
 * GetItemsToSerialize turns this map into save models (name, position, Euler rotation, hp,
 * inventories), and PlaceSavedItems rebuilds objects from them. Initialize must run first, because
 * it creates the root object that restored items are parented under and supplies the GameManager
 * passed to their Init.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.FactoryManager;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class GroundPlacedItemsManager : MonoBehaviour
    {
        /// <summary>
        /// Keyed by scene object. Dictionary.Add throws if the same GameObject is registered twice.
        /// </summary>
        public Dictionary<GameObject, string> PlacedItems = new Dictionary<GameObject, string>();

        private GameObject _groundItemsRoot;
        private GameManager _gameManager;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _groundItemsRoot = new GameObject("GroundItemsRoot");
            _groundItemsRoot.transform.position = Vector3.zero;
            _groundItemsRoot.transform.localScale = Vector3.one;
            _groundItemsRoot.transform.rotation = Quaternion.identity;
        }

        public void ItemPlaced(ItemBase item, GameObject go)
        {
            // The first entry of Names becomes the key stored in saves and later passed to
            // ItemHolderFactory.GetItem.
            PlacedItems.Add(go, item.Names[0]);
            var interactive = go.GetComponent<IBaseInteractive>();
            if (interactive != null)
            {
                WorldObjectsPool.AddGroundPlacedItem(interactive);
            }
        }

        public void ItemPlaced(GameObject go, string itemName)
        {
            PlacedItems.Add(go, itemName);
            var interactive = go.GetComponent<IBaseInteractive>();
            if (interactive != null)
            {
                WorldObjectsPool.AddGroundPlacedItem(interactive);
            }
        }

        /// <summary>
        /// For each save model, the item definition is looked up by name. Items whose
        /// TemplatePrefab is empty are skipped. For the rest, the Prefab is instantiated under the
        /// root, its transform restored, it is registered through ItemPlaced, and then it is
        /// initialised, given hp and given its inventories.
        /// </summary>
        public void PlaceSavedItems(List<GroundItemSaveModel> items, GameManager gameManager)
        {
            foreach(var item in items)
            {
                var groundPlacedItem = ItemHolderFactory.GetItem(item.BaseItemName).Item as ItemGroundPlaced;
                if(!string.IsNullOrEmpty(groundPlacedItem.TemplatePrefab))
                {
                    var go = GameResourcesManager.InstantiateFromReference(groundPlacedItem.Prefab, _groundItemsRoot, false);
                    go.transform.position = item.Position;
                    go.transform.rotation = Quaternion.Euler(item.Rotation);
                    ItemPlaced(go, groundPlacedItem.Names[0]);
                    var initializable = go.GetComponent<IInitializable>();
                    if (initializable != null)
                    {
                        initializable.Init(_gameManager);
                    }
                    // Zero is written for objects without IHitable, so only a positive saved value
                    // overrides the object's hp.
                    if(item.Hp > 0)
                    {
                        var hitable = go.GetComponent<IHitable>();
                        if(hitable != null)
                        {
                            hitable.SetMaxHp(item.Hp);
                        }
                    }
                    var inventoryHolder = go.GetComponent<IInventoryThing>();
                    // InventoryList is null when the saved object had no inventory holder.
                    if (item.InventoryList != null && inventoryHolder != null)
                    {
                        var inventoryList = new List<Controllers.InventoryData.Inventory>();
                        foreach(var invModel in item.InventoryList.InventoryList)
                        {
                            // Each saved inventory model rebuilds a live Inventory, and the list
                            // keeps the saved order.
                            inventoryList.Add(invModel.BuildInventoryBase());
                        }
                        inventoryHolder.SetInventoryList(inventoryList);
                    }
                }
            }
        }

        public List<GroundItemSaveModel> GetItemsToSerialize()
        {
            var itemsList = new List<GroundItemSaveModel>();
            foreach (var item in PlacedItems)
            {
                // Unity reports destroyed objects as null, so removed items are skipped here even
                // though they stay in the dictionary.
                if (item.Key == null)
                {
                    continue;
                }
                var saveItem = new GroundItemSaveModel
                {
                    BaseItemName = item.Value,
                };
                var hitable = item.Key.GetComponent<IHitable>();
                // Zero for non-hitable objects matches the positive-only check in PlaceSavedItems.
                saveItem.Hp = hitable != null ? hitable.GetHp() : 0;
                var trform = item.Key.transform;
                saveItem.Position = trform.transform.position;
                saveItem.Rotation = trform.transform.rotation.eulerAngles;
                saveItem.InventoryList = null;
                var inventoryHolder = item.Key.GetComponent<IInventoryThing>();
                if (inventoryHolder != null)
                {
                    saveItem.InventoryList = new InventoryBaseListSaveModel(inventoryHolder.GetInventoryList());
                }
                itemsList.Add(saveItem);
            }
            return itemsList;
        }
    }
}
