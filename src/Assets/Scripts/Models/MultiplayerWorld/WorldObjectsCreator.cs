/*
 * Creates world objects from items. Init must run first; it keeps the GameManager and creates a
 * root GameObject under which every ground-placed, farming and airdrop object is parented. Dropped
 * items become WorldItems, registered in WorldObjectsPool, and the player is shown a log message.
 * Ground-placed and farming objects are reported to their managers, and airdrop objects are
 * returned to the caller. RemoveWorldItem and RemoveGroundPlacementObject drop pool entries by
 * global id.
 */
using System;
using UnityEngine;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.Models.Items;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Models.MultiplayerWorld
{
    public class WorldObjectsCreator : MonoBehaviour
    {
        private GameManager _gameManager;
        private GameObject _groundPlacedRoot;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _groundPlacedRoot = new GameObject("GroundObjects");
        }

        public void CreateWorldItem(ItemHolder itemHolder, Vector3 position, Vector3 rotation, int itemId = -1)
        {
            var go = GameResourcesManager.InstantiateFromReference(itemHolder.Item.DefaultSpawnPrefab);
            var model = go.GetComponent<WorldItem>();
            model.Init(_gameManager, itemHolder);
            // -1 means no id is supplied, so the WorldItem keeps whatever id Init gave it; any
            // other value overrides that id.
            if (itemId != -1)
            {
                model.GlobalId = itemId;
            }
            
            go.transform.position = position;

            // itemId is passed on as given, including -1.
            WorldObjectsPool.AddWorldItem(model, itemId);
            // The localized template receives the item's localized name as its only argument.
            var log = string.Format(Localization.Get("item_was_dropped_on_the_ground"), Localization.Get(itemHolder.Item.LocalizedName));
            _gameManager.LevelManager.Player.PlayerUiController.ShowLogText(log);
        }

        public void RemoveWorldItem(WorldItem item)
        {
            WorldObjectsPool.RemoveWorldItem(item.GlobalId);
        }

        public void CreateGroundPlacementObject(ItemGroundPlaced item, Vector3 position, Vector3 rotation)
        {
            var go = CreateWorldObject(item, position, rotation);
            // Only ground-placed objects get IInitializable setup; farming and airdrop objects are
            // created without it.
            InitIfNeeded(go);
            _gameManager.LevelManager.GroundPlacedItemsManager.ItemPlaced(item, go);
        }

        public void CreateFarmingObject(ItemGroundPlaced item, Vector3 position, Vector3 rotation)
        {
            var go = CreateWorldObject(item, position, rotation);
            _gameManager.LevelManager.FarmingManager.ItemPlaced(item, go);
        }

        public GameObject CreateAirdropObject(ItemGroundPlaced item, Vector3 position, Vector3 rotation)
        {
            var go = CreateWorldObject(item, position, rotation);
            return go;
        }

        public void RemoveGroundPlacementObject(IBaseInteractive item)
        {
            WorldObjectsPool.RemoveGroundPlacedItem(item.GlobalId);
        }

        public void RemoveResourceSpawner(ResourceProducer item)
        {
            
        }
        
        private void InitIfNeeded(GameObject go)
        {
            // Looks only on the root GameObject, not its children.
            var toInit = go.transform.GetComponent<IInitializable>();
            if (toInit != null)
            {
                toInit.Init(_gameManager);
            }
        }

        private GameObject CreateWorldObject(ItemGroundPlaced item, Vector3 position, Vector3 rotation)
        {
            var go = GameResourcesManager.InstantiateFromReference(item.Prefab, _groundPlacedRoot);
            go.transform.position = position;
            // Rotation is given as Euler angles in degrees.
            go.transform.rotation = Quaternion.Euler(rotation);
            return go;
        }
   
    }
}
