// Stand-in for Unity Ads (ad service): always ready; a shown ad is skipped unless a test's own call says otherwise.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool finishNext;

        // Stand-in only, for tests: the next ad shown is watched to the end.
        public static void FinishNextShowForTest()
        {
            finishNext = true;
        }

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            var result = finishNext ? ShowResult.Finished : ShowResult.Skipped;
            finishNext = false;
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}
