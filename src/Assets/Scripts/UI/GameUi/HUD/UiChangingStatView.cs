/*
 * Shows a changing player stat as its rounded value next to an icon. Init subscribes to the stat's
 * state event and sets the low colour and punch size. Low and Zero states tint the icon and label
 * red and loop a scale punch on the icon. Other states restore white and stop the punch. Update
 * redraws the value every frame once Init has run.
 */
using Assets.Scripts.Models.PlayerStats;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.HUD
{
    public class UiChangingStatView : MonoBehaviour
    {
        public UISprite Icon;
        public UILabel CurrentLevelLabel;
        public Color LowColor;
        public Vector3 PunchVector;

        private PlayerStatChanging _stat;
        private bool _initialized;

        public void Init(PlayerStatChanging changingStat)
        {
            _stat = changingStat;
            _stat.OnStateChange += OnStatStateChanged;
            _initialized = true;

            // These values overwrite any colour and punch set in the inspector.
            LowColor = new Color32(226, 50, 33, 255);
            PunchVector = new Vector3(1.1f, 1.2f);
        }


        private void OnStatStateChanged(PlayerStatState playerStatState)
        {
            if (playerStatState == PlayerStatState.Low || playerStatState == PlayerStatState.Zero)
            {
                SetLowStyle();
            }
            else
            {
                SetNormalStyle();
            }
        }


        private void Update()
        {
            if (_initialized)
            {
                CurrentLevelLabel.text = _stat.CurrentValue.ToString("0");
            }
        }


        private void SetNormalStyle()
        {
            Icon.color = Color.white;
            CurrentLevelLabel.color = Color.white;
            // DOKill stops the looping punch, and the scale is reset so an interrupted punch does
            // not leave the icon mid-scale.
            Icon.transform.DOKill();
            Icon.transform.localScale = Vector3.one;
        }

        private void SetLowStyle()
        {
            Icon.color = LowColor;
            CurrentLevelLabel.color = LowColor;
            Icon.transform.DOKill();
            Icon.transform.localScale = Vector3.one;
            // The punch has 7 vibrations over one second with zero elasticity. SetLoops(-1)
            // repeats it until the next DOKill.
            Icon.transform.DOPunchScale(PunchVector, 1f, 7, 0f).SetLoops(-1);
        }

        /// <summary>
        /// Redraws the value on demand, for callers that need it before the next Update.
        /// </summary>
        public void FullUpdate()
        {
            CurrentLevelLabel.text = _stat.CurrentValue.ToString("0");
        }
    }
}
