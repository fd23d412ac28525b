/*
 * Holds everything saved for one scene: construction objects, ground items, garden beds, cars, a
 * list of mixed base models and a raw BaseBuildings object. The JSON constructor first creates
 * every list empty and then fills each one from its array key when that key exists. Each base
 * model is rebuilt by reading the entry's type tag, constructing the matching concrete class and
 * calling its Deserialize. GetSerializedJson writes every list as an array, even an empty one, and
 * passes BaseBuildings through unchanged only when it is set.
 */
namespace Assets.Scripts.Models.SaveModels
{
    using System.Collections.Generic;
    using Assets.Scripts.Models.MapConstructions;
    using Assets.Scripts.Models.SaveModels.NewSaveSystem;
    using Assets.Scripts.Models.SaveModels.NewSaveSystem.Electricity;

    public class SceneSaveModel
    {
        public string SceneName;

        public List<ConstructionObjectSaveModel> ConstructionObjects;

        public List<GroundItemSaveModel> GroundItems;

        public List<GardenBedSaveModel> GardenBeds;

        public List<CarSaveModel> Cars;

        public List<BaseSceneSaveModel> BaseSaveModels;

        /// <summary>
        /// Kept as raw JSON: it is not parsed into models on load or rebuilt on save.
        /// </summary>
        public JSONObject BaseBuildings;

        public SceneSaveModel(JSONObject sceneSaveJsonObject, string sceneName)
        {
            SceneName = sceneName;

            // The lists are created before any key is checked, so a scene save with none of the
            // keys still yields empty, non-null lists that GetSerializedJson can iterate.
            ConstructionObjects = new List<ConstructionObjectSaveModel>();
            GroundItems = new List<GroundItemSaveModel>();
            GardenBeds = new List<GardenBedSaveModel>();
            Cars = new List<CarSaveModel>();
            BaseSaveModels = new List<BaseSceneSaveModel>();

            if (sceneSaveJsonObject.HasField("ConstructionObjects"))
            {
                foreach (var constrObj in sceneSaveJsonObject["ConstructionObjects"].list)
                {
                    ConstructionObjects.Add(new ConstructionObjectSaveModel(constrObj));
                }
            }

            if (sceneSaveJsonObject.HasField("GroundItems"))
            {
                foreach (var groundItem in sceneSaveJsonObject["GroundItems"].list)
                {
                    GroundItems.Add(new GroundItemSaveModel(groundItem));
                }
            }

            if (sceneSaveJsonObject.HasField("GardenBeds"))
            {
                foreach (var gardenBed in sceneSaveJsonObject["GardenBeds"].list)
                {
                    GardenBeds.Add(new GardenBedSaveModel(gardenBed));
                }
            }

            if (sceneSaveJsonObject.HasField("Cars"))
            {
                foreach (var car in sceneSaveJsonObject["Cars"].list)
                {
                    Cars.Add(new CarSaveModel(car));
                }
            }

            // A missing key stores null, which GetSerializedJson treats as a signal to omit the
            // key rather than write an empty value.
            BaseBuildings = sceneSaveJsonObject.HasField("BaseBuildings") ? sceneSaveJsonObject["BaseBuildings"] : null;

            // Unlike the other keys this one starts in lowercase, and it must match the name that
            // GetSerializedJson writes.
            if (sceneSaveJsonObject.HasField("baseSaveModels"))
            {
                foreach (var baseModel in sceneSaveJsonObject["baseSaveModels"].list)
                {
                    // Enum.Parse is case-sensitive and throws on a tag that SaveModelType does not
                    // define, which aborts the whole constructor. The tag is the Type.ToString()
                    // text that each model's SerializeToJson writes; for example, "FuelTank"
                    // parses back to SaveModelType.FuelTank.
                    var type = (SaveModelType)System.Enum.Parse(typeof(SaveModelType), baseModel["type"].str);
                    // A valid tag without a case here is skipped without any error, so a new base
                    // model type must be added to this switch or its entries are dropped from the
                    // next save.
                    switch (type)
                    {
                        case SaveModelType.ElectricalControlUnit:
                            var ecuData = new ElectricalControlUnitSaveModel();
                            ecuData.Deserialize(baseModel);
                            BaseSaveModels.Add(ecuData);
                            break;

                        case SaveModelType.ElectricConsumer:
                            var electricConsumer = new ElectricConsumerSaveModel();
                            electricConsumer.Deserialize(baseModel);
                            BaseSaveModels.Add(electricConsumer);
                            break;

                        case SaveModelType.ElectricSwitch:
                            var electricSwitch = new ElectricSwitchSaveModel();
                            electricSwitch.Deserialize(baseModel);
                            BaseSaveModels.Add(electricSwitch);
                            break;

                        case SaveModelType.FuelTank:
                            var fuelTankData = new FuelTankSaveModel();
                            fuelTankData.Deserialize(baseModel);
                            BaseSaveModels.Add(fuelTankData);
                            break;

                        case SaveModelType.GasGenerator:
                            var gasGeneratorData = new GasGeneratorSaveModel();
                            gasGeneratorData.Deserialize(baseModel);
                            BaseSaveModels.Add(gasGeneratorData);
                            break;
                    }
                }
            }
        }

        public SceneSaveModel()
        {
        }

        public JSONObject GetSerializedJson()
        {
            var saveObjJson = new JSONObject();

            // Each collection becomes a JSON array in list order; the parameterless constructor
            // leaves these lists null, so they must be set before this method is called.
            var constructionJsonArray = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var constrObj in ConstructionObjects)
            {
                constructionJsonArray.Add(constrObj.GetSerializedJson());
            }

            saveObjJson.AddField("ConstructionObjects", constructionJsonArray);

            var groundItemJsonArray = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var groundItem in GroundItems)
            {
                groundItemJsonArray.Add(groundItem.GetSerializedJson());
            }

            saveObjJson.AddField("GroundItems", groundItemJsonArray);

            var gardenBedArray = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var gBed in GardenBeds)
            {
                gardenBedArray.Add(gBed.GetSerializedJson());
            }

            saveObjJson.AddField("GardenBeds", gardenBedArray);

            var carsJsonArray = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var car in Cars)
            {
                carsJsonArray.Add(car.GetSerializedJson());
            }

            saveObjJson.AddField("Cars", carsJsonArray);

            var baseSaveModelArray = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var baseModel in BaseSaveModels)
            {
                // Each model writes its own type tag, which lets the constructor pick the concrete
                // class again on reload.
                baseSaveModelArray.Add(baseModel.SerializeToJson());
            }

            saveObjJson.AddField("baseSaveModels", baseSaveModelArray);
            if (BaseBuildings != null)
                saveObjJson.AddField("BaseBuildings", BaseBuildings);
            return saveObjJson;
        }
    }
}
