/*
 * Spawns the scene's cars and tracks them for saving. RefreshCarsData first destroys every car in
 * the scene. It then rebuilds the cars from the selected scene's save data, or places a single
 * default "Pickup" at the CarPlacer when no saved cars exist. Each car is initialized before its
 * saved data is applied. The tracked list feeds both RespawnCar and GetItemsToSerialize.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.InventoryData;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics
{
    public class TransportManager : MonoBehaviour
    {
        #region Private fields

        private GameManager _gameManager;

        private List<OihCarController> _cars;

        private CarPlacer _carPlacer;

        #endregion

        #region Public methods

        /// <summary>
        /// Must run before RefreshCarsData: it creates the list and locates the CarPlacer once, and
        /// both default placement and RespawnCar rely on it.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _cars = new List<OihCarController>();
            FindCarPlacer();
        }

        /// <summary>
        /// Every path places at least one car: either all saved cars, or the default pickup when
        /// this is a new game, there is no save, the scene is not in the save, or it saved zero
        /// cars.
        /// </summary>
        public void RefreshCarsData(bool isNewGame = false)
        {
            SaveLoadManager saveLoadManager = _gameManager.DataManager.SaveLoadManager;
            LevelManager levelManager = _gameManager.LevelManager;

            ClearPlacedCars();

            if (!isNewGame && saveLoadManager.GameWorldSaveModel != null &&
                saveLoadManager.GameWorldSaveModel.AllScenesSaveModel.ScenesData.ContainsKey(levelManager.SelectedScene))
            {
                SceneSaveModel sceneSaveModel =
                    saveLoadManager.GameWorldSaveModel.AllScenesSaveModel.ScenesData[levelManager.SelectedScene];
                if (sceneSaveModel.Cars.Count > 0)
                {
                    foreach (CarSaveModel carSaveModel in sceneSaveModel.Cars)
                    {
                        // Init runs before SetCarData because it creates the data that SetCarData
                        // fills. PrefabName is reassigned after Init because Init sets it to
                        // "Pickup".
                        OihCarController carController = PlaceCar(carSaveModel.PrefabName);
                        carController.Init(_gameManager);
                        carController.PrefabName = carSaveModel.PrefabName;
                        carController.SetCarData(carSaveModel);
                        _cars.Add(carController);
                    }
                }
                else
                {
                    PlaceCarsByDefault();
                }
            }
            else
            {
                PlaceCarsByDefault();
            }
        }

        private void PlaceCarsByDefault()
        {
            OihCarController carController = PlaceCar("Pickup");
            carController.Init(_gameManager);
            carController.PrefabName = "Pickup";
            carController.gameObject.transform.position = _carPlacer.transform.position;
            carController.gameObject.transform.rotation = _carPlacer.transform.rotation;
            _cars.Add(carController);
        }

        /// <summary>
        /// Keeps the prefab's own transform data. The prefab must carry an OihCarController,
        /// because only that component is returned.
        /// </summary>
        private OihCarController PlaceCar(string carPrefabName)
        {
            GameObject carGameObject = GameResourcesManager.InstantiateFromReference(
                carPrefabName,
                parent: null, resetTransformData: false
            );
            return carGameObject.GetComponent<OihCarController>();
        }

        /// <summary>
        /// Skipped while the player sits in any car. Only the first tracked car is moved back to
        /// the CarPlacer.
        /// </summary>
        public void RespawnCar()
        {
            if (_gameManager.LevelManager.Player.WorldInteractionController.CarController != null)
            {
                return;
            }

            if (_cars.Count > 0)
            {
                _cars[0].transform.position = _carPlacer.transform.position;
                _cars[0].transform.rotation = _carPlacer.transform.rotation;
            }
        }

        public List<CarSaveModel> GetItemsToSerialize()
        {
            var carSaveModels = new List<CarSaveModel>();
            foreach (OihCarController carController in _cars)
            {
                // Destroyed Unity objects compare equal to null, so cars removed from the scene
                // are left out of the save.
                if (carController == null)
                {
                    continue;
                }

                carSaveModels.Add(carController.GetModel());
            }

            return carSaveModels;
        }

        #endregion

        #region Private methods

        private void FindCarPlacer()
        {
            _carPlacer = FindObjectOfType<CarPlacer>();
        }

        /// <summary>
        /// Destroys every car found in the scene, tracked or not. Unity defers Destroy to the end
        /// of the frame, and the list is reset before the new cars are placed.
        /// </summary>
        private void ClearPlacedCars()
        {
            _cars = new List<OihCarController>();

            OihCarController[] carControllers = FindObjectsOfType<OihCarController>();

            foreach (OihCarController carController in carControllers)
            {
                Destroy(carController.gameObject);
            }
        }

        #endregion
    }
}
