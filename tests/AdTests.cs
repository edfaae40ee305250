/*
 * Drives the example's ad logic through the Device harness and checks the console lines the stubs
 * print, counting them with Count. Each test begins with Device.Launch, which resets statics and
 * replaces the captured output, so counts cover only lines printed since that launch. Returning
 * supplies the prefs of a player who has launched once and saw an ad shortly before, and Play
 * takes such a player past the menu into a run. The tests cover which networks start and in what
 * order, when a forced interstitial follows a final death, the rewarded-video baseline and flow,
 * the bought-game path, support responses and cross-promotion creatives.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Billing;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AdTests {

	/// <summary>What a returning player's device has stored: one launch before, an ad some minutes ago.</summary>
	internal static Dictionary<string, string> Returning (double minutesSinceAd = 2) {
		// Minutes elapsed since a fixed reference instant; the stored ad time is that minus
		// minutesSinceAd, so the default 2 reads as an ad two minutes ago and 0 as one just shown.
		// "R" with the invariant culture writes a float that parses back to the same value, with a
		// dot as decimal point whatever culture the test launches with.
		double now = (DateTime.UtcNow - new DateTime(2017, 1, 1)).TotalMinutes;
		return new Dictionary<string, string> {
			["sessions"] = "1",
			["timestamp-last-ad"] = ((float)(now - minutesSinceAd)).ToString("R", CultureInfo.InvariantCulture)
		};
	}

	/// <summary>
	/// Splitting on the text yields one piece more than its non-overlapping matches: "x A y A"
	/// split on "A" gives three pieces, so a count of 2.
	/// </summary>
	static int Count (string shown) {
		return Device.Shown.Split(shown).Length - 1;
	}

	/// <summary>
	/// Prefs default to Returning, so the player is past a first launch; the AdManager is looked up
	/// by its object's name once the run has begun.
	/// </summary>
	static AdManager Play (string culture = "en-US", Dictionary<string, string> prefs = null) {
		Device.Launch(culture, prefs ?? Returning());
		Device.Frames(1);
		Scene.Tap("Play");
		return Device.Find<AdManager>("AdManager");
	}

	[Fact]
	public void TheNetworksStartOnceAProcessMintegralFirstOnAChineseDevice () {
		// InRange with a lower bound of 0 needs the first line to be printed and to come no later
		// than the second; a missing second line gives an upper bound of -1 and fails.
		Device.Launch("zh-CN");
		Device.Frames(1);
		Assert.InRange(Device.Shown.IndexOf("[Mintegral] started"), 0, Device.Shown.IndexOf("[Heyzap] started"));
		// Launching again replaces the captured output, so the counts below cover only this
		// launch, in which the scene is loaded and built a second time yet the network is asserted
		// to start once.
		Device.Launch("en-US");
		Device.Frames(1);
		SceneManager.LoadScene("Main");
		Scene.Build();
		Device.Frames(1);
		Assert.Equal(1, Count("[Heyzap] started"));
		Assert.Equal(0, Count("[Mintegral]"));
	}

	/// <summary>
	/// Each row sets one gate; a null ad means no interstitial may follow the death, and the others
	/// name the line that must appear.
	/// </summary>
	[Theory]
	[InlineData("", "en-US", "[Heyzap] shows an interstitial ad")]
	[InlineData("", "zh-CN", "[Mintegral] shows an interstitial video")]
	[InlineData("no Mintegral fill", "zh-CN", "[Heyzap] shows an interstitial ad")]
	[InlineData("tutorial", "en-US", null)]
	[InlineData("bought", "en-US", null)]
	[InlineData("first launch", "en-US", null)]
	[InlineData("recent ad", "en-US", null)]
	[InlineData("short session", "en-US", null)]
	[InlineData("opted in", "en-US", null)]
	[InlineData("opted out", "en-US", null)]
	[InlineData("review prompt", "en-US", null)]
	public void AForcedAdFollowsAFinalDeathOnlyWhenEveryGatePasses (string gate, string culture, string ad) {
		// An empty prefs dictionary makes a first launch, and a 0-minute gap an ad just shown.
		Device.Launch(culture, gate == "first launch" ? new Dictionary<string, string>() : Returning(gate == "recent ad" ? 0 : 2));
		Device.Frames(1);
		if (gate == "bought")
			Purchaser.GrantItem(false);
		GameManager.tutorialMode = gate == "tutorial";
		if (gate == "no Mintegral fill")
			Mintegral.NoFillForTest();
		// DestroyImmediate rather than Destroy, since Destroy only queues the object for the
		// engine and it must be gone before the run starts.
		UnityEngine.Object.DestroyImmediate(GameObject.Find("SuperBlackObstacle"));
		Scene.Tap("Play");
		// The finger stays down for the whole run: the Input stub reports it Began on the first
		// frame and Stationary after.
		Input.SetTouch(540, 1500);
		// At the stub's 1/60 s frame time, 46 * 60 = 2760 frames is 46 seconds of play, and 40 *
		// 60 is 40 seconds for the short-session row.
		Device.Frames(gate == "short session" ? 40 * 60 : 46 * 60);
		if (gate == "opted in")
			EventManager.Instance.TriggerEvent(new GameEventType.OptedIn());
		if (gate == "opted out")
			EventManager.Instance.TriggerEvent(new GameEventType.OptedOut());
		if (gate == "review prompt")
			EventManager.Instance.TriggerEvent(new GameEventType.ReviewDialogTriggeredAttempt(true));
		// No ad may show in the 74 frames after death but one must within the next 2, so it lands
		// 75 or 76 frames after, about 1.25 s.
		Device.Find<Player>("Player").setPlayerDead();
		Device.Frames(74);
		Assert.Equal(0, Count("shows an interstitial"));
		Device.Frames(2);
		// The game-over menu is asserted to wait 2 s only when an ad was shown.
		Assert.Equal(ad == null ? 0f : 2f, AdManager.GameOverMenuDelaySeconds);
		Assert.Equal(ad == null ? 0 : 1, Count("shows an interstitial"));
		if (ad != null)
			Assert.Contains(ad, Device.Shown);
	}

	[Fact]
	public void AMissLowersTheVideoBaselineTenPercentDownTo25AndTheSkullRaisesIt () {
		AdManager ads = Play();
		Player player = Device.Find<Player>("Player");
		List<int> baselines = new List<int>();
		for (int i = 0; i < 8; i++) {
			// Each call is asserted to refuse the option and lower the stored baseline; the
			// expected sequence falls about a tenth per call and holds at 25, where 27 would
			// otherwise give about 24.
			Assert.False(ads.shouldDisplayVideoOption());
			baselines.Add(PlayerPrefs.GetInt("score_baseline"));
		}
		Assert.Equal(new[] { 45, 41, 37, 33, 30, 27, 25, 25 }, baselines);
		// 26 points clears the floor of 25, so the option is offered, and the death event raised
		// next is asserted to store the run's 26 as the new baseline.
		for (int i = 0; i < 26; i++)
			player.increaseScore(1);
		Assert.True(ads.shouldDisplayVideoOption());
		EventManager.Instance.TriggerEvent(new GameEventType.PlayerDiedEvent(true, true, false));
		Assert.Equal(26, PlayerPrefs.GetInt("score_baseline"));
	}

	[Fact]
	public void OneVideoARunRewardsWithTheMusicPausedAroundIt () {
		AdManager ads = Play();
		AudioSource music = Device.Find<AudioManager>("AudioGameObject").music;
		// One frame lets the music play before the ad, so its pause can be seen.
		Device.Frames(1);
		Assert.True(music.isPlaying);
		var rewards = Device.Listen<GameEventType.VideoSuccess>();
		// A second start while the first video runs must add neither a reward nor another video.
		ads.startVideo();
		ads.startVideo();
		Device.Frames(1);
		Assert.False(music.isPlaying);
		// 62 more frames, about one second at 1/60 s, bring the music back.
		Device.Frames(62);
		Assert.True(music.isPlaying);
		Assert.Single(rewards);
		Assert.Equal(1, Count("shows a rewarded video"));
	}

	[Fact]
	public void AMintegralVideoThatFailsToShowIsAnSDKFailure () {
		Play("zh-CN");
		var failures = Device.Listen<GameEventType.VideoFailure>();
		Mintegral.NoFillForTest();
		// With no fill the show cannot succeed; Assert.Single returns the one failure event so its
		// flag can be checked.
		Mintegral.showRewardedVideo("YOUR_MINTEGRAL_REWARDED_UNIT_ID_ANDROID", "", "");
		Assert.True(Assert.Single(failures).SDKFailure);
	}

	[Fact]
	public void ABuyerStartsNoNetworkAndGetsTheRewardWithoutAVideo () {
		Device.Launch();
		// The store is set to answer as paid before RemoveAds so the purchase completes;
		// startVideo then raises the extra life at once, with no frame run and no network line
		// printed.
		Store.AnswerPaidForTest();
		Purchaser.RemoveAds();
		Device.Frames(1);
		Scene.Tap("Play");
		var lives = Device.Listen<GameEventType.EarnedExtraLife>();
		AdManager ads = Device.Find<AdManager>("AdManager");
		Assert.True(ads.isVideoAvailable());
		ads.startVideo();
		Assert.Single(lives);
		Assert.Equal(0, Count("[Heyzap]"));
	}

	[Fact]
	public void ASupportResponseNamingRemoveAdsGrantsItAndEachIsAcknowledged () {
		Device.Launch();
		// Responses list product ids separated by commas; one naming the remove-ads id must grant
		// the purchase, and the empty one after it must be consumed too, since after one frame the
		// response id reads -1.
		NoodleNewsClient.AddSupportResponseForTest("coins,com.zalmevel.leapon.removeads");
		NoodleNewsClient.AddSupportResponseForTest("");
		Device.Frames(1);
		Assert.True(Purchaser.hasBoughtGame());
		Assert.Equal(-1, NoodleNewsClient.GetSupportResponseId());
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void OneCreativeASessionGoesToAPlayerAskedForAReview (bool asked) {
		// seenRateDialog marks a player already shown the rating dialog; only that player must get
		// a creative in 300 frames (5 s) before quitting.
		Dictionary<string, string> prefs = Returning();
		if (asked)
			prefs["seenRateDialog"] = "1";
		Device.Launch("en-US", prefs);
		Device.Frames(300);
		Application.Quit();
		Assert.Equal(asked ? 1 : 0, Count("shows a cross-promotion creative"));
	}
}
