/*
 * Runs the fishing HUD indicator. SetSpritePos moves a marker along a horizontal bar and tints it.
 * The widget hides itself whenever the player is under water.
 */
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiFishingWidget : UiBaseWidget
    {
        public UILabel DescrLabel;
        public UISprite PosSprite;
        public Color AcceptColor;
        public Color WrongColor;

        private Transform _spriteTransform;
        private PlayerViewController _playerViewController;
        private bool _isInitialized;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            _playerViewController = GameManager.LevelManager.Player;
            Disable();
            _spriteTransform = PosSprite.gameObject.transform;
            _isInitialized = true;
        }

        public void SetSpritePos(float pos)
        {
            // The position is clamped to [-1, 1] and scaled to ±140 units. The colour goes from
            // AcceptColor at 0 to WrongColor at either end. E.g. 0.5 puts the marker at x 70,
            // halfway between the two colours.
            if (pos < -1f)
            {
                pos = -1;
            }
            if (pos > 1f)
            {
                pos = 1;
            }
            _spriteTransform.localPosition = new Vector3(pos*140, 0f, 0f);
            PosSprite.color = Color.Lerp(AcceptColor, WrongColor, Mathf.Abs(pos));
        }

        private void Update()
        {
            // _isInitialized keeps Update from reading the player before OnInitialize has set it.
            if (_isInitialized && _playerViewController.PlayerStatsController.IsUnderWater && Root.activeSelf)
            {
                Disable();
            }
        }
    }
}
