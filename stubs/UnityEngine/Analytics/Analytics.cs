// Stand-in for Unity Analytics' UnityEngine.Analytics.Analytics (analytics stand-in; not Unity's code):
// there is no analytics service here; events are accepted and dropped.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static bool enabled => true;

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
        }
    }
}
