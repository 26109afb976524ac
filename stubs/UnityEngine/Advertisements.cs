// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): always supported and ready; Show prints the
// placement and reports the video as watched.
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
        public static bool isSupported { get { return true; } }
        public static bool IsReady(string placementId) { return true; }
        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("ad: video " + placementId);
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}
