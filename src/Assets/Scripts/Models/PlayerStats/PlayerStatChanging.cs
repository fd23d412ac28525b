/*
 * Tracks one player stat loaded from JSON, which drifts over time by a fixed speed and can be
 * changed directly, and classifies it as Zero, Low or Normal, raising OnStateChange only when that
 * class changes. The sign of the change speed decides which end of the range counts as bad.
 */
namespace Assets.Scripts.Models.PlayerStats
{
    using System;

    public class PlayerStatChanging
    {
        public string StatName;
        public string StatNameLocalized;
        public string StatIcon;
        public float MinValue;
        public float LowValue;
        public float MaxValue;
        public float CurrentValue;
        public float DefaultValue;
        public float BaseChangeSpeed;

        /// <summary>
        /// OnStateChange fires only on a transition, never on repeated checks in the same state.
        /// </summary>
        public PlayerStatState CurrentState;
        public Action<PlayerStatState> OnStateChange;

        /// <summary>
        /// Every field is read from a fixed key, and the stat starts at its default value.
        /// </summary>
        public void Initialize(JSONObject statJson)
        {
            this.StatName = statJson["name"].str;
            this.StatNameLocalized = statJson["localized_name"].str;
            this.StatIcon = statJson["icon"].str;
            this.MinValue = statJson["min_value"].n;
            this.MaxValue = statJson["max_value"].n;
            this.LowValue = statJson["low_value"].n;
            this.DefaultValue = statJson["default_value"].n;
            this.BaseChangeSpeed = statJson["change_speed"].n;
            this.CurrentValue = this.DefaultValue;
        }

        public void UpdateStat(float changeAmount)
        {
            this.CurrentValue += changeAmount;
            this.CheckValue();
        }

        /// <summary>
        /// A positive speed lowers the value over time and a negative one raises it. Example: speed
        /// 2 over 0.5 seconds subtracts 1.
        /// </summary>
        public void UpdateOnTime(float deltaTime)
        {
            this.CurrentValue -= deltaTime * this.BaseChangeSpeed;
            this.CheckValue();
        }

        /// <summary>
        /// With a non-negative speed the stat is Zero at or below MinValue, Low up to LowValue and
        /// Normal above it, clamped to [MinValue, MaxValue]. With a negative speed the scale is
        /// mirrored: Zero above MaxValue, Low from LowValue to below MaxValue, Normal below
        /// LowValue. Example, speed 1, min 0, low 20, max 100: 21 dropping to 19 becomes Low and
        /// fires once.
        /// </summary>
        private void CheckValue()
        {
            if (this.BaseChangeSpeed >= 0)
            {
                if (this.CurrentValue <= this.MinValue)
                {
                    this.CurrentValue = this.MinValue;
                    if (this.CurrentState != PlayerStatState.Zero)
                    {
                        this.CurrentState = PlayerStatState.Zero;
                        this.SendStateUpdate();
                    }
                }
                else if (this.CurrentValue > this.MinValue && this.CurrentValue <= this.LowValue)
                {
                    if (this.CurrentState != PlayerStatState.Low)
                    {
                        this.CurrentState = PlayerStatState.Low;
                        this.SendStateUpdate();
                    }
                }
                else if (this.CurrentValue > this.LowValue)
                {
                    if (this.CurrentValue > this.MaxValue)
                    {
                        this.CurrentValue = this.MaxValue;
                    }
                    if (this.CurrentState != PlayerStatState.Normal)
                    {
                        this.CurrentState = PlayerStatState.Normal;
                        this.SendStateUpdate();
                    }
                }
            }
            else
            {
                // In this mirrored branch a value exactly equal to MaxValue matches none of the
                // checks, so it is neither clamped nor reclassified.
                if (this.CurrentValue > this.MaxValue)
                {
                    this.CurrentValue = this.MaxValue;
                    if (this.CurrentState != PlayerStatState.Zero)
                    {
                        this.CurrentState = PlayerStatState.Zero;
                        this.SendStateUpdate();
                    }
                }
                else if (this.CurrentValue < this.MaxValue && this.CurrentValue >= this.LowValue)
                {
                    if (this.CurrentState != PlayerStatState.Low)
                    {
                        this.CurrentState = PlayerStatState.Low;
                        this.SendStateUpdate();
                    }
                }
                else if (this.CurrentValue < this.LowValue)
                {
                    if (this.CurrentValue < this.MinValue)
                    {
                        this.CurrentValue = this.MinValue;
                    }
                    if (this.CurrentState != PlayerStatState.Normal)
                    {
                        this.CurrentState = PlayerStatState.Normal;
                        this.SendStateUpdate();
                    }
                }
            }
        }

        private void SendStateUpdate()
        {
            if (this.OnStateChange != null)
            {
                this.OnStateChange(this.CurrentState);
            }
        }
    }
}
