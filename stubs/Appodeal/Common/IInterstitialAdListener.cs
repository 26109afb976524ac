// Stand-in for the Appodeal SDK's interstitial listener.
namespace AppodealAds.Unity.Common
{
    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded();
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClicked();
        void onInterstitialClosed();
    }
}
