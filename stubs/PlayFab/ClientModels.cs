// Stand-in for PlayFab.ClientModels and PlayFab.Json: the request and result models the game uses.
using System.Collections.Generic;

namespace PlayFab.Json {
	public class JsonObject : Dictionary<string, object> {
	}
}

namespace PlayFab.ClientModels {

	public enum CloudScriptRevisionOption { Live, Latest, Specific }

	public class LoginWithAndroidDeviceIDRequest {
		public string AndroidDeviceId;
		public bool? CreateAccount;
		public string TitleId;
	}

	public class LoginWithGameCenterRequest {
		public string PlayerId;
		public bool? CreateAccount;
		public string TitleId;
	}

	public class LoginWithGoogleAccountRequest {
		public string ServerAuthCode;
		public bool? CreateAccount;
		public string TitleId;
	}

	public class LoginResult {
		public string PlayFabId;
		public bool NewlyCreated;
	}

	public class UpdateUserTitleDisplayNameRequest {
		public string DisplayName;
	}

	public class UpdateUserTitleDisplayNameResult {
		public string DisplayName;
	}

	public class GetAccountInfoRequest {
	}

	public class UserTitleInfo {
		public string DisplayName;
	}

	public class UserAccountInfo {
		public string PlayFabId;
		public UserTitleInfo TitleInfo;
	}

	public class GetAccountInfoResult {
		public UserAccountInfo AccountInfo;
	}

	public class ExecuteCloudScriptRequest {
		public string FunctionName;
		public object FunctionParameter;
		public CloudScriptRevisionOption? RevisionSelection;
		public bool? GeneratePlayStreamEvent;
	}

	public class ExecuteCloudScriptResult {
		public string FunctionName;
		public object FunctionResult;
	}

	public class PlayerLeaderboardEntry {
		public string PlayFabId;
		public string DisplayName;
		public int StatValue;
		public int Position;
	}

	public class GetLeaderboardRequest {
		public string StatisticName;
		public int? MaxResultsCount;
		public int? Version;
	}

	public class GetLeaderboardResult {
		public List<PlayerLeaderboardEntry> Leaderboard;
		public int Version;
	}

	public class GetLeaderboardAroundPlayerRequest {
		public string StatisticName;
		public int? MaxResultsCount;
		public int? Version;
	}

	public class GetLeaderboardAroundPlayerResult {
		public List<PlayerLeaderboardEntry> Leaderboard;
		public int Version;
	}
}
