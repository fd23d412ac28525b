/*
 * Owns the player's camera effects. The constructor finds the camera and its shaking component
 * under the player, and records the camera's local pose and the scene fog as the normal values.
 * SetCamerasMode switches the render fog between fixed underwater values and the stored ones.
 * SetFogColor stores a new normal colour and applies it only in normal mode. The death and respawn
 * views blend the camera's local pose over one second in a coroutine run on the player; each new
 * blend stops the previous one, and the respawn ends by unlocking movement.
 */
using System.Collections;
using Assets.Scripts.Controllers.Effects;
using UnityEngine;

namespace Assets.Scripts.Controllers.Characters.PlayerControllers
{
    /// <summary> The player's camera and its effects: shaking, screen effects, fog, death and respawn views. </summary>
    public class PlayerCameraFxController
    {
        private const float CameraAnimationTime = 1f;
        private const float UnderwaterFogDensity = 0.1f;
        private static readonly Color UnderwaterFogColor = new Color(0.1f, 0.3f, 0.35f, 1f);

        public Camera PlayerCamera { get; private set; }
        public CameraShaking CameraShaking { get; private set; }

        private readonly GameManager _gameManager;
        private readonly PlayerViewController _player;
        /// <summary>
        /// The local pose at construction is the upright view: the respawn returns to it, and the
        /// death view is offset from it.
        /// </summary>
        private readonly Vector3 _aliveCameraPosition;
        private readonly Quaternion _aliveCameraRotation;
        /// <summary>
        /// Captured once, so leaving underwater mode always restores this recorded density,
        /// whatever was set in between.
        /// </summary>
        private readonly float _fogDensity;
        private Color _fogColor;
        private PlayerCameraMode _cameraMode;
        private Coroutine _cameraCoroutine;

        public PlayerCameraFxController(GameManager gameManager)
        {
            _gameManager = gameManager;
            _player = gameManager.LevelManager.Player;
            PlayerCamera = _player.GetComponentInChildren<Camera>();
            CameraShaking = _player.GetComponentInChildren<CameraShaking>();
            _aliveCameraPosition = PlayerCamera.transform.localPosition;
            _aliveCameraRotation = PlayerCamera.transform.localRotation;
            _fogColor = RenderSettings.fogColor;
            _fogDensity = RenderSettings.fogDensity;
            _cameraMode = PlayerCameraMode.Normal;
        }

        public void InitializeScreenEffectsController()
        {
            var screenEffectsController = _player.GetComponentInChildren<ScreenEffectsController>();
            if (screenEffectsController != null)
            {
                screenEffectsController.Initialize(_gameManager);
            }
        }

        public void SetFogColor(Color fogColor)
        {
            _fogColor = fogColor;
            // In underwater mode the colour is only stored, and SetCamerasMode applies it when
            // returning to normal.
            if (_cameraMode == PlayerCameraMode.Normal)
            {
                RenderSettings.fogColor = fogColor;
            }
        }

        public void SetCamerasMode(PlayerCameraMode cameraMode)
        {
            _cameraMode = cameraMode;
            var underwater = cameraMode == PlayerCameraMode.Underwater;
            RenderSettings.fogColor = underwater ? UnderwaterFogColor : _fogColor;
            RenderSettings.fogDensity = underwater ? UnderwaterFogDensity : _fogDensity;
        }

        /// <summary> The view falls to the ground. </summary>
        public void ShowDeathAnimation()
        {
            // The camera drops 1.3 units and rolls 80 degrees about its forward axis. Movement is
            // not unlocked.
            AnimateCamera(_aliveCameraPosition + Vector3.down * 1.3f, Quaternion.Euler(0f, 0f, 80f), false);
        }

        /// <summary> The view gets up again, then the player may move. </summary>
        public void ShowRespawnAnimation()
        {
            AnimateCamera(_aliveCameraPosition, _aliveCameraRotation, true);
        }

        private void AnimateCamera(Vector3 localPosition, Quaternion localRotation, bool unlockMovement)
        {
            // Stopping the running blend keeps two coroutines from writing the camera at once. The
            // new blend starts from wherever the camera is now.
            if (_cameraCoroutine != null)
            {
                _player.StopCoroutine(_cameraCoroutine);
            }
            _cameraCoroutine = _player.StartCoroutine(AnimateCameraCoroutine(localPosition, localRotation, unlockMovement));
        }

        private IEnumerator AnimateCameraCoroutine(Vector3 localPosition, Quaternion localRotation, bool unlockMovement)
        {
            var cameraTransform = PlayerCamera.transform;
            var startPosition = cameraTransform.localPosition;
            var startRotation = cameraTransform.localRotation;
            // The loop runs while time is under one second, so the last fraction is below 1. The
            // assignments after the loop snap to the exact target.
            for (var time = 0f; time < CameraAnimationTime; time += Time.deltaTime)
            {
                cameraTransform.localPosition = Vector3.Lerp(startPosition, localPosition, time / CameraAnimationTime);
                cameraTransform.localRotation = Quaternion.Slerp(startRotation, localRotation, time / CameraAnimationTime);
                yield return null;
            }
            cameraTransform.localPosition = localPosition;
            cameraTransform.localRotation = localRotation;
            // The handle is cleared so a later AnimateCamera does not try to stop a coroutine that
            // has already finished.
            _cameraCoroutine = null;
            if (unlockMovement)
            {
                // Only a respawn that runs to the end unlocks movement. A death blend that
                // interrupts it leaves movement as it was.
                _player.PlayerMovementController.Locked = false;
            }
        }
    }
}
