using UnityEngine;

namespace Assets.Scripts.Controllers.World.CollisionControllers
{
    /// <summary> Sits on a collider of an object whose IHitable lives on another object. </summary>
    public class HitableReference : MonoBehaviour
    {
        public GameObject HitableObject;
    }
}
