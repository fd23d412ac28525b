/*
 * Places its UILabel over a target object each frame. It projects the target's world position
 * through the player's camera to screen pixels and hides the label when that point is off screen
 * or behind the camera. Otherwise it maps the point into the UI root's virtual coordinates, 100
 * units above the target. Start must run before Update, so the label and the screen size it caches
 * are set.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameWidgets
{
    public class AnimalTestText : MonoBehaviour
    {
        public GameManager GameManager;
        public GameObject TargetGo;

        private GameManager _gameManager;
        private UILabel Label;
        private float height;

        private float width;

        // Use this for initialization
        private void Start()
        {
            _gameManager = GameManager.GetComponent<GameManager>();
            Label = GetComponent<UILabel>();


            width = Screen.width;
            height = Screen.height;
        }

        // Update is called once per frame
        private void Update()
        {
            if (TargetGo == null || GameManager == null || Label == null)
            {
                return;
            }


            var ratio = width/height;
            Vector3 viewPos = _gameManager.LevelManager.Player.PlayerCameraFxController.PlayerCamera.WorldToScreenPoint(TargetGo.transform.position);

            // A negative z means the target is behind the camera, where its x and y would still
            // fall inside the screen bounds.
            if (viewPos.x < 0f || viewPos.y < 0f || viewPos.x > width || viewPos.y > height || viewPos.z < 0f)
            {
                Label.enabled = false;
                return;
            }
            Label.enabled = true;

            



            float normalX = viewPos.x / width;
            float normalY = viewPos.y / height;


            // The half height comes from the UI root, and the half width follows from the cached
            // screen aspect. Example: on a 1920x1080 screen with activeHeight 720, halfH is 360
            // and halfW is 640. A target at pixel (960, 540) normalises to (0.5, 0.5), lerps to
            // (0, 0) and ends at (0, 100).
            float halfH = UIRoot.list[0].activeHeight / 2f;
            float halfW = halfH * ratio;



            Vector2 result = new Vector2(Mathf.Lerp(-halfW, halfW, normalX), Mathf.Lerp(-halfH, halfH, normalY));
            result = result + new Vector2(0, 100);
            Label.gameObject.transform.localPosition = result;
        }
    }
}
