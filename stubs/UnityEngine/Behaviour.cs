// Stand-in for Unity's UnityEngine.Behaviour (engine stand-in; not Unity's code).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool EnabledRaw = true;

        public bool enabled
        {
            get => EnabledRaw;
            set
            {
                if (EnabledRaw != value)
                {
                    EnabledRaw = value;
                    (this as MonoBehaviour)?.EnabledChanged();
                }
            }
        }
    }
}
