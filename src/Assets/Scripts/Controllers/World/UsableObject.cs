/*
 * Makes a scene object interactive through IBaseInteractive. Use succeeds unless the public Locked
 * flag is set, and IsUsing always reports true. Awake fills MainGameObject with the object's own
 * GameObject.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class UsableObject : MonoBehaviour, IBaseInteractive
    {
        #region Public fields

        public bool Locked;

        #endregion

        #region Public properties

        public bool OneTimeUse { get; set; }

        public GameObject MainGameObject { get; set; }

        public int GlobalId { get; set; }

        #endregion

        #region Unity

        private void Awake()
        {
            MainGameObject = gameObject;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns false only when Locked is set; otherwise it runs StartAction and reports
        /// success.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            if (!Locked)
            {
                StartAction();
                return true;
            }

            return false;
        }

        public bool IsUsing()
        {
            return true;
        }

        #endregion

        #region Private methods

        private void StartAction()
        {
        }

        #endregion
    }
}
