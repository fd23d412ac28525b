using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    // Put on a collider of an interactive object's part: the use goes to the interactive object it points to.
    public class BaseInteractiveReference : MonoBehaviour
    {
        public GameObject InteractiveObject;

        public IBaseInteractive GetInteractive()
        {
            return InteractiveObject != null ? InteractiveObject.GetComponent<IBaseInteractive>() : null;
        }
    }
}
