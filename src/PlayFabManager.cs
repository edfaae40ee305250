using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Collections.Generic;
using PlayFab.Json;

public class PlayFabManager : MonoBehaviour {
	private bool playFabLoggedIn = false;
	private int latestTournamentVersion;
	private int pendingScore = -1;
	private int pendingScoreSeed = -1;

	private const int MAX_RESULTS_COUNT = 100;
	public static PlayFabManager Instance;
	private string mPlayfabID = "null";

	private string tempDisplayName = "Guest";
	private int playerRankThisVersion = -1; //-1 represents user not on leaderboard
	private int playerRankLastVersion = -1;
	private int playerScoreThisVersion = -1;
	private int playerScoreLastVersion = -1;

	private int cachedSeed = -1;

	//Every time the leaderboard updates, update this array with new values (i.e. after pulling, after scoring)
	public static List<LeaderboardEntry> entries = new List<LeaderboardEntry>();
	public static List<LeaderboardEntry> entriesCurrentTournament = new List<LeaderboardEntry>();

	public int getReportedScoreThisVersion() {
		return playerScoreThisVersion;
	}

	public int getReportedScoreLastVersion() {
		return playerScoreLastVersion;
	}

	public int getPlayerRankThisVersion() {
		return playerRankThisVersion;
	}

	public int getPlayerRankLastVersion() {
		return playerRankLastVersion;
	}

	public struct LeaderboardEntry {
		public string name;
		public int score;
		public bool isThisUser;

		public LeaderboardEntry(string playerName, int playerScore, bool thisUser) {
			name = playerName;
			score = playerScore;
			isThisUser = thisUser;
		}
	}

	public bool isLoggedIn() {
		return playFabLoggedIn;
	}

	public string getTemporaryDisplayName() {
		return tempDisplayName;
	}

	//Awake is always called before any Start functions
	private void Start() {
		playFabLoggedIn = false;
	}

	private void subscribeEvents() {
		EventManager.Instance.AddListener<GameEventType.PlayerDiedEvent>(OnPlayerDied);
	}

	private void OnPlayerDied(GameEventType.PlayerDiedEvent e) {
		// A login is attempted only when the death is final (no revival offered, or the skull was
		// chosen) and no login has succeeded yet.
		if ((!e.possibleRevival || e.choseSkull) && !playFabLoggedIn) {
			if (Social.localUser.authenticated) {
				Instance.LoginWithGooglePlay();
			} else {
				Instance.LoginWithDeviceID();
			}
		}
			
	}

	public void LoginWithDeviceID() {
		var vDeviceID = SystemInfo.deviceUniqueIdentifier;
		var request = new LoginWithAndroidDeviceIDRequest { AndroidDeviceId = vDeviceID, CreateAccount = true, TitleId = "YOUR_TITLE_ID" };
		PlayFabClientAPI.LoginWithAndroidDeviceID(request, OnLoginSuccess, OnLoginFailure);
	}

	public void LoginWithGameCenter() {
		var request = new LoginWithGameCenterRequest { PlayerId = Social.localUser.id, CreateAccount = true, TitleId = "YOUR_TITLE_ID" };
		PlayFabClientAPI.LoginWithGameCenter(request, OnLoginSuccess, OnLoginFailure);
	}

	public void LoginWithGooglePlay() {
		string authCode = GooglePlayGames.PlayGamesPlatform.Instance.GetServerAuthCode();
		// A null auth code means Google Play sign-in has not produced one; no login request is
		// sent then.
		if (authCode != null) {
			var request = new LoginWithGoogleAccountRequest() { TitleId = PlayFabSettings.TitleId, ServerAuthCode = authCode, CreateAccount = true };
			PlayFabClientAPI.LoginWithGoogleAccount(request, OnLoginSuccess, OnLoginFailure);
		}
	}

	public void setDisplayName(string name) {
		if (playFabLoggedIn) {
			var accountNameRequest = new UpdateUserTitleDisplayNameRequest();
			accountNameRequest.DisplayName = name;
			PlayFabClientAPI.UpdateUserTitleDisplayName(accountNameRequest, null, null);
		}
	}

	/// <summary>
	/// The score is not posted directly: the seed is fetched again first and the post happens in
	/// OnSeedRecieved once the seed is confirmed.
	/// </summary>
	public void reportScoreForDaily(int score, int seed) {
		if (playFabLoggedIn && score > 0 && seed > 0) {
			pendingScore = score;
			pendingScoreSeed = seed;
			requestSeedFromServer();
		}
	}

	public void requestSeedFromServer() {
		if (playFabLoggedIn) {
			var request = new ExecuteCloudScriptRequest {
				FunctionName = "getSeed", // Arbitrary function name (must exist in your uploaded cloud.js file)
				RevisionSelection = CloudScriptRevisionOption.Latest,
				GeneratePlayStreamEvent = true
			};
			PlayFabClientAPI.ExecuteCloudScript(request, OnSeedRecieved, OnErrorShared);
		}
	}

	private void OnSeedRecieved(ExecuteCloudScriptResult result) {
		JsonObject jsonResult = (JsonObject)result.FunctionResult;

		object resp;
		if(jsonResult.TryGetValue("seed", out resp)) {
			// The server sends the seed as a string, so it is cast to string and parsed; a
			// non-numeric value throws here.
			int seed = int.Parse((string)resp);
			// The score is posted only when the seed it was played on matches the server's current
			// seed, so a run from an earlier day is never submitted; on a mismatch the pending
			// score stays as it is.
			if (pendingScore > 0 && pendingScoreSeed > 0 && pendingScoreSeed == seed) {
				PostHighScore(pendingScore);
				pendingScore = -1;
				pendingScoreSeed = -1;
			}

			Instance.cachedSeed = seed;
			EventManager.Instance.TriggerEvent(new GameEventType.SeedRecievedFromServer(seed));
		}
	}

	public int getCachedSeed() {
		return cachedSeed;
	}

	//After login, pull the player's name from PlayFab
	private void OnGetAccountInfoSuccess(GetAccountInfoResult result) {
		mPlayfabID = result.AccountInfo.PlayFabId;
		string playerName = result.AccountInfo.TitleInfo.DisplayName;
		if (LeaderboardViewManager.IsNullOrWhiteSpace(playerName)) {
			//First test Google Play, then test Apple Game Center handle.
			if (Social.localUser.authenticated && Social.localUser.userName != null && Social.localUser.userName.Length > 0) {
				tempDisplayName = Social.localUser.userName;
			} else {
				tempDisplayName = "Guest" + mPlayfabID;
				// "Guest" plus the ID is cut to at most 9 characters, e.g. "Guest" + "ABCDEF12"
				// gives "GuestABCD".
				int lengthChop = Mathf.Min(tempDisplayName.Length, 9); //Chop off at 9 char
				tempDisplayName = tempDisplayName.Substring(0, lengthChop);
			}
			setDisplayName(tempDisplayName);
		} else {
			tempDisplayName = playerName;
		}
		EncryptedPlayerPrefs.SetString("player-name", tempDisplayName);
	}

	private void getPlayerInfo() {
		if (playFabLoggedIn) {
			var request = new GetAccountInfoRequest();
			PlayFabClientAPI.GetAccountInfo(request, OnGetAccountInfoSuccess, null);
		}
	}

	//Update the successful login bool here so we can block further attempts
	private void OnLoginSuccess(LoginResult result) {
		
		// Set before the follow-up requests, because each of them returns early unless this flag
		// is true.
		playFabLoggedIn = true;
		getPlayerInfo();
		requestSeedFromServer();
		GetLeaderboardDailyScores();
		GetPlayerRank(true);
	}

	//currentVersion - true if latest version, false if last version
	public void GetPlayerRank(bool currentVersion) {
		// The current tournament is asked for with no version, so the server answers with its own.
		// The previous one is addressed as the latest known version minus one, so that depends on
		// latestTournamentVersion having been set by an earlier leaderboard result.
		int? versionToUse = null;
		if (!currentVersion) {
			versionToUse = latestTournamentVersion - 1;
		}

		var request = new PlayFab.ClientModels.GetLeaderboardAroundPlayerRequest {
			StatisticName = "Daily Tournament",
			MaxResultsCount = 1,
			Version = versionToUse
		};
		PlayFabClientAPI.GetLeaderboardAroundPlayer(request, OnGetLeaderboardAroundPlayer, OnErrorLeaderboard);
	}

	public void GetPreviousLeaderboardDailyScores() {
		if (playFabLoggedIn) {
			var request = new GetLeaderboardRequest {
				StatisticName = "Daily Tournament",
				MaxResultsCount = MAX_RESULTS_COUNT,
				Version = latestTournamentVersion - 1
			};
			PlayFabClientAPI.GetLeaderboard(request, OnGetLeaderboard, OnErrorLeaderboard);
			GetPlayerRank(false);
		}
	}

	public void GetLeaderboardDailyScores() {
		if (playFabLoggedIn) {
			var request = new GetLeaderboardRequest {
				StatisticName = "Daily Tournament",
				MaxResultsCount = MAX_RESULTS_COUNT
			};
			PlayFabClientAPI.GetLeaderboard(request, OnGetLeaderboard, OnErrorLeaderboard);
			GetPlayerRank(true);
		}
	}

	private void OnGetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerResult result) {
		if (result.Leaderboard.Count > 0) {
			bool isCurrentVersion;
			if (result.Version >= latestTournamentVersion) {
				isCurrentVersion = true;
				playerScoreThisVersion = result.Leaderboard[0].StatValue;
				// Position is zero-based; it is stored one-based, so the top player has rank 1.
				// The -1 values mean the player is not on that leaderboard.
				playerRankThisVersion = result.Leaderboard[0].Position + 1;
			} else {
				isCurrentVersion = false;
				playerScoreLastVersion = result.Leaderboard[0].StatValue;
				playerRankLastVersion = result.Leaderboard[0].Position + 1;
			}
			EventManager.Instance.TriggerEvent(new GameEventType.RetrievedPlayerRank(isCurrentVersion));
		} else {
			//User not found on leaderboard for this version, set version ranks to -1
			if (result.Version >= latestTournamentVersion) {
				playerScoreThisVersion = -1;
				playerRankThisVersion = -1;
			} else {
				playerScoreLastVersion = -1;
				playerRankLastVersion = -1;
			}
		}
	}

	private void OnGetLeaderboard(GetLeaderboardResult result) {
		entries.Clear();
		bool forLastTournamentResult = false;
		// A result whose version is at least the latest known one is treated as the current
		// tournament and raises the stored version; anything older is read as the previous
		// tournament.
		if (result.Version >= latestTournamentVersion) {
			latestTournamentVersion = result.Version;
			entriesCurrentTournament.Clear();
		} else {
			forLastTournamentResult = true;
		}
		bool playerFound = false;
		// With no PlayFab ID yet, the player counts as already placed, so no local entry is
		// inserted for an unknown account.
		if (mPlayfabID == "null") {
			playerFound = true;
		}
		int playerScoreDaily = EncryptedPlayerPrefs.GetInt("scoreDaily", 0);
		foreach (var item in result.Leaderboard) {
			bool thisIsPlayer = item.PlayFabId == mPlayfabID;
			if (thisIsPlayer) {
				EncryptedPlayerPrefs.SetString("player-name", item.DisplayName);
			}
			// For the current tournament the server's row for this player is dropped and replaced
			// by the local score inserted below; for the previous tournament the server row is
			// kept and flagged as this user.
			if (thisIsPlayer && !forLastTournamentResult) { //If we're doing last tournament results, then we want to re-add the player
				continue;
			}
			string pName;
			if (item.DisplayName != null && item.DisplayName.Length > 0) {
				pName = item.DisplayName;
			} else {
				pName = "Guest" + item.PlayFabId;
				// Same 9-character cut as the player's own fallback name, so guests show the same
				// way in both places.
				int lengthChop = Mathf.Min(pName.Length, 9); //Chop off at 9 chars
				pName = pName.Substring(0, lengthChop);
			}
			int pScore = item.StatValue;
			// The signed-in player's own score is taken from the locally stored daily score and
			// slotted in just before the first server entry it ties or beats, so the list stays in
			// descending order without waiting for the server to catch up.
			if (!forLastTournamentResult && !playerFound && pScore <= playerScoreDaily && playerScoreDaily > 0) {
				entries.Add(new LeaderboardEntry(tempDisplayName, playerScoreDaily, true));
				playerFound = true;
				entriesCurrentTournament.Add(new LeaderboardEntry(tempDisplayName, playerScoreDaily, true)); //technically, the server doesn't have this value for the user and so we need to add it here.
			}

			if (!forLastTournamentResult) {
				thisIsPlayer = false; //Player isn't being reported on by the server this tournament.
				entriesCurrentTournament.Add(new LeaderboardEntry(pName, pScore, thisIsPlayer));
			}
			entries.Add(new LeaderboardEntry(pName, pScore, thisIsPlayer));
			
		}
		// If the local score is lower than every returned entry, it is appended at the end, but
		// only while fewer than 99 rows came back, so the list does not run past the result limit
		// once the player's row is added.
		if (!playerFound && !forLastTournamentResult && playerScoreDaily > 0 && result.Leaderboard.Count < 99) { //<99 check because the player is alsoon the leaderboard extra.
			entries.Add(new LeaderboardEntry(tempDisplayName, playerScoreDaily, true));
			entriesCurrentTournament.Add(new LeaderboardEntry(tempDisplayName, playerScoreDaily, true)); //technically, the server doesn't have this value for the user and so we need to add it here.
		}
		EventManager.Instance.TriggerEvent(new GameEventType.RefreshedLeaderboard(true));
	}

	//Debugging. Inspect result to get error if any.
	private void OnLoginFailure(PlayFabError error) {
		Debug.LogError(error.GenerateErrorReport());
	}

	private void PostHighScore(int playerScore) {
		if (playFabLoggedIn && playerScore > 0) {
			var request = new ExecuteCloudScriptRequest {
				FunctionName = "postScoreToDailyLeaderboard", // Arbitrary function name (must exist in your uploaded cloud.js file)
				FunctionParameter = new { score = playerScore }, // The parameter provided to your function
				RevisionSelection = CloudScriptRevisionOption.Latest,
				GeneratePlayStreamEvent = true
			};
			PlayFabClientAPI.ExecuteCloudScript(request, OnPostHighScore, OnErrorShared);
		}
	}


	private static void OnPostHighScore(ExecuteCloudScriptResult result) {
	}

	private static void OnErrorShared(PlayFabError error) {
	}

	private static void OnErrorLeaderboard(PlayFabError error) {
		// Signals the UI that the refresh failed, so it can stop waiting.
		EventManager.Instance.TriggerEvent(new GameEventType.RefreshedLeaderboard(false));
	}

	void Awake() {
		//Check if instance already exists
		if (Instance == null) {
			//if not, set instance to this
			Instance = this;
			subscribeEvents();
			//Sets this to not be destroyed when reloading scene
			DontDestroyOnLoad(gameObject);
		} else {
			//Destroy duplicate
			Instance.subscribeEvents();
			DestroyImmediate(gameObject);
		}
	}

	// Update is called once per frame
	void Update() {

	}
}
