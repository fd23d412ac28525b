/*
 * Loads the game's reference data from JSON texts held by the game manager's references manager
 * into process-wide static lookup tables: items grouped by category and indexed by name, shop
 * packages, producer, plant, animal and base-building templates, game settings presets and the
 * world time data. Initialize stores the game manager first and then runs each loader in a fixed
 * order. Each loader parses its own JSON text and writes into one static table, so every instance
 * of this class shares and overwrites the same data.
 */
using Assets.Scripts.Controllers.MainManagers.ModelsManager;
using Assets.Scripts.Models.GameSettings;
using Assets.Scripts.Models.GameWorldData;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Tools.WorkWithFiles;
using System.Collections.Generic;

namespace Assets.Scripts.Controllers.MainManagers.ModelsManager
{
    /// <summary>
    /// The tables are static, so they hold data only after Initialize or a single loader has run,
    /// and creating a new instance does not clear them.
    /// </summary>
    public class ModelsData
    {
        /// <summary>
        /// The outer key is the category name read from the items JSON, such as "tools" or "seeds",
        /// and the inner key is the entry key inside that category; values are typed item models
        /// stored as ItemBase.
        /// </summary>
        public static Dictionary<string, Dictionary<string, ItemBase>> Items = new Dictionary<string, Dictionary<string, ItemBase>>();
        /// <summary>
        /// Flat lookup built at the end of InitializeItems from every name of every categorized
        /// item, so one item can appear under several keys.
        /// </summary>
        public static Dictionary<string, ItemBase> AllItems = new Dictionary<string, ItemBase>();
        public static Dictionary<string, Models.ProducerTemplate> ProducerTemplates = new Dictionary<string, Models.ProducerTemplate>();
        public static Dictionary<string, Models.AnimalTemplate> AnimalTemplates = new Dictionary<string, Models.AnimalTemplate>();
        public static Dictionary<string, Controllers.World.Farming.PlantModel> PlantTemplates = new Dictionary<string, Controllers.World.Farming.PlantModel>();
        public static Dictionary<string, Models.BaseBuildingModels.BaseBuildingModel> BaseBuildingModels = new Dictionary<string, Models.BaseBuildingModels.BaseBuildingModel>();
        public static Dictionary<string, GameSettingsPreset> GameSettingsPresets = new Dictionary<string, GameSettingsPreset>();
        /// <summary>
        /// Shop packages are kept apart from Items, so they never reach AllItems.
        /// </summary>
        public static Dictionary<string, Assets.Scripts.Models.Items.ItemShopPackageOfItems> ShopItems = new Dictionary<string, Models.Items.ItemShopPackageOfItems>();
        /// <summary>
        /// Replaced as a whole by InitGameWorldData rather than filled by key.
        /// </summary>
        public static GameWorldTimeData GameWorldData;
        
        private GameManager _gameManager;

        public ModelsData()
        {
        }
        
        /// <summary>
        /// The game manager is stored before any loader runs because each loader reads its JSON
        /// through _gameManager; calling a public loader on an instance that was never initialized
        /// throws a NullReferenceException. None of the loaders reads another loader's table, so
        /// the order matters only in that an exception in one loader leaves the tables of the later
        /// loaders unfilled.
        /// </summary>
        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            InitializeItems();
            InitProducerTemplates();
            InitPlantTemplates();
            InitAnimalTemplates();
            InitBaseBuildingModels();
            InitGameSettingsPresets();
            InitGameWorldData();
        }
        
        /// <summary>
        /// Parses the items JSON once and builds one dictionary per category by passing each entry
        /// to the matching item type's GetModel. It then adds the shop packages and finally indexes
        /// every categorized item by name in AllItems.
        /// </summary>
        public void InitializeItems()
        {
            // References is indexed directly by a string key here, while the other loaders go
            // through GetReference with a name constant.
            var itemsData = new JSONObject(_gameManager.ReferencesManager.References["Items"]);
            
            //Tools
            var toolReferences = itemsData["tools"].ConvertToDictStringObject();
            // Each category gets a new dictionary that replaces the previous one in Items at the
            // end of its block, so on a second run entries removed from the JSON drop out of that
            // category.
            var tools = new Dictionary<string, ItemBase>();
            foreach (var reference in toolReferences)
            {
                // The item type decides how the JSON entry becomes a model; every category below
                // repeats this pattern with its own type.
                tools[reference.Key] = ItemTool.GetModel(reference.Value);
            }
            Items["tools"] = tools;
            
            //Firearms
            var firearmReferences = itemsData["firearms"].ConvertToDictStringObject();
            var firearms = new Dictionary<string, ItemBase>();
            foreach (var reference in firearmReferences)
            {
                firearms[reference.Key] = ItemFirearm.GetModel(reference.Value);
            }
            Items["firearms"] = firearms;
            
            //Ammo
            var ammoReferences = itemsData["ammo"].ConvertToDictStringObject();
            var ammo = new Dictionary<string, ItemBase>();
            foreach (var reference in ammoReferences)
            {
                ammo[reference.Key] = ItemAmmo.GetModel(reference.Value);
            }
            Items["ammo"] = ammo;
            
            //Furniture
            var furnitureReferences = itemsData["furniture"].ConvertToDictStringObject();
            var furnitures = new Dictionary<string, ItemBase>();
            foreach (var reference in furnitureReferences)
            {
                furnitures[reference.Key] = ItemFurniture.GetModel(reference.Value);
            }
            Items["furniture"] = furnitures;
            
            //Clothing
            var clothingReferences = itemsData["clothing"].ConvertToDictStringObject();
            var clothing = new Dictionary<string, ItemBase>();
            foreach (var reference in clothingReferences)
            {
                clothing[reference.Key] = ItemClothing.GetModel(reference.Value);
            }
            Items["clothing"] = clothing;

            //GameResources
            var itemResourceReferences = itemsData["resources"].ConvertToDictStringObject();
            var resources = new Dictionary<string, ItemBase>();
            foreach (var reference in itemResourceReferences)
            {
                resources[reference.Key] = ItemResource.GetModel(reference.Value);
            }
            Items["resources"] = resources;

            //Fluid cans
            var fluidCans = new Dictionary<string, ItemBase>();
            // Same pattern as above, with the conversion done inline in the foreach header.
            foreach (var reference in itemsData["fluid_cans"].ConvertToDictStringObject())
            {
                fluidCans[reference.Key] = ItemFluidCan.GetModel(reference.Value);
            }
            Items["fluid_cans"] = fluidCans;

            //Spare parts
            var spareParts = new Dictionary<string, ItemBase>();
            foreach (var reference in itemsData["spare_parts"].ConvertToDictStringObject())
            {
                spareParts[reference.Key] = ItemSparePart.GetModel(reference.Value);
            }
            Items["spare_parts"] = spareParts;

            //Seeds
            var seeds = new Dictionary<string, ItemBase>();
            foreach (var reference in itemsData["seeds"].ConvertToDictStringObject())
            {
                seeds[reference.Key] = ItemSeed.GetModel(reference.Value);
            }
            Items["seeds"] = seeds;

            //Farming
            var farming = new Dictionary<string, ItemBase>();
            foreach (var reference in itemsData["farming"].ConvertToDictStringObject())
            {
                farming[reference.Key] = ItemFarming.GetModel(reference.Value);
            }
            Items["farming"] = farming;
            
            //Food
            var foodReferences = itemsData["food"].ConvertToDictStringObject();
            var food = new Dictionary<string, ItemBase>();
            foreach (var reference in foodReferences)
            {
                food[reference.Key] = ItemFood.GetModel(reference.Value);
            }
            Items["food"] = food;
            
            //Construction
            var constructionReferences = itemsData["construction"].ConvertToDictStringObject();
            var constructions = new Dictionary<string, ItemBase>();
            foreach (var reference in constructionReferences)
            {
                constructions[reference.Key] = ItemConstruction.GetModel(reference.Value);
            }
            Items["construction"] = constructions;
            
            //Construction custom
            var constructionCustomReferences = itemsData["construction_custom"].ConvertToDictStringObject();
            var constructionCustom = new Dictionary<string, ItemBase>();
            foreach (var reference in constructionCustomReferences)
            {
                constructionCustom[reference.Key] = ItemConstructionCustom.GetModel(reference.Value);
            }
            Items["construction_custom"] = constructionCustom;
            
            //Convertors
            var convertorReferences = itemsData["convertors"].ConvertToDictStringObject();
            var convertors = new Dictionary<string, ItemBase>();
            foreach (var reference in convertorReferences)
            {
                convertors[reference.Key] = ItemConvertor.GetModel(reference.Value);
            }
            Items["convertors"] = convertors;
            
            //Medical
            var medicalReferences = itemsData["medical"].ConvertToDictStringObject();
            var medical = new Dictionary<string, ItemBase>();
            foreach (var reference in medicalReferences)
            {
                medical[reference.Key] = ItemMedical.GetModel(reference.Value);
            }
            Items["medical"] = medical;
            
            //Keycards
            var keycardReferences = itemsData["keycards"].ConvertToDictStringObject();
            var keycards = new Dictionary<string, ItemBase>();
            foreach (var reference in keycardReferences)
            {
                keycards[reference.Key] = ItemKeycard.GetModel(reference.Value);
            }
            Items["keycards"] = keycards;
            
            //Liquids
            var itemLiquidReferences = itemsData["liquids"].ConvertToDictStringObject();
            var liquids = new Dictionary<string, ItemBase>();
            foreach (var reference in itemLiquidReferences)
            {
                liquids[reference.Key] = ItemLiquid.GetModel(reference.Value);
            }
            Items["liquids"] = liquids;
            
            //Blueprints
            var itemBluePrintReferences = itemsData["blueprints"].ConvertToDictStringObject();
            var itemBluePrints = new Dictionary<string, ItemBase>();
            foreach (var reference in itemBluePrintReferences)
            {
                itemBluePrints[reference.Key] = ItemBlueprint.GetModel(reference.Value);
            }
            Items["blueprints"] = itemBluePrints;
            
            //Construction plans
            var itemConstructionPlanReferences = itemsData["construction_plans"].ConvertToDictStringObject();
            var itemConstructionPlans = new Dictionary<string, ItemBase>();
            foreach (var reference in itemConstructionPlanReferences)
            {
                itemConstructionPlans[reference.Key] = ItemConstructionPlan.GetModel(reference.Value);
            }
            Items["construction_plans"] = itemConstructionPlans;
            
            //Special items
            var itemSpecials = itemsData["special"].ConvertToDictStringObject();
            // Unlike the other categories, special items are read by four fixed keys, each with
            // its own model type; any other key under "special" is not loaded.
            var itemSpecial = new Dictionary<string, ItemBase>();
            itemSpecial["bow"] = Models.Items.SpecialItems.ItemBow.GetModel(itemSpecials["bow"]);
            itemSpecial["arrow"] = Models.Items.SpecialItems.ItemArrow.GetModel(itemSpecials["arrow"]);
            itemSpecial["fishing_rod"] = Models.Items.SpecialItems.ItemFishingRod.GetModel(itemSpecials["fishing_rod"]);
            itemSpecial["torch"] = Models.Items.SpecialItems.ItemTorch.GetModel(itemSpecials["torch"]);
            Items["special"] = itemSpecial;

            //Shop items
            var itemShopItemReferences = itemsData["shop_items"].ConvertToDictStringObject();
            // ShopItems is not cleared before this loop, so on a second run keys from the earlier
            // run that are no longer in the JSON remain.
            foreach (var reference in itemShopItemReferences)
            {
                ShopItems[reference.Key] = ItemShopPackageOfItems.GetModel(reference.Value);
            }

            //AllItems list
            foreach (var kind in Items.Values)
            {
                // Flattens every category into AllItems. Because assignment is by name, when two
                // items share a name the one enumerated last is kept, and names from earlier runs
                // stay because AllItems is not cleared here.
                foreach (var item in kind.Values)
                {
                    // Example: an item whose Names holds "axe" and "stone_axe" is stored under
                    // both keys, and both entries refer to the same instance.
                    foreach (var name in item.Names)
                    {
                        AllItems[name] = item;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one ProducerTemplate for each entry under "templates" and attaches its default
        /// prefab from the separate "default_prefabs" object, matched by the same key.
        /// </summary>
        public void InitProducerTemplates()
        {
            var producerTemplateData = new JSONObject(_gameManager.ReferencesManager.GetReference(GameReferences.ReferencesNames.ProducerTemplates));
            var producerTemplates = producerTemplateData["templates"].ConvertToDictStringObject();
            
            foreach (var producerTemplate in producerTemplates)
            {
                ProducerTemplates[producerTemplate.Key] = new Models.ProducerTemplate(producerTemplate.Value);
                // A template with no matching key in "default_prefabs" gets an empty string rather
                // than null; if only one of two templates is listed there, the other one's
                // DefaultPrefab is string.Empty.
                ProducerTemplates[producerTemplate.Key].DefaultPrefab =
                    producerTemplateData["default_prefabs"].HasField(producerTemplate.Key) ? producerTemplateData["default_prefabs"][producerTemplate.Key].str : string.Empty;
            }
        }

        public void InitPlantTemplates()
        {
            var plantTemplateData = new JSONObject(_gameManager.ReferencesManager.GetReference(GameReferences.ReferencesNames.PlantsData));
            // The whole plants JSON is the map of templates, with no wrapping field, unlike the
            // producer data.
            var plantTemplates = plantTemplateData.ConvertToDictStringObject();
            foreach (var plantTemplate in plantTemplates)
            {
                // The key is passed to the model as well, unlike producers and animals, whose
                // constructors receive only the JSON value.
                PlantTemplates[plantTemplate.Key] = new Controllers.World.Farming.PlantModel(plantTemplate.Value, plantTemplate.Key);
            }
        }

        public void InitBaseBuildingModels()
        {
            var baseBuildingModelData = new JSONObject(_gameManager.ReferencesManager.GetReference(GameReferences.ReferencesNames.BaseBuildings));
            var baseBuildingModels = baseBuildingModelData.ConvertToDictStringObject();
            foreach (var baseBuildingModel in baseBuildingModels)
            {
                // Same layout as the plant data: the top-level keys are model keys, and each model
                // receives its own key.
                BaseBuildingModels[baseBuildingModel.Key] = new Models.BaseBuildingModels.BaseBuildingModel(baseBuildingModel.Value, baseBuildingModel.Key);
            }
        }

        public void InitAnimalTemplates()
        {
            var animalTemplateData = new JSONObject(_gameManager.ReferencesManager.GetReference(GameReferences.ReferencesNames.Animals));
            var animalTemplates = animalTemplateData.ConvertToDictStringObject();
            foreach (var animalTemplate in animalTemplates)
            {
                AnimalTemplates[animalTemplate.Key] = new Models.AnimalTemplate(animalTemplate.Value);
            }
        }

        public void InitGameSettingsPresets()
        {
            var gameSettings = new JSONObject(_gameManager.ReferencesManager.GetReference(GameReferences.ReferencesNames.GameSettingsPresets));
            var gameSettingsPresets = gameSettings.ConvertToDictStringObject();
            foreach (var gameSettingsPreset in gameSettingsPresets)
            {
                GameSettingsPresets[gameSettingsPreset.Key] = new GameSettingsPreset(gameSettingsPreset.Value, string.Empty);
            }
        }
        
        /// <summary>
        /// Private, so it runs only through Initialize, and it replaces GameWorldData with a new
        /// object on each call.
        /// </summary>
        private void InitGameWorldData()
        {
            var worldData =
                new JSONObject(_gameManager.ReferencesManager.GetReference(GameReferences.ReferencesNames
                    .GameWorldTimeData));
            GameWorldData = new GameWorldTimeData(worldData);
        }
    }
}
