// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is ever shown; Show answers at once with Failed, or with the result a test set first.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed = 0,
        Skipped = 1,
        Finished = 2
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
        public string gamerSid { get; set; }
    }

    public static class Advertisement
    {
        private static ShowResult? s_NextResult;

        // The ads service here is always up and every placement is ready; showing is what fails.
        public static bool isInitialized
        {
            get { return true; }
        }

        public static bool isShowing { get; private set; }

        public static bool IsReady()
        {
            return IsReady(null);
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized && !isShowing;
        }

        // For tests: the result the next Show reports (once).
        public static void SetNextShowResult(ShowResult result)
        {
            s_NextResult = result;
        }

        public static void Show()
        {
            Show(null, null);
        }

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = s_NextResult ?? ShowResult.Failed;
            s_NextResult = null;
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }
    }
}
