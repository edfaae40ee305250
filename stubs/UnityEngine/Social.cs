// Stand-in for Unity's Social API over a plain sign-in: signed out until a test's own call signs a
// player in. It records what a signed-in player reports.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class LocalUser {
		public bool authenticated;
		public string id = "";
		public string userName = "";

		/// <summary>No sign-in service reaches this device: the attempt fails.</summary>
		public void Authenticate (Action<bool> callback) { callback(false); }

		/// <summary>Only for tests: a player signs in.</summary>
		public void SignInForTest (string playerId, string playerName) {
			authenticated = true;
			id = playerId;
			userName = playerName;
		}
	}

	public static class Social {
		public static LocalUser localUser = new LocalUser();
		/// <summary>What the signed-in player reported: a leaderboard or achievement id and its value.</summary>
		public static List<KeyValuePair<string, double>> reported = new List<KeyValuePair<string, double>>();

		public static void ReportScore (long score, string board, Action<bool> callback) { Report(board, score, callback); }
		public static void ReportProgress (string achievement, double progress, Action<bool> callback) { Report(achievement, progress, callback); }

		static void Report (string id, double value, Action<bool> callback) {
			if (localUser.authenticated)
				reported.Add(new KeyValuePair<string, double>(id, value));
			callback(localUser.authenticated);
		}
	}
}
