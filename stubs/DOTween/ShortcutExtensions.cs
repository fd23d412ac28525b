// Stand-in for DOTween's DG.Tweening.ShortcutExtensions (written from the game's calls, not the product's code).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // Stops the target's tweens where they are; returns how many were stopped.
        public static int DOKill(this Component target)
        {
            // Unlike DOTween, this stub has no complete argument, so tweens are never completed
            // before the kill.
            return Tween.Kill(target);
        }

        // Shakes the scale by punch, vibrato times over the duration, fading out and ending at the start scale.
        // Elasticity (0..1) is how far it swings back past the start scale.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            // Unlike DOTween, which defaults vibrato to 10 and elasticity to 1, this stub requires
            // both arguments.
            Vector3 start = target.localScale;
            return new Tweener(target, duration, t =>
            {
                float wave = (float)Math.Sin(t * vibrato * Math.PI);
                if (wave < 0f)
                {
                    wave *= elasticity;
                }
                target.localScale = start + punch * (wave * (1f - t));
            });
        }
    }
}
