// Stand-in for Unity's UnityEngine.QualitySettings (engine stand-in; not Unity's code): the quality
// levels of the engine's default project settings; nothing is rendered, so a level changes nothing.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
        }
    }
}
