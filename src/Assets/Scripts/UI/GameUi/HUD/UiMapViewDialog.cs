/*
 * Draws a player marker over the map texture. On initialize it derives the map's half size from
 * the UI root height. Each frame after initialization it scales the player's world x/z into that
 * size and rotates the marker against the player's heading.
 */
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiMapViewDialog : UiBaseDialogView
    {
        public UITexture MapTexture;
        public GameObject PlayersPoint;
        public GameObject CloseButton;

        private Vector3 _playerWorldPoint;
        private Vector2 _playerOnMapPoint;
        private int _textureSizeXhalf;
        private int _textureSizeYhalf;


        protected override void OnInitialize()
        {
            UIEventListener.Get(CloseButton.gameObject).onPress += CloseButtonPressed;
            // The half size is 76% of (half the manual height minus 100). E.g. manualHeight 720
            // gives height 360 by integer division, h 260 and a half size of 198.
            var height = UIRoot.list[0].manualHeight/2 ;

      
            var h = height - 100;
            _textureSizeXhalf = Mathf.RoundToInt(h*0.76f);
            _textureSizeYhalf = Mathf.RoundToInt(h*0.76f);
          

            _playerWorldPoint = GameManager.LevelManager.Player.CachedTransform.position;
            // Yaw is negated so the marker turns on screen the same way the player turns in the
            // world seen from above.
            PlayersPoint.transform.localEulerAngles = new Vector3(0, 0, -GameManager.LevelManager.Player.CachedTransform.rotation.eulerAngles.y);
        }

        /// <summary>
        /// onPress fires on both press and release, and the state is ignored, so either one closes
        /// the dialog.
        /// </summary>
        private void CloseButtonPressed(GameObject go, bool state)
        {
            Close();
        }

        private void Update()
        {
            if (!Initialized)
            {
                return;
            }

            PlayersPoint.transform.localEulerAngles = new Vector3(0, 0, -GameManager.LevelManager.Player.CachedTransform.rotation.eulerAngles.y);
            // World x and z are divided by 3826 and multiplied by the half size. E.g. with a half
            // size of 198, a player at x 3826 sits 198 units right of the map centre.
            _playerOnMapPoint = new Vector2(GameManager.LevelManager.Player.CachedTransform.position.x / 3826 * _textureSizeXhalf, GameManager.LevelManager.Player.CachedTransform.position.z / 3826 * _textureSizeYhalf);
            PlayersPoint.transform.localPosition = _playerOnMapPoint;
        }
    }
}
