// Stand-in for the Unity Ads service (UnityEngine.Advertisements), an ad service that is not
// rebuilt: a video is always ready and always watched to the end, unless a test or the host sets
// standInReady or standInResult.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool standInReady = true;
        public static ShowResult standInResult = ShowResult.Finished;

        public static bool IsReady(string placementId) => standInReady;

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("ads: video " + placementId + ": " + standInResult);
            if (options != null && options.resultCallback != null) options.resultCallback(standInResult);
        }
    }
}
