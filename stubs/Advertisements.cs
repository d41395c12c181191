// Stand-in for the ad service (UnityEngine.Advertisements): ads are "shown" at once with a result the host picks.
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
        // Host/test side: whether an ad is ready, what a shown ad reports, and how many were shown.
        public static bool standInReady = true;
        public static ShowResult standInResult = ShowResult.Finished;
        public static int shownCount;

        public static bool IsReady(string placementId = null) => standInReady;

        public static void Show(string placementId = null, ShowOptions options = null)
        {
            if (standInReady)
                shownCount++;
            options?.resultCallback?.Invoke(standInReady ? standInResult : ShowResult.Failed);
        }

        internal static void Reset()
        {
            standInReady = true;
            standInResult = ShowResult.Finished;
            shownCount = 0;
        }
    }
}
