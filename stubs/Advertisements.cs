// Stand-in for the rewarded ad service (UnityEngine.Advertisements), which is not rebuilt: no ad
// is fetched or shown. Once initialized an ad is ready, and showing it reports at once that it
// was watched to the end, unless a test has set another result or made no ad ready.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized;

        /// <summary>
        /// The stand-in's own: what the next ad reports. Only a test sets it.
        /// </summary>
        public static ShowResult testResult = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady()
        {
            return isInitialized;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            showOptions.resultCallback(IsReady() ? testResult : ShowResult.Failed);
        }
    }
}
