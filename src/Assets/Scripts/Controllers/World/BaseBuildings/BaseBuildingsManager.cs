/*
 * Keeps the list of placed base buildings and saves or restores them as a JSON array, one entry
 * per building in list order.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.MainManagers.ModelsManager;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.BaseBuildings
{
    public class BaseBuildingsManager : MonoBehaviour
    {
        private GameManager _gameManager;

        private bool _initialized;

        private List<BaseBuilding> _buildings = new List<BaseBuilding>();

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _initialized = true;
        }

        public void AddBuilding(BaseBuilding buildingToAdd)
        {
            _buildings.Add(buildingToAdd);
        }

        public void RemoveBuilding(BaseBuilding buildingToRemove)
        {
            // Removing a building that is not in the list only logs a warning.
            if (_buildings.Contains(buildingToRemove))
                _buildings.Remove(buildingToRemove);
            else
                Debug.LogWarning("There is no such building to remove it from list");
        }

        public JSONObject GetSerializedData()
        {
            var buildingsJson = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var building in _buildings)
            {
                buildingsJson.Add(building.GetSerializedData());
            }
            return buildingsJson;
        }

        /// <summary>
        /// Each entry's BuildingName must exist in BaseBuildingModels, because the dictionary
        /// indexer throws otherwise. Restored buildings are appended to the current list, which is
        /// not cleared first.
        /// </summary>
        public void RestoreFromSerializedData(JSONObject jsonConstructionData)
        {
            foreach (var buildingJson in jsonConstructionData.list)
            {
                var model = ModelsManager.ModelsData.BaseBuildingModels[buildingJson["BuildingName"].str];
                var building = GameResourcesManager.InstantiateFromReference(model.BuildingPrefab, _gameManager.LevelManager.ConstructionManager.GetConstructionsRoot()).GetComponent<BaseBuilding>();
                // Initialize must come before RestoreFromSerializedData, which needs the cached
                // transform and overwrites the computed remains.
                building.Initialize(_gameManager, model);
                building.RestoreFromSerializedData(buildingJson);
                AddBuilding(building);
            }
        }
    }
}
