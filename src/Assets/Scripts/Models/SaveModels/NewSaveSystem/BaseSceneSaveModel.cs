/*
 * Contract for scene save models: a fixed type tag, plus JSON serialize and deserialize methods.
 */
namespace Assets.Scripts.Models.SaveModels.NewSaveSystem
{
    public abstract class BaseSceneSaveModel
    {
        public abstract SaveModelType Type { get; protected set; }

        public abstract JSONObject SerializeToJson();

        public abstract void Deserialize(JSONObject json);
    }
}
