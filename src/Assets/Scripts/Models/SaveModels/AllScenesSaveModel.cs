/*
 * Converts the scene map to and from a JSON object whose keys are the scene names. Each
 * SceneSaveModel handles its own JSON value in both directions.
 */
namespace Assets.Scripts.Models.SaveModels
{
    using System.Collections.Generic;
    using Assets.Scripts.Tools.WorkWithFiles;

    // The saved scenes by name: {"<scene name>": {scene save model}, ...}.
    public class AllScenesSaveModel
    {
        public Dictionary<string, SceneSaveModel> ScenesData = new Dictionary<string, SceneSaveModel>();

        public AllScenesSaveModel()
        {
        }

        public AllScenesSaveModel(JSONObject jsonObj)
        {
            // Each SceneSaveModel is built from its JSON value together with its scene name as the
            // second argument.
            foreach (var scene in jsonObj.ConvertToDictStringObject())
            {
                ScenesData[scene.Key] = new SceneSaveModel(scene.Value, scene.Key);
            }
        }

        public JSONObject GetSerializedJson()
        {
            var returnObjJson = new JSONObject();
            // Each scene becomes one field named by its key, mirroring the reading constructor.
            foreach (var scene in ScenesData)
            {
                returnObjJson.AddField(scene.Key, scene.Value.GetSerializedJson());
            }

            return returnObjJson;
        }
    }
}
