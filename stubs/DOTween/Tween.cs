// Stand-in for DOTween's DG.Tweening.Tween (written from the game's calls, not the product's code).
// Running tweens advance at the start of each engine frame by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tween
    {
        private static readonly List<Tween> _running = new List<Tween>();

        internal readonly object Target;
        internal int Loops = 1;

        private readonly float _duration;
        private readonly Action<float> _apply;
        private float _elapsed;
        private int _loopsDone;
        private bool _killed;

        static Tween()
        {
            EngineLoop.FrameStarting += UpdateAll;
        }

        // apply gets the progress of the current loop, 0 to 1.
        internal Tween(object target, float duration, Action<float> apply)
        {
            Target = target;
            _duration = duration;
            _apply = apply;
            _running.Add(this);
        }

        internal static int Kill(object target)
        {
            int count = 0;
            foreach (Tween t in _running)
            {
                if (!t._killed && ReferenceEquals(t.Target, target))
                {
                    t._killed = true;
                    count++;
                }
            }
            return count;
        }

        private static void UpdateAll()
        {
            foreach (Tween t in _running.ToArray())
            {
                if (!t._killed)
                {
                    t.Advance(Time.deltaTime);
                }
            }
            _running.RemoveAll(t => t._killed);
        }

        private void Advance(float deltaTime)
        {
            if (Target is UnityEngine.Object o && o == null)
            {
                _killed = true;
                return;
            }
            _elapsed += deltaTime;
            while (_elapsed >= _duration)
            {
                if (Loops >= 0 && ++_loopsDone >= Loops || _duration <= 0f)
                {
                    _apply(1f);
                    _killed = true;
                    return;
                }
                _elapsed -= _duration;
            }
            // The elapsed share of the loop goes to apply unchanged: this stub has no easing,
            // while DOTween eases tweens with OutQuad by default.
            _apply(_elapsed / _duration);
        }
    }
}
