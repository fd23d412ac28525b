/*
 * Runs a floating on-screen joystick. It listens to the input controller's joystick event and
 * appears where a touch starts. Its thumb follows the finger up to 100 units from the base. It
 * hides when the touch ends or player movement is locked. Init must run before any event, since it
 * caches the transform, the movement controller and the UI root's pixel size adjustment.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiJoystickController : MonoBehaviour
    {
        public Transform ThumbSpriteTransform;

        private Transform _cachedTransform;
        private GameObject _cachedGameObject;
        private Assets.Scripts.Controllers.Characters.PlayerControllers.PlayerMovementController _playerMovementController;
        private float _pixelSizeAdj;
        private float _maxThumbDelta;
        private float _maxThumbDeltaSqr;

        public void Init(GameManager gameManager)
        {
            _cachedTransform = transform;
            _cachedGameObject = gameObject;
            _playerMovementController = gameManager.LevelManager.Player.PlayerMovementController;
            gameManager.LevelManager.Player.InputController.OnJoystickPositionChangedEvent += OnJoystickMove;
            _pixelSizeAdj = gameManager.DisplayManager.UIRoot.pixelSizeAdjustment;
            _maxThumbDelta = 100f;
            _maxThumbDeltaSqr = _maxThumbDelta * _maxThumbDelta;
        }

        private void OnJoystickMove(Vector2? touchPosition)
        {
            if (touchPosition.HasValue && !_playerMovementController.Locked)
            {
                var touchPos = touchPosition.Value;
                // Touch pixels are shifted so the screen centre is the origin, then scaled into UI
                // units. E.g. on a 1920x1080 screen with adjustment 1, a touch at (1160, 540)
                // becomes (200, 0).
                touchPos.x = (touchPos.x - Screen.width / 2f) * _pixelSizeAdj;
                touchPos.y = (touchPos.y - Screen.height / 2f) * _pixelSizeAdj;

                // The first event while hidden only places the base under the finger and centres
                // the thumb; the thumb starts moving on the next event.
                if (!_cachedGameObject.activeSelf)
                {
                    _cachedTransform.localPosition = new Vector3(touchPos.x, touchPos.y, 0);
                    ThumbSpriteTransform.localPosition = Vector3.zero;
                    _cachedGameObject.SetActive(true);
                    return;
                }

                Vector3 thumbDelta = ThumbSpriteTransform.localPosition;
                thumbDelta.x = touchPos.x - _cachedTransform.localPosition.x;
                thumbDelta.y = touchPos.y - _cachedTransform.localPosition.y;

                // Comparing squared lengths avoids a square root. Past the limit the thumb keeps
                // its direction but is cut to 100 units, e.g. an offset of (200, 0) becomes (100,
                // 0).
                if (thumbDelta.sqrMagnitude > _maxThumbDeltaSqr)
                {
                    thumbDelta = thumbDelta.normalized*_maxThumbDelta;
                }

                ThumbSpriteTransform.localPosition = thumbDelta;
            }
            else
            {
                // A null position or a locked movement controller hides the joystick.
                _cachedGameObject.SetActive(false);
            }
        }
    }
}
