// Stand-in for Unity's UnityEngine.Screen (engine stand-in; not Unity's code): a landscape phone screen
// whose size the host may change (stand-in only).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1920;

        public static int height { get; set; } = 1080;

        public static float dpi { get; set; } = 440f;
    }
}
