/*
 * A placed building piece that owns two sets of slots found among its children. Structural slots
 * hold other ConstructionObjects, and custom slots hold ConstructionCustomObjects. Init must run
 * before anything else; it collects the slots in hierarchy order, marks each one empty, and sets
 * the id and hp. A slot's position in those lists is the index saved as ParentPlacerId and
 * resolved again on load, so the child order of the prefab must stay stable. When hits destroy the
 * piece, it notifies its parent, tears down its custom parts, unregisters from the manager,
 * refunds its recipe and destroys its GameObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Interactive.Electricity;
using Assets.Scripts.Models.Interactive.Electricity.ControlUnit;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts.Models.MapConstructions
{
    public class ConstructionObject : MonoBehaviour, IHitable
    {
        /// <summary>
        /// Maps each structural slot to its occupant, with null meaning the slot is free. Keys are
        /// exactly the placers collected in Init.
        /// </summary>
        private Dictionary<ConstructionPartPlacer, ConstructionObject> _placedObjects;
        private List<ConstructionPartPlacer> _partPlacers;
        private List<ConstructionCustomPartPlacer> _customPartsPlacers;
        private ConstructionManager _manager;
        private ItemConstruction _item;
        private string _id;
        private float _maxHp;
        private float _hp;

        public ConstructionObject Parent { get; set; }
        /// <summary>
        /// Index of the occupied slot in the parent's _partPlacers list. It is private, so only
        /// Place sets it.
        /// </summary>
        private int IdInParent { get; set; }
        public Dictionary<ConstructionCustomPartPlacer, ConstructionCustomObject> CustomPlacedObjects { get; private set; }
 
        public void Init(ConstructionManager manager, ItemConstruction item, string id = "")
        {
            _manager = manager;
            _item = item;
            _placedObjects = new Dictionary<ConstructionPartPlacer, ConstructionObject>();
            // The order of this list defines slot ids: both Place with an int and a saved
            // ParentPlacerId resolve through it.
            _partPlacers = new List<ConstructionPartPlacer>(GetComponentsInChildren<ConstructionPartPlacer>());
            foreach (var placer in _partPlacers)
            {
                _placedObjects[placer] = null;
            }

            CustomPlacedObjects = new Dictionary<ConstructionCustomPartPlacer, ConstructionCustomObject>();
            _customPartsPlacers = new List<ConstructionCustomPartPlacer>(GetComponentsInChildren<ConstructionCustomPartPlacer>());
            foreach (var placer in _customPartsPlacers)
            {
                CustomPlacedObjects[placer] = null;
            }
            _id = string.IsNullOrEmpty(id) ? GenerateId() : id;

            _maxHp = _item.MaxConditionPoints;
            _hp = _maxHp;
        }

        public string GetCommonId()
        {
            return _id;
        }


        public virtual void Place(ConstructionObject placingObject, ConstructionPartPlacer placer)
        {
            // A placer not collected in Init throws KeyNotFoundException from the indexer. If the
            // slot is already occupied, the call does nothing.
            if (_placedObjects[placer] == null)
            {
                _placedObjects[placer] = placingObject;
                placingObject.Parent = this;
                placingObject.IdInParent = _partPlacers.IndexOf(placer);
                // The placer stays hidden until ChildWasDestroyed shows it again.
                placer.gameObject.SetActive(false);
            }
        }

        public virtual void Place(ConstructionObject placingObject, int partPlacerId)
        {
            // An index outside 0 to count-1 throws ArgumentOutOfRangeException.
            var placer = _partPlacers[partPlacerId];

            Place(placingObject, placer);
        }

        public virtual void PlaceCustomObject(ItemConstructionCustom customItem, ConstructionCustomPartPlacer placer)
        {
            // Unity's == treats a destroyed object as null, so a slot whose part has been
            // destroyed accepts a new one.
            if (CustomPlacedObjects[placer] == null)
            {
                // The part is spawned as a child of the placer at its local origin, with unit
                // scale and no rotation, so the placer's transform positions it.
                var customObjectGo = GameResourcesManager.InstantiateFromReferenceLocal(customItem.Prefab, placer.gameObject, Vector3.zero, Vector3.one, Quaternion.identity);
                placer.Collider.enabled = false;
                var component = customObjectGo.GetComponent<ConstructionCustomObject>();
                // Parent and IdInParent are set before Init, which does not touch them. The part's
                // GetSerializedObject relies on both.
                component.Parent = this;
                component.IdInParent = _customPartsPlacers.IndexOf(placer);
                // No id is passed, so the part generates a new one.
                component.Init(_manager, customItem);
                CustomPlacedObjects[placer] = component;

                // Runs after the part is stored in its slot.
                InitElectricPart(customItem, customObjectGo);
            }
        }

        private void InitElectricPart(ItemConstructionCustom customItem, GameObject constructionGo)
        {
            // These are substring matches on the prefab reference, checked in this order, and the
            // first match wins. A reference containing both "lamp" and "switch" gets only the
            // ElectricConsumer setup. References matching none get no electric setup.
            if (customItem.Prefab.Contains("control_unit"))
            {
                var controlUnit = constructionGo.GetComponent<ElectricalControlUnitInteractive>();
                controlUnit.Init(_manager.GameManager);
                return;
            }
            if (customItem.Prefab.Contains("lamp"))
            {
                var consumer = constructionGo.GetComponent<ElectricConsumer>();
                consumer.Init(_manager.GameManager, customItem);
                return;
            }
            if (customItem.Prefab.Contains("fuel_tank"))
            {
                var fuelTank = constructionGo.GetComponent<FuelTankInteractive>();
                fuelTank.Init(_manager.GameManager, customItem);
                return;
            }
            if (customItem.Prefab.Contains("switch"))
            {
                var electricSwitch = constructionGo.GetComponent<ElectricSwitchInteractive>();
                electricSwitch.Init(_manager.GameManager);
                return;
            }
            if (customItem.Prefab.Contains("generator"))
            {
                var generator = constructionGo.GetComponent<GasGeneratorInteractive>();
                generator.Init(_manager.GameManager, customItem);
                return;
            }
        }

        public virtual void PlaceCustomObjects(List<CustomConstructionObjectSaveModel> customObjects)
        {
            foreach (var customObject in customObjects)
            {
                // The saved ParentPlacerId is used as a direct index, so it must match the slot
                // order collected in Init.
                var placer = _customPartsPlacers[customObject.ParentPlacerId];
                // The item is looked up by its saved name in the item pool. The as-cast yields
                // null for an item that is not an ItemConstructionCustom.
                var sourceItem = FactoryManager.ItemBasePool.GetItem(customObject.BaseItemName) as ItemConstructionCustom;
                var customObjectGo = GameResourcesManager.InstantiateFromReferenceLocal(sourceItem.Prefab, placer.gameObject, Vector3.zero, Vector3.one, Quaternion.identity);
                placer.Collider.enabled = false;
                var component = customObjectGo.GetComponent<ConstructionCustomObject>();
                component.Parent = this;
                component.IdInParent = customObject.ParentPlacerId;
                // Passing the saved id keeps the part's identity across a save and load.
                component.Init(_manager, sourceItem, customObject.Id);
                // Restores the saved hp after Init set it to the item maximum; _maxHp keeps the
                // item value.
                component.SetMaxHp(customObject.Hp);
                CustomPlacedObjects[placer] = component;
            }
        }

        private string GenerateId()
        {
            // Uses the same scheme as ConstructionCustomObject: the tick count followed by a
            // random suffix from 0 to 999.
            return DateTime.UtcNow.Ticks.ToString() + UnityEngine.Random.Range(0, 1000);
        }

        public void ChildWasDestroyed(ConstructionObject child)
        {
            // The entry itself is not cleared. Once child is destroyed, Unity's == reports it as
            // null, so Place accepts a new occupant for that slot.
            if (_placedObjects.ContainsValue(child))
            {
                foreach (var keyValuePair in _placedObjects)
                {
                    if (keyValuePair.Value == child)
                    {
                        keyValuePair.Key.gameObject.SetActive(true);
                    }
                }
            }
        }


        public void CustomChildWasDestroyed(ConstructionCustomObject child)
        {
            // Reactivates the slot's placer GameObject. The slot opens to PlaceCustomObject once
            // the destroyed part compares equal to null.
            if (CustomPlacedObjects.ContainsValue(child))
            {
                foreach (var keyValuePair in CustomPlacedObjects)
                {
                    if (keyValuePair.Value == child)
                    {
                        keyValuePair.Key.gameObject.SetActive(true);
                    }
                }
            }
        }

        public ConstructionObjectSaveModel GetSerializedObject()
        {
            var transform = gameObject.transform;

            var model = new ConstructionObjectSaveModel();
            // Saves world-space position and Euler angles, so the piece can be restored
            // independently of its parent's transform.
            model.Position = transform.position;
            model.Rotation = transform.eulerAngles;
            model.Id = _id;
            model.BaseItemName = _item.Names[0];
            model.ParentId = Parent != null ? Parent.GetCommonId() : string.Empty;
            // The slot index is 0 when there is no parent; an empty ParentId distinguishes this
            // from slot 0.
            model.ParentPlacerId = Parent != null ? IdInParent: 0;
            model.Hp = GetHp();
            model.CustomObjects = new List<CustomConstructionObjectSaveModel>();

            // Only occupied custom slots are saved; each part carries its own ParentPlacerId to
            // find its slot again.
            foreach (var customObject in CustomPlacedObjects)
            {
                if (customObject.Value != null)
                {
                    model.CustomObjects.Add(customObject.Value.GetSerializedObject());
                }
            }

            return model;
        }

        public void EnableConstructionMode(bool enable)
        {
            foreach (var keyValuePair in _placedObjects)
            {
                // Occupied slots stay hidden whatever enable is; only free slots follow it.
                keyValuePair.Key.gameObject.SetActive(keyValuePair.Value == null ? enable : false);
            }

            foreach (var customObject in CustomPlacedObjects)
            {
                // Custom slots are toggled by collider only, so their GameObjects stay active.
                customObject.Key.Collider.enabled = customObject.Value == null ? enable : false;
            }
        }

        private void DestroyConstructionObject()
        {
            // The parent is told first, while this object still exists, so it can reshow the slot
            // this piece occupied.
            if (Parent != null)
            {
                Parent.ChildWasDestroyed(this);
            }
            // Each custom part refunds its own ingredients and destroys itself before this piece
            // does the same.
            DestroyCustomObjects();
            _manager.EraseObject(this);
            SpawnCraftIngredients();
            Destroy(gameObject);
        }

        private void SpawnCraftIngredients()
        {
            _manager.GameManager.LevelManager.Player.CreateWorldObjectFromRecipe(_item);
        }

        private void DestroyCustomObjects()
        {
            foreach (var customObject in CustomPlacedObjects.Values)
            {
                if (customObject != null)
                {
                    customObject.DestroyCustomObject();
                }
            }
        }

        #region IHitable implementation

        public void Hit(ItemBase item, float damage)
        {
            // Follows the same rule as custom parts: the item's DamagePoints are subtracted, and
            // the piece is destroyed only when hp goes strictly below zero. A crowbar sets hp to
            // -1, which destroys it on that hit.
            _hp -= item.DamagePoints;

            //cheat
            if (item.Names.Contains("crowbar"))
            {
                _hp = -1;
            }

            if (_hp < 0)
            {
                DestroyConstructionObject();
            }
        }

        public MaterialType GetMaterialType()
        {
            // Decided from the first item name: a name containing "wood" gives Wood, and any other
            // name gives Stone.
            if (_item.Names[0].Contains("wood"))
            {
                return MaterialType.Wood;
            }

            return MaterialType.Stone;
        }

        public void SetMaxHp(float hp)
        {
            _hp = hp;
        }

        public float GetHp()
        {
            return _hp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        public bool NeedShowDamage()
        {
            return true;
        }
        #endregion
    }
}
