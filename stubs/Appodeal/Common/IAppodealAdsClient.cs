// Stand-in for the Appodeal SDK's client interface: the calls that Appodeal passes on.
namespace AppodealAds.Unity.Common
{
    public interface IAppodealAdsClient
    {
        void initialize(string appKey, int adTypes);
        void setAutoCache(int adTypes, bool autoCache);
        void confirm(int adTypes);
        void setInterstitialCallbacks(IInterstitialAdListener listener);
        void setTesting(bool test);
        bool show(int adTypes);
    }
}
