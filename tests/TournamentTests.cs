/*
 * Checks the daily leaderboard handled by PlayFabManager against a shared server. Helpers post
 * scores from other device IDs through the same cloud script, end a run for good, and flatten the
 * fetched entries into name:score text, with an asterisk on the local entry. Login waits for a
 * final death. The display name comes from the account, else the signed-in player, else Guest plus
 * the first four characters of the PlayFab ID. Fetched boards slot in the locally stored daily
 * best, and ranks read -1 when there is none.
 */
using System.Collections.Generic;
using GooglePlayGames;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

public class TournamentTests {

	static PlayFabManager Launch () {
		Device.Launch();
		Device.Frames(1);
		return PlayFabManager.Instance;
	}

	/// <summary>Another device's player posts a daily score through the same server.</summary>
	static string PostAs (string device, string name, int score) {
		// Logs in as the given device, creating the account if needed, and sets the display name
		// when one is given. It then posts through postScoreToDailyLeaderboard and returns the
		// PlayFab ID that the login callback stored.
		string id = null;
		PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest { AndroidDeviceId = device, CreateAccount = true }, r => id = r.PlayFabId, null);
		if (name != null)
			PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest { DisplayName = name }, null, null);
		PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest { FunctionName = "postScoreToDailyLeaderboard", FunctionParameter = new { score = score } }, null, null);
		return id;
	}

	static void DieForGood () {
		// Unlike the event with true as its first argument, this one starts login, the seed
		// request and the board fetch.
		EventManager.Instance.TriggerEvent(new GameEventType.PlayerDiedEvent(false, false, false));
	}

	static string Board () {
		// Yields text such as Ana:300,Me:200*,Bo:100.
		return string.Join(",", PlayFabManager.entries.ConvertAll(e => e.name + ":" + e.score + (e.isThisUser ? "*" : "")));
	}

	[Fact]
	public void ARunEndingForGoodLogsInAndShowsTheBoardWithTheLocalScore () {
		PlayFabManager playFab = Launch();
		PostAs("other-1", "Ana", 300);
		PostAs("other-2", "Bo", 100);
		EncryptedPlayerPrefs.SetInt("scoreDaily", 200);
		EncryptedPlayerPrefs.SetInt("last_daily_seed", DailyChallengeLevel.getCurrentSeed());
		var seeds = Device.Listen<GameEventType.SeedRecievedFromServer>();
		var refreshed = Device.Listen<GameEventType.RefreshedLeaderboard>();
		EventManager.Instance.TriggerEvent(new GameEventType.PlayerDiedEvent(true, false, false));
		Assert.False(playFab.isLoggedIn());
		DieForGood();
		Assert.True(playFab.isLoggedIn());
		string name = playFab.getTemporaryDisplayName();
		Assert.StartsWith("Guest", name);
		Assert.Equal(name, EncryptedPlayerPrefs.GetString("player-name"));
		Assert.Equal(DailyChallengeLevel.getCurrentSeed(), Assert.Single(seeds).seed);
		// The locally stored 200 is slotted between the server's 300 and 100.
		Assert.Equal("Ana:300,"+ name + ":200*,Bo:100", Board());
		Assert.True(Assert.Single(refreshed).success);
	}

	[Fact]
	public void TheDisplayNameIsTheAccountsElseTheSignedInPlayersElseAGuestName () {
		PlayFabManager playFab = Launch();
		// Posting from this device's own ID names its account Cleo, and that name wins.
		PostAs(SystemInfo.deviceUniqueIdentifier, "Cleo", 10);
		DieForGood();
		Assert.Equal("Cleo", playFab.getTemporaryDisplayName());

		playFab = Launch();
		// A Game Center login with a signed-in player also writes that player's name to the
		// account.
		Social.localUser.SignInForTest("gc-5", "Dan");
		playFab.LoginWithGameCenter();
		Assert.Equal("Dan", playFab.getTemporaryDisplayName());
		// The lambda writes the static name field, because a lambda cannot assign a local that is
		// declared later.
		PlayFabClientAPI.GetAccountInfo(new GetAccountInfoRequest(), r => name = r.AccountInfo.TitleInfo.DisplayName, null);
		Assert.Equal("Dan", name);

		playFab = Launch();
		// With no account name and no signed-in player, the guest name is built from the PlayFab
		// ID.
		DieForGood();
		PlayFabClientAPI.GetAccountInfo(new GetAccountInfoRequest(), r => name = r.AccountInfo.PlayFabId, null);
		Assert.Equal("Guest" + name.Substring(0, 4), playFab.getTemporaryDisplayName());
	}

	/// <summary>
	/// Holds values that API callbacks in the tests set.
	/// </summary>
	static string name;

	[Fact]
	public void ASignedInGooglePlayPlayerLogsInThroughGoogle () {
		PlayFabManager playFab = Launch();
		Social.localUser.SignInForTest("g-7", "Bea");
		DieForGood();
		Assert.Equal("Bea", playFab.getTemporaryDisplayName());
		bool created = true;
		// A second Google login with CreateAccount false reports no new account, so the earlier
		// login already linked this player.
		PlayFabClientAPI.LoginWithGoogleAccount(new LoginWithGoogleAccountRequest { ServerAuthCode = PlayGamesPlatform.Instance.GetServerAuthCode(), CreateAccount = false }, r => created = r.NewlyCreated, null);
		Assert.False(created);
	}

	[Fact]
	public void ADailyScoreIsPostedOnlyOnTodaysSeedAndRanksFromOne () {
		PlayFabManager playFab = Launch();
		PostAs("other-1", "Ana", 300);
		DieForGood();
		// The seed-1 score is not kept and only today's 180 counts, which ranks second behind
		// Ana's 300.
		playFab.reportScoreForDaily(500, 1);
		playFab.reportScoreForDaily(180, DailyChallengeLevel.getCurrentSeed());
		playFab.GetPlayerRank(true);
		Assert.Equal(180, playFab.getReportedScoreThisVersion());
		Assert.Equal(2, playFab.getPlayerRankThisVersion());
	}

	[Fact]
	public void TheLocalScoreIsSlottedIntoTheCurrentBoardOnly () {
		PlayFabManager playFab = Launch();
		PostAs("other-1", "Ana", 300);
		string guest = PostAs("other-2", null, 100);
		DieForGood();
		string me = playFab.getTemporaryDisplayName();
		playFab.reportScoreForDaily(150, DailyChallengeLevel.getCurrentSeed());
		string bo = "Guest" + guest.Substring(0, 4);
		var boards = new List<string>();
		// A local 100 ties the unnamed guest and is listed first, 50 is listed after, and 0 leaves
		// the local entry out. The server's 150 is not shown on today's board.
		foreach (int local in new[] { 100, 50, 0 }) {
			EncryptedPlayerPrefs.SetInt("scoreDaily", local);
			playFab.GetLeaderboardDailyScores();
			boards.Add(Board());
		}
		Assert.Equal(new[] { "Ana:300," + me + ":100*," + bo + ":100", "Ana:300," + bo + ":100," + me + ":50*", "Ana:300," + bo + ":100" }, boards);
		// After the day turns, today's rank is -1. The previous board shows the posted 150, which
		// ranks 2 there.
		PlayFabClientAPI.NextDayForTest();
		playFab.GetPlayerRank(true);
		Assert.Equal(-1, playFab.getPlayerRankThisVersion());
		playFab.GetLeaderboardDailyScores();
		playFab.GetPreviousLeaderboardDailyScores();
		Assert.Equal("Ana:300," + me + ":150*," + bo + ":100", Board());
		Assert.Equal(2, playFab.getPlayerRankLastVersion());
	}

	[Fact]
	public void ARankRequestBeforeAnyLoginFails () {
		// With no login, the rank request reports failure and the rank stays -1.
		PlayFabManager playFab = Launch();
		var refreshed = Device.Listen<GameEventType.RefreshedLeaderboard>();
		playFab.GetPlayerRank(true);
		Assert.False(Assert.Single(refreshed).success);
		Assert.Equal(-1, playFab.getPlayerRankThisVersion());
	}
}
