// Stand-in for Unity's UnityEngine.RenderSettings (engine stand-in; not Unity's code): the scene's fog,
// kept as set (the engine's defaults at start).
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);

        public static float fogDensity { get; set; } = 0.01f;
    }
}
