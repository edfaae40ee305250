// Plain stand-in for the PlayFab client SDK and the game's server behind it, kept in memory for the
// process: accounts found or created by login, display names, the "Daily Tournament" statistic with
// one version per UTC day, and the two cloud functions the game calls. Callbacks answer at once.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab.Json;

namespace PlayFab {

	public class PlayFabError {
		public string ErrorMessage;
		public string GenerateErrorReport () { return "PlayFab error: " + ErrorMessage; }
	}

	public static class PlayFabSettings {
		public static string TitleId = "YOUR_TITLE_ID";
	}

	public static class PlayFabClientAPI {
		class Account {
			public string playFabId;
			public string displayName;
		}

		static Dictionary<string, Account> logins = new Dictionary<string, Account>();
		static Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		// tournament version -> PlayFab id -> best score
		static Dictionary<int, Dictionary<string, int>> dailyScores = new Dictionary<int, Dictionary<string, int>>();
		static Account current;
		static int daysAhead;

		static DateTime today { get { return DateTime.UtcNow.Date.AddDays(daysAhead); } }

		/// <summary>One version of the daily tournament a UTC day; today's is the current one.</summary>
		public static int CurrentTournamentVersion { get { return (int)(today - new DateTime(2017, 1, 1)).TotalDays; } }

		/// <summary>Only for tests: the server's clock moves on to the next UTC day.</summary>
		public static void NextDayForTest () { daysAhead++; }

		static void Fail (Action<PlayFabError> onError, string message) {
			if (onError != null)
				onError(new PlayFabError { ErrorMessage = message });
		}

		static void Login (string key, bool? createAccount, Action<LoginResult> onSuccess, Action<PlayFabError> onError) {
			Account account;
			bool created = false;
			if (!logins.TryGetValue(key, out account)) {
				if (createAccount != true) {
					Fail(onError, "AccountNotFound: " + key);
					return;
				}
				account = new Account { playFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant() };
				logins[key] = account;
				accounts[account.playFabId] = account;
				created = true;
			}
			current = account;
			onSuccess?.Invoke(new LoginResult { PlayFabId = account.playFabId, NewlyCreated = created });
		}

		static bool LoggedIn (Action<PlayFabError> onError) {
			if (current == null)
				Fail(onError, "NotAuthenticated: log in first");
			return current != null;
		}

		public static void LoginWithAndroidDeviceID (LoginWithAndroidDeviceIDRequest request, Action<LoginResult> onSuccess, Action<PlayFabError> onError) {
			Login("device:" + request.AndroidDeviceId, request.CreateAccount, onSuccess, onError);
		}

		public static void LoginWithGameCenter (LoginWithGameCenterRequest request, Action<LoginResult> onSuccess, Action<PlayFabError> onError) {
			Login("gamecenter:" + request.PlayerId, request.CreateAccount, onSuccess, onError);
		}

		/// <summary>The auth code stands for the Google account that signed in.</summary>
		public static void LoginWithGoogleAccount (LoginWithGoogleAccountRequest request, Action<LoginResult> onSuccess, Action<PlayFabError> onError) {
			Login("google:" + request.ServerAuthCode, request.CreateAccount, onSuccess, onError);
		}

		public static void UpdateUserTitleDisplayName (UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> onSuccess, Action<PlayFabError> onError) {
			if (!LoggedIn(onError))
				return;
			current.displayName = request.DisplayName;
			onSuccess?.Invoke(new UpdateUserTitleDisplayNameResult { DisplayName = request.DisplayName });
		}

		public static void GetAccountInfo (GetAccountInfoRequest request, Action<GetAccountInfoResult> onSuccess, Action<PlayFabError> onError) {
			if (!LoggedIn(onError))
				return;
			onSuccess?.Invoke(new GetAccountInfoResult {
				AccountInfo = new UserAccountInfo { PlayFabId = current.playFabId, TitleInfo = new UserTitleInfo { DisplayName = current.displayName } }
			});
		}

		public static void ExecuteCloudScript (ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> onSuccess, Action<PlayFabError> onError) {
			if (!LoggedIn(onError))
				return;
			JsonObject result = new JsonObject();
			if (request.FunctionName == "getSeed") {
				// the day's seed: day, year and month joined
				result["seed"] = "" + today.Day + today.Year + today.Month;
			} else if (request.FunctionName == "postScoreToDailyLeaderboard") {
				int score = Convert.ToInt32(request.FunctionParameter.GetType().GetProperty("score").GetValue(request.FunctionParameter));
				Dictionary<string, int> board = Board(CurrentTournamentVersion);
				int best;
				if (!board.TryGetValue(current.playFabId, out best) || score > best)
					board[current.playFabId] = score;
			} else {
				Fail(onError, "CloudScriptNotFound: " + request.FunctionName);
				return;
			}
			onSuccess?.Invoke(new ExecuteCloudScriptResult { FunctionName = request.FunctionName, FunctionResult = result });
		}

		static Dictionary<string, int> Board (int version) {
			Dictionary<string, int> board;
			if (!dailyScores.TryGetValue(version, out board))
				dailyScores[version] = board = new Dictionary<string, int>();
			return board;
		}

		static List<PlayerLeaderboardEntry> Sorted (int version) {
			List<PlayerLeaderboardEntry> rows = new List<PlayerLeaderboardEntry>();
			foreach (KeyValuePair<string, int> pair in Board(version))
				rows.Add(new PlayerLeaderboardEntry { PlayFabId = pair.Key, DisplayName = accounts[pair.Key].displayName, StatValue = pair.Value });
			rows.Sort((a, b) => b.StatValue.CompareTo(a.StatValue));
			for (int i = 0; i < rows.Count; i++)
				rows[i].Position = i;
			return rows;
		}

		public static void GetLeaderboard (GetLeaderboardRequest request, Action<GetLeaderboardResult> onSuccess, Action<PlayFabError> onError) {
			if (!LoggedIn(onError))
				return;
			int version = request.Version ?? CurrentTournamentVersion;
			List<PlayerLeaderboardEntry> rows = Sorted(version);
			if (request.MaxResultsCount.HasValue && rows.Count > request.MaxResultsCount.Value)
				rows.RemoveRange(request.MaxResultsCount.Value, rows.Count - request.MaxResultsCount.Value);
			onSuccess?.Invoke(new GetLeaderboardResult { Leaderboard = rows, Version = version });
		}

		public static void GetLeaderboardAroundPlayer (GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> onSuccess, Action<PlayFabError> onError) {
			if (!LoggedIn(onError))
				return;
			int version = request.Version ?? CurrentTournamentVersion;
			List<PlayerLeaderboardEntry> rows = Sorted(version);
			int index = rows.FindIndex(row => row.PlayFabId == current.playFabId);
			List<PlayerLeaderboardEntry> around = new List<PlayerLeaderboardEntry>();
			if (index >= 0)
				around = rows.GetRange(index, Math.Min(request.MaxResultsCount ?? 1, rows.Count - index));
			onSuccess?.Invoke(new GetLeaderboardAroundPlayerResult { Leaderboard = around, Version = version });
		}
	}
}
