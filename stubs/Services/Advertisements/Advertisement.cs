// Stand-in for UnityEngine.Advertisements.Advertisement (no Unity here): there is no ad network; no ad is ready unless a test's own StandInSetReady call makes one.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool sIsReady;
        static ShowResult sResult = ShowResult.Finished;

        /// <summary>The stand-in's own, for tests: makes an ad ready (or not) for every placement, and says how
        /// a shown ad ends.</summary>
        public static void StandInSetReady(bool isReady, ShowResult result = ShowResult.Finished)
        {
            sIsReady = isReady;
            sResult = result;
        }

        public static bool IsReady()
        {
            return sIsReady;
        }

        public static bool IsReady(string placementId)
        {
            return sIsReady;
        }

        /// <summary>"Shows" the ad: the callback gets the set result, or Failed when no ad is ready.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = sIsReady ? sResult : ShowResult.Failed;
            if(options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }

        internal static void StandInReset()
        {
            sIsReady = false;
            sResult = ShowResult.Finished;
        }
    }
}
