// Stand-in for the Appodeal SDK's static API: each call goes to the client that
// AppodealAdsClientFactory gives.
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        static IAppodealAdsClient client;

        static IAppodealAdsClient getInstance()
        {
            if (client == null) client = AppodealAdsClientFactory.GetAppodealAdsClient();
            return client;
        }

        public static void initialize(string appKey, int adTypes) { getInstance().initialize(appKey, adTypes); }
        public static void setAutoCache(int adTypes, bool autoCache) { getInstance().setAutoCache(adTypes, autoCache); }
        public static void confirm(int adTypes) { getInstance().confirm(adTypes); }
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { getInstance().setInterstitialCallbacks(listener); }
        public static void setTesting(bool test) { getInstance().setTesting(test); }
        public static bool show(int adTypes) { return getInstance().show(adTypes); }
    }
}
