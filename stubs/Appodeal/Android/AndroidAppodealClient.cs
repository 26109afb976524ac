// Stand-in for the Appodeal SDK's Android client: keeps what it is set up with; once initialized, show(1)
// prints the interstitial and tells the listener it was shown and closed.
using System;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Android
{
    public class AndroidAppodealClient : IAppodealAdsClient
    {
        public const int INTERSTITIAL = 1;
        string appKey;
        int adTypes, autoCacheTypes, confirmedTypes;
        bool autoCache, testing;
        IInterstitialAdListener interstitialListener;

        public void initialize(string appKey, int adTypes) { this.appKey = appKey; this.adTypes = adTypes; }
        public void setAutoCache(int adTypes, bool autoCache) { autoCacheTypes = adTypes; this.autoCache = autoCache; }
        public void confirm(int adTypes) { confirmedTypes = adTypes; }
        public void setInterstitialCallbacks(IInterstitialAdListener listener) { interstitialListener = listener; }
        public void setTesting(bool test) { testing = test; }

        public bool show(int adTypes)
        {
            if (appKey == null || (adTypes & this.adTypes & INTERSTITIAL) == 0) return false;
            Console.WriteLine("ad: interstitial" + (testing ? " (test)" : ""));
            if (interstitialListener != null)
            {
                interstitialListener.onInterstitialShown();
                interstitialListener.onInterstitialClosed();
            }
            return true;
        }
    }
}
