/*
 * Base for objects with an on/off state that flips on each Activate call; listeners on
 * OnStateChanged receive the new state before the subclass's OnActivate runs.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public abstract class BaseActivatedObject : MonoBehaviour, IInitializable
    {
        public delegate void OnActivatedObjectStateChanged(bool state);

        public event OnActivatedObjectStateChanged OnStateChanged;

        protected Transform _cachedTransform;
        protected GameManager _gameManager;

        public bool ActivatedState { get; protected set; }

        public void Init(GameManager gameManager)
        {
            // Init resets the state to off without raising OnStateChanged, so listeners that read
            // the state earlier are not told.
            ActivatedState = false;

            _cachedTransform = transform;
            _gameManager = gameManager;

            OnInit();
        }

        public void Activate()
        {
            ActivatedState = !ActivatedState;
            if (OnStateChanged != null)
            {
                OnStateChanged(ActivatedState);
            }
            OnActivate();
        }

        protected virtual void OnInit()
        {
        }

        protected abstract void OnActivate();
    }
}
