// Plain stand-in for the Heyzap ad network: no ads are served here. After Start an interstitial is
// available; a fetched rewarded video is available. Show prints what it shows, tells the listener
// what a real ad would as it starts and, a second later, as it closes, and uses the ad up.
using System;
using UnityEngine;

namespace Heyzap {

	public static class HeyzapAds {
		public const int FLAG_NO_OPTIONS = 0;
		internal static bool started;

		public static void Start (string publisherId, int flags) {
			started = true;
			HZInterstitialAd.available = true;
			Console.WriteLine("[Heyzap] started");
		}

		internal static void Show (string kind, bool available, Action<string, string> listener, bool rewarded) {
			if (listener == null)
				listener = delegate { };
			if (!available) {
				listener("failed", "");
				return;
			}
			Console.WriteLine("[Heyzap] shows " + kind);
			listener("show", "");
			listener("audio_starting", "");
			AdView view = new GameObject("HeyzapAd").AddComponent<AdView>();
			view.finish = delegate {
				if (rewarded)
					listener("incentivized_result_complete", "");
				listener("audio_finished", "");
				listener("hide", "");
			};
		}
	}

	/// <summary>The ad on screen: it plays for a second of real time, then closes.</summary>
	public class AdView : MonoBehaviour {
		internal Action finish;
		float remaining = 1f;

		void Update () {
			remaining -= Time.unscaledDeltaTime;
			if (remaining > 0f || finish == null)
				return;
			Action done = finish;
			finish = null;
			Destroy(gameObject);
			done();
		}
	}

	public static class HZInterstitialAd {
		public delegate void AdDisplayListener (string adState, string adTag);
		internal static bool available;
		static AdDisplayListener listener;

		public static bool IsAvailable () { return available; }
		public static void SetDisplayListener (AdDisplayListener displayListener) { listener = displayListener; }

		/// <summary>The interstitial is used up and fetched again by itself.</summary>
		public static void Show () {
			bool wasAvailable = available;
			available = false;
			HeyzapAds.Show("an interstitial ad", wasAvailable, listener == null ? null : new Action<string, string>(listener), false);
			available = HeyzapAds.started;
		}
	}

	public static class HZIncentivizedAd {
		public delegate void AdDisplayListener (string adState, string adTag);
		static bool available;
		static AdDisplayListener listener;

		public static bool IsAvailable () { return available; }
		public static void SetDisplayListener (AdDisplayListener displayListener) { listener = displayListener; }

		public static void Fetch () {
			if (!HeyzapAds.started)
				return;
			available = true;
			if (listener != null)
				listener("available", "");
		}

		public static void Show () {
			bool wasAvailable = available;
			available = false;
			HeyzapAds.Show("a rewarded video", wasAvailable, listener == null ? null : new Action<string, string>(listener), true);
		}
	}
}
