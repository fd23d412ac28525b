// Stand-in for DOTween's DG.Tweening.Tweener (written from the game's calls, not the product's code).
using System;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        internal Tweener(object target, float duration, Action<float> apply) : base(target, duration, apply)
        {
        }
    }
}
