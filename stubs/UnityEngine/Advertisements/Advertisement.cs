// Stand-in for Unity Ads' UnityEngine.Advertisements Advertisement, ShowOptions and ShowResult (ads
// stand-in; not Unity's code). There is no ad service here: ads initialise but are never ready, and
// showing one ends as Failed, so no reward is ever given for an ad.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isSupported => true;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady() => false;

        public static void Show(ShowOptions showOptions)
        {
            showOptions?.resultCallback?.Invoke(ShowResult.Failed);
        }
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public enum ShowResult
    {
        Failed = 0,
        Skipped = 1,
        Finished = 2
    }
}
