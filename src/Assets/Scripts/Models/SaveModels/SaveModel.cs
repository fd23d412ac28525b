/*
 * Root of a save file: the constructor parses the whole JSON text and passes its PlayerSaveModel
 * and AllScenesSaveModel sub-objects to those models, and GetSerializedJson rebuilds the same
 * two-key object.
 */
namespace Assets.Scripts.Models.SaveModels
{
    using UnityEngine;

    public class SaveModel
    {
        public PlayerSaveModel PlayerSaveModel;

        public AllScenesSaveModel AllScenesSaveModel;

        public SaveModel(string savefileJson)
        {
            // Null or empty text leaves both parts null, so they must be assigned before
            // GetSerializedJson is called.
            if (!string.IsNullOrEmpty(savefileJson))
            {
                var jsonSaveObj = new JSONObject(savefileJson);
                PlayerSaveModel = new PlayerSaveModel(jsonSaveObj["PlayerSaveModel"]);
                AllScenesSaveModel = new AllScenesSaveModel(jsonSaveObj["AllScenesSaveModel"]);
            }
            else
            {
                Debug.Log("Creating empty save");
            }
        }

        public SaveModel()
        {
        }

        public JSONObject GetSerializedJson()
        {
            var saveObjJson = new JSONObject();
            saveObjJson.AddField("PlayerSaveModel", PlayerSaveModel.GetSerializedJson());
            saveObjJson.AddField("AllScenesSaveModel", AllScenesSaveModel.GetSerializedJson());
            return saveObjJson;
        }
    }
}
