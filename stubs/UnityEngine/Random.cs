// Stand-in for Unity's UnityEngine.Random (engine stand-in; not Unity's code).
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        // [0, 1], both ends included, as the engine's.
        public static float value => (float)(_random.Next(0, 16777217) / 16777216.0);

        // Float range: max included.
        public static float Range(float min, float max) => min + (max - min) * value;

        // Int range: max excluded (min when max <= min).
        public static int Range(int min, int max) => max <= min ? min : _random.Next(min, max);
    }
}
