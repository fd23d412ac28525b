/*
 * Acts as the interactive hood of a car: using it opens the car condition dialog and fills it with
 * the car set through SetCar.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive.Interfaces;
using Assets.Scripts.UI.GameUi.InteractiveItemDialogs;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Technics
{
    public class CarHoodController : MonoBehaviour, IBaseInteractive
    {
        private GameManager _gameManager;
        private OihCarController _carController;
        private CarConditionDialogView _carConditionDialogView;

        private float _updateTimer;

        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            // MainGameObject points at this component's own object.
            MainGameObject = gameObject;

        }


        /// <summary>
        /// Use passes along the car stored here, which stays null until this has been called.
        /// </summary>
        public void SetCar(OihCarController carController)
        {
            _carController = carController;
        }

        public bool Use(PlayerViewController pvc = null)
        {
            // The dialog is looked up by its type name and cast with as, so the result is null if
            // the shown view is of another type.
            var condDialogView = _gameManager.DisplayManager.ShowDialogView(nameof(CarConditionDialogView)) as CarConditionDialogView;
            condDialogView.Refresh(_carController);
            // Always reports success, and IsUsing always returns false, so the hood never stays in
            // a using state.
            return true;
        }

        public bool IsUsing()
        {
            return false;
        }
    }
}
