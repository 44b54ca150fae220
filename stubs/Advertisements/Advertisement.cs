// Stand-in for Unity Ads (UnityEngine.Advertisements): Advertisement, ShowOptions, ShowResult.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // Host side: how the next shown video ends.
        public static ShowResult nextResult = ShowResult.Finished;
        static bool initialized;

        public static bool isSupported { get { return true; } }

        public static void Initialize(string gameId, bool testMode) { initialized = true; }

        public static bool IsReady() { return initialized; }

        /// <summary>
        /// Calls back at once and ignores placementId, while Unity Ads calls back only after the
        /// video closes.
        /// </summary>
        public static void Show(string placementId, ShowOptions options)
        {
            if (options != null && options.resultCallback != null)
                options.resultCallback(initialized ? nextResult : ShowResult.Failed);
        }
    }
}
