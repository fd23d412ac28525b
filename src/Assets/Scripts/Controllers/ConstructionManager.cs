/*
 * Tracks every construction object in the scene in two places: a list in placement order and a
 * dictionary keyed by each object's common id. Init must run first, because it creates the list
 * and the root GameObject that the other methods use. Saving turns the list into save models one
 * by one. Loading (RebuildMapConstructions) has two passes. The first instantiates and registers
 * every saved object. The second attaches children to parents and restores custom objects by id.
 * Construction mode is then switched off for all objects.
 */
namespace Assets.Scripts.Controllers
{
    using System.Collections.Generic;

    using Assets.Scripts.Controllers.Characters.PlayerControllers;
    using Assets.Scripts.Controllers.World;
    using Assets.Scripts.Models;
    using Assets.Scripts.Models.MapConstructions;
    using Assets.Scripts.Models.Items;

    using UnityEngine;

    using Assets.Scripts.Controllers.World.Base;

    /// <summary>
    /// Хранит информацию о всех объектах строительства на сцене
    /// </summary>
    public class ConstructionManager : MonoBehaviour
    {
        /// <summary>
        /// Игровой объект-контейнер для продуктов строительства
        /// </summary>
        private GameObject _constructionsRoot;

        //храним все объекты
        private readonly Dictionary<string, ConstructionObject> _constructionsIds = new Dictionary<string, ConstructionObject>();

        /// <summary>
        /// Null until Init runs; its order is the placement order and therefore also the order of
        /// the save models.
        /// </summary>
        public List<ConstructionObject> Constructions { get; private set; }


        /// <summary>
        /// Set by Init and handed to nothing else here; it is public, so other objects can reach
        /// the game manager through this manager.
        /// </summary>
        public GameManager GameManager;

        public void Init(GameManager gameManager)
        {
            GameManager = gameManager;
            // The list and root must exist before PlaceObject, SetConstructionMode or
            // RebuildMapConstructions is called.
            Constructions = new List<ConstructionObject>();
            CreateConstructionsRoot();
        }

        /// <summary>
        /// Получение корневого объекта для конструкций
        /// </summary>
        public GameObject GetConstructionsRoot()
        {
            return _constructionsRoot;
        }

        private void CreateConstructionsRoot()
        {
            // The root has no parent and a neutral transform (origin, identity rotation, unit
            // scale), so its children's local and world coordinates coincide.
            _constructionsRoot = new GameObject("ConstructionsRoot");
            var rootTransform = _constructionsRoot.transform;
            rootTransform.position = Vector3.zero;
            rootTransform.localRotation = Quaternion.identity;
            rootTransform.localScale = Vector3.one;
        }

        /// <summary>
        /// Поставить объект в мир
        /// </summary>
        /// <param name="constructionObject"></param>
        public void PlaceObject(ConstructionObject constructionObject)
        {
            // The list and the dictionary are updated together. An object whose id is already
            // registered replaces the dictionary entry but is appended to the list a second time.
            Constructions.Add(constructionObject);
            _constructionsIds[constructionObject.GetCommonId()] = constructionObject;
        }

        public void EraseObject(ConstructionObject constructionObject)
        {
            // List.Remove drops only the first matching entry, and Dictionary.Remove ignores a
            // missing id, so erasing an unknown object changes nothing.
            Constructions.Remove(constructionObject);
            _constructionsIds.Remove(constructionObject.GetCommonId());
        }

        /// <summary>
        /// Включить/выключить режим строения для всех объектов
        /// </summary>
        public void SetConstructionMode(bool enable)
        {
            // Enumerates the live list, so any EnableConstructionMode that places or erases
            // objects through this manager would make the enumeration throw
            // InvalidOperationException.
            foreach (var constructionObject in Constructions)
            {
                constructionObject.EnableConstructionMode(enable);
            }
        }

        /// <summary>
        /// Получить информацию о состоянии всех объектов строительства
        /// </summary>
        public List<ConstructionObjectSaveModel> GetSerializedConstructionObjects()
        {
            // One model per listed object, in list order; an empty scene yields an empty list, not
            // null.
            List<ConstructionObjectSaveModel> models = new List<ConstructionObjectSaveModel>();
            foreach (var constructionObject in Constructions)
            {
                models.Add(constructionObject.GetSerializedObject());
            }
            return models;
        }

        /// <summary>
        /// Перестраивает ии клонирует объекты строительства
        /// </summary>
        /// <param name="constructionObjects"></param>
        public void RebuildMapConstructions(List<ConstructionObjectSaveModel> constructionObjects)
        {
            // First pass: every object is created and registered before any linking, because a
            // child's parent may appear later in the saved list.
            foreach (var constructionObjectSaveModel in constructionObjects)
            {
                // The base item is looked up by name and cast with "as". A name that is not an
                // ItemConstruction gives null, and the Prefab access below then throws.
                var itemConstructions =
                 FactoryManager.ItemBasePool.GetItem(constructionObjectSaveModel.BaseItemName) as
                 ItemConstruction;
                // Position and Rotation are read as three-element x, y, z arrays; the rotation is
                // Euler degrees, so [0, 90, 0] becomes Quaternion.Euler(0, 90, 0).
                Vector3 calcPosition = new Vector3(constructionObjectSaveModel.Position[0], constructionObjectSaveModel.Position[1], constructionObjectSaveModel.Position[2]);
                Vector3 calcRotation = new Vector3(constructionObjectSaveModel.Rotation[0], constructionObjectSaveModel.Rotation[1], constructionObjectSaveModel.Rotation[2]);
                GameObject newObject = GameResourcesManager.InstantiateFromReferenceGlobal(itemConstructions.Prefab, _constructionsRoot, calcPosition, Vector3.one, Quaternion.Euler(calcRotation));
                ConstructionObject constructionObject = newObject.GetComponent<ConstructionObject>();
                // The second pass looks objects up by the saved Id, so GetCommonId must return
                // this Id after Init or those lookups throw KeyNotFoundException.
                constructionObject.Init(this, itemConstructions, constructionObjectSaveModel.Id);

                // The saved Hp value is passed to SetMaxHp.
                constructionObject.SetMaxHp(constructionObjectSaveModel.Hp);

                PlaceObject(constructionObject);
            }

            // Second pass: all ids now exist, so parents and children can be resolved in any
            // order.
            foreach (var constructionObjectSaveModel in constructionObjects)
            {
                // Only entries with a parent id are attached. A ParentId that was not among the
                // rebuilt objects makes the dictionary indexer throw.
                if (!string.IsNullOrEmpty(constructionObjectSaveModel.ParentId))
                {
                    var child = _constructionsIds[constructionObjectSaveModel.Id];
                    _constructionsIds[constructionObjectSaveModel.ParentId].Place(child, constructionObjectSaveModel.ParentPlacerId);
                }

                // CustomObjects must be non-null for every saved entry, because Count is read
                // unconditionally.
                if (constructionObjectSaveModel.CustomObjects.Count > 0)
                {
                    var customChild = _constructionsIds[constructionObjectSaveModel.Id];
                    customChild.PlaceCustomObjects(constructionObjectSaveModel.CustomObjects);
                }
            }

            //выключить режим строительства, он должен быть включен только у игрока
            SetConstructionMode(false);
        }
    }
}
