/*
 * A pair of integers X and Y, set by the constructor.
 */
namespace Assets.Scripts.UI.UiHelpScripts
{
    public struct IntVector2
    {
        public int X;
        public int Y;

        public IntVector2(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}
