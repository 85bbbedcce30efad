// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is ever shown; Show answers at once with Failed.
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
    }

    public static class Advertisement
    {
        // The ads service here is always up and every placement is ready; showing is what fails.
        public static bool isInitialized
        {
            get { return true; }
        }

        public static bool isShowing { get; private set; }

        public static bool IsReady(string placementId)
        {
            return isInitialized && !isShowing;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(ShowResult.Failed);
            }
        }
    }
}
