// Stand-in for DOTween's DG.Tweening.TweenSettingsExtensions (written from the game's calls, not the product's code).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        // How many times the tween plays from its start; -1 repeats until killed.
        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            tween.Loops = loops;
            return tween;
        }
    }
}
