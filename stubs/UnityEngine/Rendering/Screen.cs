// Stand-in for Unity's UnityEngine.Screen (engine stand-in; not Unity's code): a landscape phone screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1920;

        public static int height => 1080;

        public static float dpi => 440f;
    }
}
