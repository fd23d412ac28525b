/*
 * Describes one buildable structure read from JSON: its name comes from the caller, while the
 * localized name, icon, prefab and a recipe mapping resource names to amounts come from the
 * object.
 */
using Assets.Scripts.Tools.WorkWithFiles;
using System.Collections.Generic;

namespace Assets.Scripts.Models.BaseBuildingModels
{
    public class BaseBuildingModel
    {
        public string BuildingName;
        public string Icon;
        public string LocalizedName;
        public string BuildingPrefab;
        public Dictionary<string, int> ResourcesToBuild;

        public BaseBuildingModel(JSONObject json, string buildingName)
        {
            BuildingName = buildingName;
            LocalizedName = json.GetField("localized_name").str;
            Icon = json.GetField("icon").str;
            BuildingPrefab = json.GetField("prefab").str;
            ResourcesToBuild = MyJsonHelper.ConvertToDictStringInt(json["recipe"]);
        }
    }
}
