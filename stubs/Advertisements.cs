// Stand-in for Unity Ads, an ad network that can't run here. No ad is shown: IsReady answers what
// the host set, and Show hands the outcome that the host set for the next ad to resultCallback.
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
        /// <summary>
        /// Set by the host: whether an ad is ready, and how the next one ends.
        /// </summary>
        public static bool ready = true;
        public static ShowResult nextResult = ShowResult.Finished;

        public static bool IsReady(string placementId)
        {
            return ready;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            showOptions.resultCallback(nextResult);
        }
    }
}
