/*
 * Always returns the Android Appodeal client, whatever platform the build targets.
 */
using AppodealAds.Unity.Android;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity
{
    class AppodealAdsClientFactory
    {
        static internal IAppodealAdsClient GetAppodealAdsClient()
        {
            return new AndroidAppodealClient ();
        }
    }
}
