/*
 * Loads a levelled player stat from JSON, where each listed number is the upper bound of one
 * level, and raises NewLevelWasReached when added points move the value into another level.
 * StatLevel holds one level's bounds, and the stat reports progress within the current level or
 * across the whole range.
 */
using System.Collections.Generic;
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.PlayerStats
{
    using System;

    /// <summary>
    /// Level bounds are exclusive below and inclusive above, so a value exactly at a level's
    /// minimum belongs to the level before it.
    /// </summary>
    public class StatLevel
    {
        public int LevelId;
        public float MinPointsValue;
        public float MaxPointsValue;
        public float PointsCount;

        public bool IsValueInLevel(float pointsValue)
        {
            if (pointsValue > this.MinPointsValue && pointsValue <= this.MaxPointsValue)
            {
                return true;
            }
            return false;
        }
    }

    public class PlayerStatUpgradable
    {
        public string StatName;
        public string StatNameLocalized;
        public string StatIcon;
        public float MinValue;
        public float MaxValue;
        public float DefaultValue;
        public float CurrentValue;
        public StatLevel CurrentLevel;
        public List<StatLevel> LevelsData;

        public Action<PlayerStatUpgradable> NewLevelWasReached;

        public void Initialize(JSONObject statJson)
        {
            this.StatName = statJson["name"].str;
            this.StatNameLocalized = statJson["localized_name"].str;
            this.StatIcon = statJson["icon"].str;
            this.MinValue = statJson["min_value"].n;
            this.DefaultValue = statJson["default_value"].n;

            this.LevelsData = new List<StatLevel>();
            // Example: min 0, levels [10, 30, 60], default 15 gives levels (0,10], (10,30] and
            // (30,60]; the first level is the fallback, the default picks the second, and MaxValue
            // becomes 60.
            List<float> levels = MyJsonHelper.GetListFloatField(statJson, "levels");
            float levelMinValue = this.MinValue;
            for (int i = 0; i < levels.Count; ++i)
            {
                StatLevel level = new StatLevel();
                level.LevelId = i;
                level.MinPointsValue = levelMinValue;
                level.MaxPointsValue = levels[i];
                level.PointsCount = level.MaxPointsValue - level.MinPointsValue;
                this.LevelsData.Add(level);
                levelMinValue = levels[i];

                // The first level is taken unless a later one contains the default; with an empty
                // list CurrentLevel stays null and MaxValue is not set here.
                if (i == 0 || level.IsValueInLevel(this.DefaultValue))
                {
                    this.CurrentLevel = level;
                }

                this.MaxValue = levels[i];
            }

            this.CurrentValue = this.DefaultValue;
        }

        /// <summary>
        /// Clamps only at MaxValue; levels do not overlap, so at most one other level can match,
        /// and the event fires once. A value in no level, such as exactly MinValue, keeps the
        /// current level.
        /// </summary>
        public void AddPoints(float points)
        {
            this.CurrentValue += points;
            if (this.CurrentValue > this.MaxValue)
            {
                this.CurrentValue = this.MaxValue;
            }

            foreach (StatLevel level in this.LevelsData)
            {
                if (level.IsValueInLevel(this.CurrentValue) && this.CurrentLevel != level)
                {
                    this.CurrentLevel = level;
                    this.SendNewLevelEvent();
                    return;
                }
            }
        }

        /// <summary>
        /// Example: value 20 in level (10,30] gives (20-10)/20 = 0.5.
        /// </summary>
        public float GetProgressToNextLevel()
        {
            return (this.CurrentValue - this.CurrentLevel.MinPointsValue) / this.CurrentLevel.PointsCount;
        }

        public float GetProgressToMax()
        {
            return (this.CurrentValue - this.MinValue) / (this.MaxValue - this.MinValue);
        }

        private void SendNewLevelEvent()
        {
            if (this.NewLevelWasReached != null)
            {
                this.NewLevelWasReached(this);
            }
        }
    }
}
