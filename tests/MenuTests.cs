/*
 * Checks the settings menu, sharing and swipe input on a launched device, mostly by tapping scene
 * buttons through Scene.Tap and reading the menu's fields, stored prefs and captured console
 * lines. OpenSettings launches, sets the screen size, taps Settings and runs ten frames before
 * returning the menu; Swipe plays one finger stroke through the Input stub. Purchases go through
 * the store's test answer, and Relaunch checks that what was stored survives a restart.
 */
using Billing;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests {

	static SettingsMenuLogic OpenSettings (int width = 1080, int height = 1920) {
		Device.Launch();
		// The size is set after Launch and before any frame, so the menu's layout sees it.
		Screen.width = width;
		Screen.height = height;
		Device.Frames(1);
		Scene.Tap("Settings");
		Device.Frames(10);
		return Device.Find<SettingsMenuLogic>("SettingsMenu");
	}

	[Fact]
	public void SettingsShowsTheVersionAndTheStoredSoundAndMusic () {
		SettingsMenuLogic menu = OpenSettings();
		// The version line reads Application.version; icons are compared by reference with the
		// sprite manager's.
		Assert.Equal("Version " + Application.version, menu.VersionText.text);
		Assert.Same(SpriteManager.Instance.leaderboardIcon_android, menu.leaderboardImage.sprite);
		Assert.Same(SpriteManager.Instance.SoundIconOn, Device.Find<Image>("SoundIcon").sprite);
		Assert.Same(SpriteManager.Instance.MusicIconOn, Device.Find<Image>("MusicIcon").sprite);
		// Music is stored as off while sound keeps its value; tapping Settings again must switch
		// only the music icon.
		PlayerPrefs.SetInt("music", 0);
		Scene.Tap("Settings");
		Assert.Same(SpriteManager.Instance.SoundIconOn, Device.Find<Image>("SoundIcon").sprite);
		Assert.Same(SpriteManager.Instance.MusicIconOff, Device.Find<Image>("MusicIcon").sprite);
	}

	[Fact]
	public void ExitAndTheBackKeyCloseTheMenuWithItsDialog () {
		SettingsMenuLogic menu = OpenSettings();
		// The dialog is opened by hand so Exit can be seen to close it with the menu.
		menu.NotAuthDialog.SetActive(true);
		Scene.Tap("Exit");
		Device.Frames(10);
		Assert.False(menu.gameObject.activeSelf);
		Assert.False(menu.NotAuthDialog.activeSelf);
		Scene.Tap("Settings");
		// Escape, pressed with the menu reopened, must close it as Exit did.
		Input.Press(KeyCode.Escape);
		Device.Frames(10);
		Assert.False(menu.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(600, 1920, 230f)]
	[InlineData(1536, 2048, 150f)]
	public void ThePanelInsetFollowsTheClampedAspectRatio (int width, int height, float inset) {
		SettingsMenuLogic menu = OpenSettings(width, height);
		RectTransform panel = menu.panelDialog.GetComponent<RectTransform>();
		Assert.Equal(inset, panel.offsetMin.y, 3);
		Assert.Equal(-inset, panel.offsetMax.y, 3);
	}

	[Fact]
	public void LinksOpenTheirPages () {
		OpenSettings();
		var moreGames = Device.Listen<GameEventType.MoreGamesTapped>();
		foreach (string button in new[] { "Rate", "Facebook", "Twitter", "Website", "MoreGames" })
			Scene.Tap(button);
		string shown = Device.Shown;
		Assert.Contains("opens https://play.google.com/store/apps/details?id=com.example.leapon", shown);
		Assert.Contains("opens http://www.studio.example", shown);
		Assert.Equal(3, shown.Split("activity indicator").Length - 1);
		Assert.Contains("more-games page", shown);
		Assert.Single(moreGames);
	}

	[Fact]
	public void RemoveAdsIsBoughtOnlyWhenPaidAndLastsAndRestores () {
		OpenSettings();
		// Without a paid answer from the store, the tap buys nothing.
		Scene.Tap("NoAds");
		Assert.False(Purchaser.hasBoughtGame());
		Store.AnswerPaidForTest();
		Scene.Tap("NoAds");
		Assert.True(Purchaser.hasBoughtGame());
		// Restore must bring the purchase back after every pref is deleted, and it must outlast
		// Relaunch, which keeps only the stored prefs.
		PlayerPrefs.DeleteAll();
		Scene.Tap("Restore");
		Assert.True(Purchaser.hasBoughtGame());
		Device.Relaunch();
		Assert.True(Purchaser.hasBoughtGame());
	}

	[Fact]
	public void ASignInStillProcessingLocksTheButtons () {
		SettingsMenuLogic menu = OpenSettings();
		// false means a sign-in still in progress: both buttons lock, the achievement icon drops
		// to half alpha and the loading icons show; true undoes all three.
		EventManager.Instance.TriggerEvent(new GameEventType.PlayerTriggeredSignInAttempt(false));
		Assert.False(menu.leaderboardButton.interactable || menu.achievementButton.interactable);
		Assert.Equal(0.5f, menu.achievementImage.color.a);
		Assert.True(menu.loadingIcons.activeSelf);
		EventManager.Instance.TriggerEvent(new GameEventType.PlayerTriggeredSignInAttempt(true));
		Assert.True(menu.leaderboardButton.interactable && menu.achievementButton.interactable);
		Assert.Equal(1f, menu.leaderboardImage.color.a);
		Assert.False(menu.loadingIcons.activeSelf);
	}

	[Fact]
	public void ShareTakesAScreenshotAndClosesTheShareWindow () {
		Device.Launch();
		Device.Frames(1);
		var tapped = Device.Listen<GameEventType.ShareButtonTapped>();
		var taken = Device.Listen<GameEventType.ScreenshotTaken>();
		Scene.Tap("Share");
		Assert.Single(tapped);
		Assert.Single(taken);
		Assert.Contains("shows the screenshot's share button", Device.Shown);
		// Trim drops the trailing newline, so the closing line must be the last thing printed.
		Assert.EndsWith("closes the share window", Device.Shown.Trim());
	}

	[Fact]
	public void TheShareTextNamesTheModesScore () {
		Device.Launch();
		Device.Frames(1);
		Player player = Device.Find<Player>("Player");
		Scene.Tap("Play");
		player.increaseScore(1);
		Assert.Equal("I scored 1! Can you beat me? #LeapOn link.example/leapon", SharingManager.getShareText());
		// In daily mode the text must use the daily tournament high score, 120, instead of the
		// run's 1.
		GameManager.playingDaily = true;
		player.playerHighScoreDailyTournament = 120;
		Assert.Equal("I scored 120 in today's tournament! #LeapOn link.example/leapon", SharingManager.getShareText());
	}

	/// <summary>
	/// Touches down at (540, 1000) and holds for the given frames, then moves by dx and lifts in
	/// one step: SetTouch reports Moved since the touch has not ended, Lift marks it Ended, the
	/// next frame sees the end and the one after sees no touch.
	/// </summary>
	static void Swipe (float dx, int frames) {
		Input.SetTouch(540, 1000);
		Device.Frames(frames);
		Input.SetTouch(540 + dx, 1000);
		Input.Lift();
		Device.Frames(2);
	}

	[Fact]
	public void ASwipeRaisesItsDirectionFromTheOneSwipeManager () {
		Device.Launch();
		Device.Frames(1);
		var swipes = Device.Listen<GameEventType.TouchSwipe>();
		// A 400-pixel left swipe over 10 frames (about 0.17 s) on the first scene, then a right
		// one after the scene is loaded and built again; exactly one event each must come, so the
		// rebuilt scene adds no second detector.
		Swipe(-400, 10);
		SceneManager.LoadScene("Main");
		Scene.Build();
		Device.Frames(1);
		Swipe(400, 10);
		Assert.Equal(new[] { SwipeDirection.LEFT, SwipeDirection.RIGHT }, swipes.ConvertAll(e => e.direction));
	}

	[Fact]
	public void ATouchTooShortOrTooSlowIsNoSwipe () {
		Device.Launch();
		Device.Frames(1);
		var swipes = Device.Listen<GameEventType.TouchSwipe>();
		// A 20-pixel stroke is too short, and 400 pixels over 600 frames (10 s) too slow; neither
		// may raise an event.
		Swipe(-20, 10);
		Swipe(-400, 600);
		Assert.Empty(swipes);
	}
}
