// Plain stand-in for the Mintegral ad network: no ads are served here. A requested or loaded unit
// becomes ready, unless a test says the network has no fill; showing it prints what it shows,
// raises MintegralManager's events as a real ad would, and uses the unit up.
using System;
using System.Collections.Generic;

public class MTGInterstitialVideoInfo {
	public string adUnitId;
}

public static class MintegralManager {
	public class MTGRewardData {
		public bool converted;
	}

	public static event Action<string> onInterstitialVideoLoadSuccessEvent;
	public static event Action<string> onInterstitialVideoLoadedEvent;
	public static event Action<string> onInterstitialVideoFailedEvent;
	public static event Action<string> onInterstitialVideoShownEvent;
	public static event Action<string> onInterstitialVideoShownFailedEvent;
	public static event Action<string> onInterstitialVideoClickedEvent;
	public static event Action<string> onInterstitialVideoDismissedEvent;

	public static event Action<string> onRewardedVideoLoadSuccessEvent;
	public static event Action<string> onRewardedVideoLoadedEvent;
	public static event Action<string> onRewardedVideoFailedEvent;
	public static event Action<string> onRewardedVideoShownFailedEvent;
	public static event Action onRewardedVideoShownEvent;
	public static event Action<string> onRewardedVideoClickedEvent;
	public static event Action<MTGRewardData> onRewardedVideoClosedEvent;

	internal static void ShowInterstitial (string unit, bool ready) {
		if (!ready) {
			onInterstitialVideoShownFailedEvent?.Invoke(unit);
			return;
		}
		Console.WriteLine("[Mintegral] shows an interstitial video");
		onInterstitialVideoShownEvent?.Invoke(unit);
		onInterstitialVideoDismissedEvent?.Invoke(unit);
	}

	internal static void ShowRewarded (string unit, bool ready) {
		if (!ready) {
			onRewardedVideoShownFailedEvent?.Invoke(unit);
			return;
		}
		Console.WriteLine("[Mintegral] shows a rewarded video");
		onRewardedVideoShownEvent?.Invoke();
		onRewardedVideoClosedEvent?.Invoke(new MTGRewardData { converted = true });
	}
}

public static class Mintegral {
	static HashSet<string> ready = new HashSet<string>();
	static bool filling = true;

	/// <summary>Only for tests: the network has no ads to give, so nothing loads from now on.</summary>
	public static void NoFillForTest () { filling = false; ready.Clear(); }

	public static void initMTGSDK (string appId, string appKey) { Console.WriteLine("[Mintegral] started"); }
	public static void requestInterstitialVideoAd (string unit) { if (filling) ready.Add(unit); }
	public static void requestRewardedVideo (string unit) { if (filling) ready.Add(unit); }
	public static void loadRewardedVideoPluginsForAdUnits (string[] units) { ready.UnionWith(units); }
	public static void loadInterstitialVideoPluginsForAdUnits (MTGInterstitialVideoInfo[] units) {
		foreach (MTGInterstitialVideoInfo info in units)
			ready.Add(info.adUnitId);
	}
	public static bool isVideoReadyToPlay (string unit) { return unit != null && ready.Contains(unit); }
	public static void showInterstitialVideoAd (string unit) { MintegralManager.ShowInterstitial(unit, ready.Remove(unit)); }
	public static void showRewardedVideo (string unit, string rewardId, string userId) { MintegralManager.ShowRewarded(unit, ready.Remove(unit)); }
}
