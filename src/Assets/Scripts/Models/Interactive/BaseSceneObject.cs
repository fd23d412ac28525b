/*
 * Scene objects that can hand out their state as a save model and take it back.
 */
using Assets.Scripts.Models.SaveModels.NewSaveSystem;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public abstract class BaseSceneObject : MonoBehaviour
    {
        public abstract BaseSceneSaveModel GetModel();

        public abstract void SetModel(BaseSceneSaveModel saveModel);
    }
}
