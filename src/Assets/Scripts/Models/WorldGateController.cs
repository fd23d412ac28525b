/*
 * Keeps a pair of doors in step with the in-game clock. Init takes the time controller from the
 * game manager's world controller, and Update then runs Refresh every frame. Until Init has run,
 * Refresh does nothing.
 */
namespace Assets.Scripts.Models
{
    using Assets.Scripts.Controllers;
    using Assets.Scripts.Controllers.World;
    using Assets.Scripts.Models.MovementObjects.Door;
    using UnityEngine;

    public class WorldGateController : MonoBehaviour
    {
        public Door DoorObject;

        public Door DoorLowPolyObject;

        private GameTimeController _gameTime;

        public void Init(GameManager gameManager)
        {
            _gameTime = gameManager.LevelManager.WorldController.GameTimeController;
        }

        private void Update()
        {
            Refresh();
        }

        public void Refresh()
        {
            if (_gameTime != null)
            {
                // From hour 8 through 19 DoorObject is expected to be not activated, and from hour
                // 20 through 7 it is expected to be activated. Activate is called on both doors
                // only when DoorObject's state does not match; the low-poly door's own state is
                // never checked.
                if (DoorObject.ActivatedState && _gameTime.Hours >= 8 && _gameTime.Hours < 20)
                {
                    DoorObject.Activate();
                    DoorLowPolyObject.Activate();
                }
                else if (!DoorObject.ActivatedState && (_gameTime.Hours >= 20 || _gameTime.Hours < 8))
                {
                    DoorObject.Activate();
                    DoorLowPolyObject.Activate();
                }
            }
        }
    }
}
