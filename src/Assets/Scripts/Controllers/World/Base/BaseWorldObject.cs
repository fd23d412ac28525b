/*
 * Base component that stores the GameManager given to Init for subclasses; overrides must set it
 * or call base.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Base
{
    public class BaseWorldObject : MonoBehaviour, IInitializable
    {
        protected GameManager GameManager;

        public virtual void Init(GameManager gameManager)
        {
            GameManager = gameManager;
        }
    }
}
