/*
 * Drives the player through a simulated device. Each test launches or relaunches the app, taps
 * scene buttons, holds or lifts a touch and advances frames, then checks the player's fields,
 * raised events and stored preferences. Run, Resting and Place are the shared setup steps: Run
 * starts a round, Resting lets the player settle on a cleared ring, and Place drops a bare object
 * beside it. Relaunch keeps stored preferences, so tests use it to check what survives a restart.
 * Listeners are attached before the calls whose events they collect.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayerTests {

	/// <summary>
	/// Starts a round and returns the player. It does a fresh launch in the en-US locale with the
	/// given preferences, or a relaunch that keeps what is already stored. With clearRing, the
	/// first objects named Obstacle, Pickup and SuperBlackObstacle are destroyed. One frame runs
	/// before the button is tapped, and then a touch is held at (540, 1500).
	/// </summary>
	static Player Run (bool clearRing = false, string button = "Play", Dictionary<string, string> prefs = null, bool relaunch = false) {
		// A relaunch ignores prefs, so a caller that needs stored values writes them before asking
		// for a relaunch, as AGoldBestUnlocksTheDailyMode does.
		if (relaunch)
			Device.Relaunch();
		else
			Device.Launch("en-US", prefs);
		if (clearRing)
			foreach (string name in new[] { "Obstacle", "Pickup", "SuperBlackObstacle" })
				Object.DestroyImmediate(GameObject.Find(name));
		Device.Frames(1);
		Scene.Tap(button);
		Input.SetTouch(540, 1500);
		return Device.Find<Player>("Player");
	}

	/// <summary>The player lands on the ring and comes to rest there.</summary>
	static Player Resting () {
		// With the ring cleared, the player has 120 frames with the touch held and 120 more after
		// lifting, and nothing is left to collide with.
		Player player = Run(true);
		Device.Frames(120);
		Input.Lift();
		Device.Frames(120);
		return player;
	}

	/// <summary>
	/// The new object is named and tagged with the same string, so it can be found by name and
	/// matched by tag. It gets a sprite, a circle collider and a T component, whose fields callers
	/// then set directly.
	/// </summary>
	static GameObject Place<T> (string tag, Vector3 position) where T : MonoBehaviour, new() {
		GameObject go = new GameObject(tag);
		go.tag = tag;
		go.transform.position = position;
		go.AddComponent<SpriteRenderer>().sprite = new Sprite();
		go.AddComponent<CircleCollider2D>();
		go.AddComponent<T>();
		return go;
	}

	[Fact]
	public void ARunBouncesScoresTakesThePickupDiesAndItsBestsLast () {
		Device.Launch();
		Device.Frames(1);
		Player player = Device.Find<Player>("Player");
		// Before Play is tapped, jumpModifier is 12 and the sprite is hidden. After a gold best it
		// is 32 instead, as the last check of AGoldBestUnlocksTheDailyMode shows.
		Assert.Equal(12f, player.jumpModifier);
		Assert.False(player.playerSpriteGO.activeSelf);
		// Signing in before the run makes the end-of-run score and achievement reports show up in
		// Social.reported.
		Social.localUser.SignInForTest("g-1", "Ana");
		var loops = Device.Listen<GameEventType.CompletedLoopEvent>();
		var deaths = Device.Listen<GameEventType.PlayerDiedEvent>();
		Scene.Tap("Play");
		Input.SetTouch(540, 1500);
		Assert.True(player.playerSpriteGO.activeSelf && player.leftEye.activeSelf);
		Device.Frames(120);
		// After 120 frames of held touch, the target angular velocity lies between 5 and 5.25.
		Assert.InRange(player.playerAngleVel, 5f, 5.25f);
		// After 500 more frames the run has ended on the ring's SuperBlackObstacle, and the plain
		// Obstacle and Pickup are gone.
		Device.Frames(500);
		Assert.Null(GameObject.Find("Obstacle"));
		Assert.Null(GameObject.Find("Pickup"));
		Assert.NotNull(GameObject.Find("SuperBlackObstacle"));
		Assert.True(player.playerDied);
		// The run's one death event carries possibleRevival false.
		Assert.False(Assert.Single(deaths).possibleRevival);
		Assert.Equal(1, player.getScore());
		// The multiplier is one more than the number of completed-loop events, so 3 loops give 4.
		Assert.Equal(loops.Count + 1, player.getScoreMultiplier());
		Assert.Contains(new KeyValuePair<string, double>(SocialManager.LEADERBOARD_SCORE, 1), Social.reported);
		Assert.Contains(new KeyValuePair<string, double>("achievement_leap_20", 100), Social.reported);
		int distance = player.getHighestDistanceAllTime();
		int playTime = player.getCurrentRunTimeSeconds();
		// After the relaunch, the best score, best distance and best multiplier come back from
		// storage, and the run's play time is stored under playtime.
		Device.Relaunch();
		Device.Frames(1);
		player = Device.Find<Player>("Player");
		Assert.Equal(1, Player.playerHighScore);
		Assert.Equal(distance, player.getHighestDistanceAllTime());
		Assert.Equal(loops.Count + 1, player.getHighestMultiplierAllTime());
		Assert.True(playTime > 0);
		Assert.Equal(playTime, EncryptedPlayerPrefs.GetInt("playtime"));
	}

	[Fact]
	public void TheTouchSpeedsThePlayerUpAndItTurnsSlowerHigherUp () {
		// actualPlayerVel lags the target while the touch is held. After 20 frames it is above 0.1
		// but at most half of playerAngleVel, and after 100 more frames it matches to three
		// decimals.
		Player player = Run(true);
		Device.Frames(20);
		Assert.InRange(player.actualPlayerVel, 0.1f, player.playerAngleVel / 2);
		Device.Frames(100);
		Assert.Equal(player.playerAngleVel, player.actualPlayerVel, 3);
		// Within 10 frames of lifting, the target falls to between 0.1 and 2.
		Input.Lift();
		Device.Frames(10);
		Assert.InRange(player.playerAngleVel, 0.1f, 2f);
	}

	[Theory]
	[InlineData("white part", true)]
	[InlineData("shield", true)]
	[InlineData("thunderbolt", true)]
	[InlineData("landing", false)]
	[InlineData("all black", false)]
	public void ASuperBlackObstacleIsSurvivedOnItsWhitePartWithAShieldOrWithThunderbolt (string hit, bool survives) {
		// Each case puts a fully opaque super black obstacle on the resting player and sets one
		// condition. jumpVel is 0.3 for the white part and all black cases, mushroomActive is set
		// for the shield case, and thunderbolt is 2 rather than 1.
		Player player = Resting();
		Obstacle black = Place<Obstacle>("Obstacle", player.transform.position).GetComponent<Obstacle>();
		black.isSuperBlack = true;
		black.alpha = 1f;
		black.allBlack = hit == "all black";
		player.jumpVel = hit == "white part" || hit == "all black" ? 0.3f : 0f;
		player.mushroomActive = hit == "shield";
		player.thunderbolt = hit == "thunderbolt" ? 2f : 1f;
		// No death happens on the first frame, and the outcome shows within two more. A survived
		// obstacle is destroyed, which Unity's overloaded bool on black reports as false.
		Device.Frames(1);
		Assert.False(player.playerDied);
		Device.Frames(2);
		Assert.Equal(!survives, player.playerDied);
		Assert.Equal(survives, !black);
	}

	[Fact]
	public void AnObstacleStillFadingInIsPassedThrough () {
		// Unlike the super black case, alpha is left unset. Two frames later the obstacle still
		// exists and no point was scored.
		Player player = Resting();
		GameObject plain = Place<Obstacle>("Obstacle", player.transform.position);
		Device.Frames(2);
		Assert.NotNull(GameObject.Find("Obstacle"));
		Assert.Equal(0, player.getScore());
	}

	[Theory]
	[InlineData(Pickup.Effect.JUMP)]
	[InlineData(Pickup.Effect.MUSHROOM)]
	[InlineData(Pickup.Effect.THUNDERBOLT)]
	[InlineData(Pickup.Effect.BLAST)]
	public void APickupGivesItsEffectAndABounce (Pickup.Effect effect) {
		// The pickup waits at the origin for 31 frames and is then moved onto the player, so it is
		// taken on the next frame and destroyed.
		Player player = Resting();
		GameObject pickup = Place<Pickup>("Pickup", new Vector3(0, 0));
		pickup.GetComponent<Pickup>().effect = effect;
		Device.Frames(31);
		pickup.transform.position = player.transform.position;
		Device.Frames(1);
		Assert.False(pickup);
		// a blast carries the player off without a bounce
		Assert.Equal(effect == Pickup.Effect.BLAST ? 0f : 1.5f, player.yScaleTest);
		// Each effect has its own sign of being given. JUMP gives jumpVel above 0.5, MUSHROOM
		// gives a shield with targetScale2 above 1, THUNDERBOLT gives thunderbolt above 1.1, and
		// BLAST gives a blast that has not yet dropped the player.
		bool given = effect == Pickup.Effect.JUMP ? player.jumpVel > 0.5f
			: effect == Pickup.Effect.MUSHROOM ? player.mushroomActive && player.targetScale2 > 1f
			: effect == Pickup.Effect.THUNDERBOLT ? player.thunderbolt > 1.1f
			: player.isBlasting && !player.droppedFromBlast;
		Assert.True(given);
		// After 360 more frames the shield, the thunderbolt and the jump boost have all ended.
		Device.Frames(6 * 60);
		Assert.False(player.isShieldOn() || player.thunderbolt > 1f || player.jumpModifier > 0f);
	}

	[Fact]
	public void TheRevivalVideoIsOfferedOnceARunAndRevivesAtTheHeightOfDeath () {
		// AdTests.Returning() supplies the launch preferences for this run.
		Player player = Run(true, "Play", AdTests.Returning());
		var deaths = Device.Listen<GameEventType.PlayerDiedEvent>();
		Device.Frames(20);
		// Fifty-one points are scored before dying, and with them the first death event offers a
		// revival.
		for (int i = 0; i < 51; i++)
			player.increaseScore(1);
		float height = player.jumpModifier;
		player.setPlayerDead();
		Assert.True(deaths[0].possibleRevival);
		// Play time is not yet saved while a revival is still possible.
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("playtime"));
		// The extra life revives the player with a shield and at the jumpModifier held at death.
		EventManager.Instance.TriggerEvent(new GameEventType.EarnedExtraLife());
		Assert.False(player.playerDied);
		Assert.True(player.mushroomActive);
		Assert.Equal(height, player.jumpModifier);
		// A death call right after the revival does not kill. After 40 frames it does, and this
		// second death offers no revival, so a further extra life leaves the player dead.
		player.setPlayerDead();
		Assert.False(player.playerDied);
		Device.Frames(40);
		player.setPlayerDead();
		Assert.False(deaths[1].possibleRevival);
		EventManager.Instance.TriggerEvent(new GameEventType.EarnedExtraLife());
		Assert.True(player.playerDied);
	}

	[Fact]
	public void AMedalTierEarnsAStarOnlyWhenItIsNew () {
		// Daily mode runs with today's seed stored, and each best in turn is saved and checked for
		// a star.
		Player player = Run();
		GameManager.playingDaily = true;
		EncryptedPlayerPrefs.SetInt("last_daily_seed", DailyChallengeLevel.getCurrentSeed());
		List<bool> stars = new List<bool>();
		// Traced: 50 earns no star, 80 earns one, 100 none, 160 one, 260 one, and 260 again none.
		// The run ends at gold, with 3 medals counted in total.
		foreach (int best in new[] { 50, 80, 100, 160, 260, 260 }) {
			player.playerHighScoreDailyTournament = best;
			player.saveHighScoresForDaily();
			stars.Add(player.earnedStarThisRound());
		}
		Assert.Equal(new[] { false, true, false, true, true, false }, stars);
		Assert.Equal(Player.MedalType.GOLD, player.medalAchievedThisTournament());
		Assert.Equal(3, EncryptedPlayerPrefs.GetInt("total-medals-earned"));
	}

	[Theory]
	[InlineData(false, 0)]
	[InlineData(true, 120)]
	public void ANewDayWipesTheDailyBestAndMedal (bool sameDay, int kept) {
		// The false case stores 1112026 instead of today's seed. After the relaunch, scoreDaily
		// and medal_earned both read 0 in that case, while today's seed keeps 120 and 1.
		Device.Launch();
		EncryptedPlayerPrefs.SetInt("scoreDaily", 120);
		EncryptedPlayerPrefs.SetInt("medal_earned", 1);
		EncryptedPlayerPrefs.SetInt("last_daily_seed", sameDay ? DailyChallengeLevel.getCurrentSeed() : 1112026);
		Device.Relaunch();
		Device.Frames(1);
		Assert.Equal(kept, Device.Find<Player>("Player").getHighestScoreDaily());
		Assert.Equal(kept, EncryptedPlayerPrefs.GetInt("scoreDaily"));
		Assert.Equal(sameDay ? 1 : 0, EncryptedPlayerPrefs.GetInt("medal_earned"));
	}

	[Fact]
	public void BeatingTheBestRaisesTheHighScoreEventOnce () {
		// From a stored best of 2, four points pass it at the third, yet only one
		// NewHighScoreReached event is raised.
		Device.Launch();
		EncryptedPlayerPrefs.SetInt("score", 2);
		Device.Relaunch();
		Device.Frames(1);
		Scene.Tap("Play");
		var highs = Device.Listen<GameEventType.NewHighScoreReachedEvent>();
		Player player = Device.Find<Player>("Player");
		for (int i = 0; i < 4; i++)
			player.increaseScore(1);
		Assert.Single(highs);
		Assert.True(player.achievedHighScore());
	}

	[Fact]
	public void AGoldBestUnlocksTheDailyModeWhichScoresByDistance () {
		// Storing GOLD_THRESHOLD as the best before the relaunch lets the Daily button start daily
		// mode.
		Device.Launch();
		EncryptedPlayerPrefs.SetInt("score", Player.GOLD_THRESHOLD);
		Player player = Run(true, "Daily", null, true);
		Assert.True(GameManager.playingDaily);
		var highs = Device.Listen<GameEventType.NewHighScoreReachedEvent>();
		Device.Frames(400);
		player.setPlayerDead();
		int score = player.getScore();
		// The daily score follows distance: total angle times SCORE_PER_LOOP over 360, truncated,
		// with one less also allowed.
		Assert.InRange(score, (int)(player.playerAngleTotal * Player.SCORE_PER_LOOP / 360) - 1, (int)(player.playerAngleTotal * Player.SCORE_PER_LOOP / 360));
		Assert.True(score >= Player.BRONZE_THESHOLD);
		Assert.Single(highs);
		Assert.Equal(score, EncryptedPlayerPrefs.GetInt("scoreDaily"));
		Assert.NotEqual(Player.MedalType.NONE, player.medalAchievedThisTournament());
		// Reloading Main with the gold best stored gives the player jumpModifier 32.
		UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
		Scene.Build();
		Device.Frames(1);
		Assert.Equal(32f, Device.Find<Player>("Player").jumpModifier);
	}

	[Fact]
	public void TheSmallerJobs () {
		// addTinyBlast starts a blast in daily mode but not outside it.
		Player player = Run(true);
		player.addTinyBlast();
		Assert.False(player.isBlasting);
		GameManager.playingDaily = true;
		player.addTinyBlast();
		Assert.True(player.isBlasting);
		player.spikesOutline.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.3f);
		// Traced: (1, 0.5, 0) yields red 0.8 and green 0.4 on both outlines. The player outline's
		// alpha becomes 0.8, while the spikes outline keeps its 0.3.
		player.setOutlineColor(new Color(1, 0.5f, 0));
		Color outline = player.playerOutline.GetComponent<SpriteRenderer>().color;
		Color spikes = player.spikesOutline.GetComponent<SpriteRenderer>().color;
		Assert.Equal((0.8f, 0.4f, 0.8f), (outline.r, outline.g, outline.a));
		Assert.Equal((0.8f, 0.4f, 0.3f), (spikes.r, spikes.g, spikes.a));
		// With phase 3, the level-3 event stores phase 3 and counts as a high phase.
		player.phase = 3;
		EventManager.Instance.TriggerEvent(new GameEventType.NewLevelReached(3));
		Assert.Equal(3, EncryptedPlayerPrefs.GetInt("phase"));
		Assert.True(player.achievedHighPhase());
	}
}
