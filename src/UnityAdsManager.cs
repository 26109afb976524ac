using System;
using UnityEngine;
using UnityEngine.Advertisements;

using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class UnityAdsManager : MonoBehaviour, IInterstitialAdListener {
	//appodeal
	public static string rewardedVideoPlacementID = "rewardedVideo";
	public static string videoPlacementID = "video";
    public static string appodealAppKey = "YOUR_APPODEAL_APP_KEY";

    static UnityAdsManager _instance;
	bool initialized;
	public DateTime lastAdvertTime;
	public TimeSpan advertTime = new TimeSpan(0, 0, 0, 40, 0);
	internal Action successShowCallback;
	internal Action failShowCallback;

	public static UnityAdsManager instance {
		get {
			if(!_instance) {
				var obj = new GameObject("AdsManager", typeof(UnityAdsManager));
				_instance = obj.GetComponent<UnityAdsManager>();
				DontDestroyOnLoad(obj);
			}

			return _instance;
		}
	}

	public void Initialize() {
		if(Advertisement.isSupported) {
			lastAdvertTime = DateTime.UtcNow;
			initialized = true;
		}
	}

    public void ShowTimeRatedInterstitial() {
        if(DateTime.UtcNow >= lastAdvertTime.Add(advertTime)) {
            lastAdvertTime = DateTime.UtcNow;
            ShowAppodealInterstitial();
        }
    }

    public void ShowAppodealInterstitial() {
        ShowInterstitial();
    }

    public void ShowRewardedVideoWithCallback(Action successCallback, Action failCallback) {
		if (!initialized) {
			failCallback();
			return;
		}
		successShowCallback = successCallback;
		failShowCallback = failCallback;

		if (Advertisement.IsReady (rewardedVideoPlacementID))
			Advertisement.Show (rewardedVideoPlacementID, new ShowOptions{ resultCallback = HandleAdResult});
		else if (Advertisement.IsReady (videoPlacementID))
			Advertisement.Show (videoPlacementID, new ShowOptions{ resultCallback = HandleAdResult});
		else
			failShowCallback ();
    }

	internal void HandleAdResult(ShowResult result) {
		switch (result) {
		case ShowResult.Failed:
			failShowCallback ();
			break;
		case ShowResult.Finished:
			successShowCallback ();
			break;
		case ShowResult.Skipped:
			failShowCallback ();
			break;
		}
	}

    public void ShowInterstitial() {
        Appodeal.show(1);
    }

	private void OnEnable() {
		Init();
	}

	/// <summary>
	/// Appodeal Initializaton. Use only Interstitial in our case.
	/// </summary>
	private void Init() {
#if UNITY_IPHONE || UNITY_ANDROID
        Appodeal.initialize(appodealAppKey, 1);
		Appodeal.setAutoCache(1, true);
		Appodeal.confirm(1);
		Appodeal.setInterstitialCallbacks(this);
        Appodeal.setTesting(false); // Only for Testing
#endif
    }

    /// <summary>
    /// Interstitial Callback handlers
    /// </summary>
    public void onInterstitialLoaded() {
        print("Interstitial loaded");
    }

    public void onInterstitialFailedToLoad() {
        print("Interstitial failed");
    }

    public void onInterstitialShown() {
        print("Interstitial opened");
    }

    public void onInterstitialClicked() {
        print("Interstitial clicked");
    }

    public void onInterstitialClosed() {
        print("Interstitial closed");
    }
}
