/*
 * Tracks the electrical network's generators, fuel tanks, control units, switches and consumers,
 * and saves and restores them. GetItemsToSerialize collects one save model from each registered
 * object. RestoreFromModel works the other way: it takes the custom objects placed in all
 * constructions, matches each saved model to a free object whose item prefab path contains a
 * keyword for its type, and initializes that object before applying the model. Init must run
 * before any of this, because it supplies the manager and the empty lists.
 */
using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive.Electricity;
using Assets.Scripts.Models.Interactive.Electricity.ControlUnit;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics
{
    public class ElectricityManager : MonoBehaviour
    {
        public List<GasGeneratorInteractive> Generators;
        public List<FuelTankInteractive> FuelTanks;
        public List<ElectricalControlUnitInteractive> ControlUnits;
        public List<ElectricSwitchInteractive> Switches;
        public List<ElectricConsumer> Consumers;


        private GameManager _gameManager;

        /// <summary>
        /// Replaces all five lists with new empty ones, so anything registered before Init is
        /// dropped.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;

            Generators = new List<GasGeneratorInteractive>();
            FuelTanks = new List<FuelTankInteractive>();
            ControlUnits = new List<ElectricalControlUnitInteractive>();
            Consumers = new List<ElectricConsumer>();
            Switches = new List<ElectricSwitchInteractive>();
        }

        /// <summary>
        /// Returns the first control unit whose Id matches, or null when there is no match or the
        /// list is null or empty.
        /// </summary>
        public ElectricalControlUnitInteractive GetEcuById(string ecuId)
        {
            if (ControlUnits != null && ControlUnits.Count > 0)
            {
                foreach (var unitInteractive in ControlUnits)
                {
                    if (unitInteractive.Id == ecuId)
                    {
                        return unitInteractive;
                    }
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Switches are matched by LineId, not by an id of their own; the first match wins.
        /// </summary>
        public ElectricSwitchInteractive GetSwitchById(string lineId)
        {
            if (Switches!=null && Switches.Count>0)
            {
                foreach (var switchInteractive in Switches)
                {
                    if (switchInteractive.LineId==lineId)
                    {
                        return switchInteractive;
                    }
                }
                return null;
            }
            return null;
        }


        /// <summary>
        /// Models are added in a fixed order by kind: control units, then switches, fuel tanks,
        /// generators and consumers.
        /// </summary>
        public List<BaseSceneSaveModel> GetItemsToSerialize()
        {
            List<BaseSceneSaveModel> items=new List<BaseSceneSaveModel>();

            foreach (var controlUnit in ControlUnits)
            {
                items.Add(controlUnit.GetModel());
            }

            foreach (var elSwitch in Switches)
            {
                items.Add(elSwitch.GetModel());
            }

            foreach (var tank in FuelTanks)
            {
                items.Add(tank.GetModel());
            }

            foreach (var generator in Generators)
            {
                items.Add(generator.GetModel());
            }

            foreach (var consumer in Consumers)
            {
                items.Add(consumer.GetModel());
            }

            return items;
        }

        public void RestoreFromModel(List<BaseSceneSaveModel> baseSaveModels)
        {
            // Restoring depends on the level's constructions already having placed their custom
            // objects, since only those objects can receive saved state.
            var constructions = _gameManager.LevelManager.ConstructionManager.Constructions;

            List<ConstructionCustomObject> placers = new List<ConstructionCustomObject>();

            foreach (var construction in constructions)
            {
                foreach (var placedObjectKVP in construction.CustomPlacedObjects)
                {
                    // Empty slots in CustomPlacedObjects are skipped, so every candidate has a
                    // component to look up.
                    if (placedObjectKVP.Value!=null)
                    {
                        placers.Add(placedObjectKVP.Value);
                    }
                }
            }

            // Pairing goes by order: the first saved model of a kind takes the first matching
            // candidate that is left. For example, with candidates lampA, switchB, lampC and two
            // consumer models, the first goes to lampA and the second to lampC. A model with no
            // matching candidate is skipped.
            foreach (var baseSaveModel in baseSaveModels)
            {
                switch (baseSaveModel.Type)
                {
                    case SaveModelType.ElectricalControlUnit:
                    {
                        foreach (var constructionCustomObject in placers)
                        {
                            if (constructionCustomObject.GetItem().Prefab.Contains("control_unit"))
                            {
                                var ecu =
                                    constructionCustomObject.GetComponent<ElectricalControlUnitInteractive>();
                                // Init comes before SetModel, so the unit is bound to the manager
                                // before its saved state is applied.
                                ecu.Init(_gameManager);
                                ecu.SetModel(baseSaveModel);
                                // Removing the candidate stops a second model from claiming the
                                // same object; the break that follows is needed because changing
                                // the list breaks the running foreach.
                                placers.Remove(constructionCustomObject);
                                break;
                            }
                        }
                    }
                        break;
                    case SaveModelType.ElectricConsumer:
                    {
                        foreach (var constructionCustomObject in placers)
                        {
                            if (constructionCustomObject.GetItem().Prefab.Contains("lamp"))
                            {
                                var consumer =
                                    constructionCustomObject.GetComponent<ElectricConsumer>();
                                // Consumers, tanks and generators also get the placed object's
                                // item in Init; control units and switches get only the manager.
                                consumer.Init(_gameManager, constructionCustomObject.GetItem());
                                consumer.SetModel(baseSaveModel);
                                placers.Remove(constructionCustomObject);
                                break;
                            }
                        }
                    }
                        break;
                    case SaveModelType.ElectricSwitch:
                    {
                        foreach (var constructionCustomObject in placers)
                        {
                            if (constructionCustomObject.GetItem().Prefab.Contains("switch"))
                            {
                                var elSwitch =
                                    constructionCustomObject.GetComponent<ElectricSwitchInteractive>();
                                elSwitch.Init(_gameManager);
                                elSwitch.SetModel(baseSaveModel);
                                placers.Remove(constructionCustomObject);
                                break;
                            }
                        }
                    }
                        break;
                    case SaveModelType.FuelTank:
                    {
                        foreach (var constructionCustomObject in placers)
                        {
                            if (constructionCustomObject.GetItem().Prefab.Contains("fuel_tank"))
                            {
                                var tank =
                                    constructionCustomObject.GetComponent<FuelTankInteractive>();
                                tank.Init(_gameManager,constructionCustomObject.GetItem());
                                tank.SetModel(baseSaveModel);
                                placers.Remove(constructionCustomObject);
                                break;
                            }
                        }
                    }
                        break;
                    case SaveModelType.GasGenerator:
                    {
                        foreach (var constructionCustomObject in placers)
                        {
                            if (constructionCustomObject.GetItem().Prefab.Contains("generator"))
                            {
                                var generator =
                                    constructionCustomObject.GetComponent<GasGeneratorInteractive>();
                                generator.Init(_gameManager, constructionCustomObject.GetItem());
                                generator.SetModel(baseSaveModel);
                                placers.Remove(constructionCustomObject);
                                break;
                            }
                        }
                    }
                        break;
                    default:
                        break;
                }
            }

            // A unit that was working starts its generators again, now that they are linked back.
            foreach (var ecu in ControlUnits)
            {
                // Only units whose state reads Working are asked to rebalance power to their
                // current consumption; other units are left idle.
                if (ecu.State == EcuState.Working)
                {
                    ecu.PowerEcuManager.OptimizeProducePower(ecu.CurrentPowerConsumption);
                }
            }
        }
    }
}
