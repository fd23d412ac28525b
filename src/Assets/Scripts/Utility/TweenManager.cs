/*
 * Keeps at most one running coroutine tween per target object, keyed by the target, so starting a
 * tween on a target first stops the one already there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Utility
{
    public static class TweenManager
    {
        private static readonly Dictionary<object, KeyValuePair<MonoBehaviour, Coroutine>> _tweens =
            new Dictionary<object, KeyValuePair<MonoBehaviour, Coroutine>>();

        // Time left of a tween that covers the way from start to end in duration, being now at current.
        public static float GetTweenDuration(float duration, Vector3 start, Vector3 end, Vector3 current)
        {
            // Example: a 2 second tween from 0 to 10 that is now at 5 gives 1 second. A point
            // behind the start caps the ratio at 1, and start and end closer than 0.001 give 0.
            var fullDistance = (end - start).magnitude;
            if (fullDistance < 0.001f)
            {
                return 0;
            }

            return duration * System.Math.Min((end - current).magnitude / fullDistance, 1f);
        }

        // Runs the routine on runner as the only tween of target.
        public static void StartTween(MonoBehaviour runner, object target, IEnumerator routine)
        {
            ClearTweens(target);
            // StartCoroutine runs the coroutine until its first yield before it returns. If
            // anything in that time removes the target's entry, such as a ClearTweens on it, the
            // ContainsKey check keeps it from being added back.
            _tweens[target] = new KeyValuePair<MonoBehaviour, Coroutine>(runner, null);
            var coroutine = runner.StartCoroutine(Run(target, routine));
            if (_tweens.ContainsKey(target))
            {
                _tweens[target] = new KeyValuePair<MonoBehaviour, Coroutine>(runner, coroutine);
            }
        }

        public static void ClearTweens(object target)
        {
            KeyValuePair<MonoBehaviour, Coroutine> tween;
            if (_tweens.TryGetValue(target, out tween))
            {
                _tweens.Remove(target);
                if (tween.Key != null && tween.Value != null)
                {
                    tween.Key.StopCoroutine(tween.Value);
                }
            }
        }

        private static IEnumerator Run(object target, IEnumerator routine)
        {
            yield return routine;
            _tweens.Remove(target);
        }
    }
}
