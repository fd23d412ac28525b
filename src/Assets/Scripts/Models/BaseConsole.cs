/*
 * Interactive console that opens the console dialog when used and lets that dialog toggle the
 * linked activated objects by index.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class BaseConsole : MonoBehaviour, IInitializable, IBaseInteractive
    {
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }
        public bool OneTimeUse { get; set; }

        public BaseActivatedObject[] LinkedObjects;

        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }
        
        public bool Use(PlayerViewController pvc = null)
        {
            // The as cast yields null if the dialog is not a ConsolePlayScreenView, and Refresh
            // then throws NullReferenceException; pvc is ignored and the result is always true.
            var newView = _gameManager.DisplayManager.ShowDialogView("ConsoleDialog") as ConsolePlayScreenView;
            newView.Refresh(this);
            return true;
        }

        public bool IsUsing()
        {
            return false;
        }

        public void SwitchActivatedObjectState(int index)
        {
            // Indexes at or beyond Length are ignored, but a negative index passes this check and
            // the array access throws.
            if (LinkedObjects.Length > index)
            {
                LinkedObjects[index].Activate();
            }
        }
    }
}
