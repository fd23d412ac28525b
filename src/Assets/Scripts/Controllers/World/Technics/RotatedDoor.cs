/*
 * Opens and closes a door by playing one of two Animation clips. The door remembers its state in a
 * private flag and alternates the clip on each Use call. The Animation component is fetched on
 * first use. Awake marks the object as one-time-use, and IsUsing always reports false.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics
{
    public class RotatedDoor : MonoBehaviour, IBaseInteractive
    {
        #region Private fields

        private Animation _animation;
        private bool _isOpened;

        #endregion

        #region Public properties

        public GameObject MainGameObject { get; set; }

        public int GlobalId { get; set; }

        public bool OneTimeUse { get; set; }

        #endregion

        #region Unity

        private void Awake()
        {
            MainGameObject = gameObject;
            OneTimeUse = true;
        }

        #endregion

        #region Public methods

        public bool Use(PlayerViewController pvc = null)
        {
            // Looked up lazily and cached, so the door stays valid even if it is used before any
            // other setup.
            if (_animation == null)
            {
                _animation = GetComponent<Animation>();
            }

            // The flag flips together with each clip, so successive calls alternate between open
            // and close.
            if (!_isOpened)
            {
                _animation.Play("Door_Open");
                _isOpened = true;
            }
            else
            {
                _animation.Play("Door_Close");
                _isOpened = false;
            }

            return true;
        }

        public bool IsUsing()
        {
            return false;
        }

        #endregion
    }
}
