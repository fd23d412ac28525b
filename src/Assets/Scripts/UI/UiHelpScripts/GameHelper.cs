/*
 * Static UI helpers for sizing a sprite to a height, writing a short localized duration, and
 * clamping a value to -1..1.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.UI.UiHelpScripts
{
    public static class GameHelper
    {
        // Gives the sprite its own pixel size, then fits it into height x maxWidth keeping its width to height ratio.
        public static void SetSpriteSizeByHeight(UISprite sprite, int height, int maxWidth)
        {
            sprite.MakePixelPerfect();
            // A zero height falls back to a square ratio. Example: a 200x100 sprite fitted to
            // height 50 and max width 80 gets width 100, which is too wide, so the height becomes
            // 40 and the width 80.
            float ratio = sprite.height > 0 ? (float)sprite.width / sprite.height : 1f;
            int width = Mathf.RoundToInt(height * ratio);
            if (width > maxWidth)
            {
                height = Mathf.RoundToInt(height * maxWidth / (float)width);
                width = maxWidth;
            }
            sprite.width = width;
            sprite.height = height;
        }

        public static string GetLocalizedTimeSpan(TimeSpan time)
        {
            if (time < TimeSpan.Zero)
            {
                time = TimeSpan.Zero;
            }
            // An hour or more shows whole hours and minutes (90 minutes gives 1 and 30); less
            // shows minutes and seconds. A negative span shows as zero.
            if (time.TotalHours >= 1)
            {
                return (int)time.TotalHours + Localization.Get("ui-hours_short") + " " + time.Minutes + Localization.Get("ui-minutes_short");
            }
            return time.Minutes + Localization.Get("ui-minutes_short") + " " + time.Seconds + Localization.Get("ui-seconds_short");
        }

        public static float ConstrainToPlusMinusOne(float value)
        {
            return Mathf.Clamp(value, -1f, 1f);
        }
    }
}
