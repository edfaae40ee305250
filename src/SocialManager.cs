using UnityEngine;

/// <summary>
/// Reports to the Google Play leaderboards and achievements through Unity's Social API.
/// </summary>
public static class SocialManager {

	public const string LEADERBOARD_SCORE = "leaderboard_high_score";
	public const string LEADERBOARD_LEAP = "leaderboard_highest_leap";
	public static readonly int[] DISTANCE_ACHIEVEMENTS = { 15, 20, 25, 30 };

	public static void StartActivityIndicator () {
		Handheld.StartActivityIndicator();
	}

	public static void reportScore (int score) {
		Social.ReportScore(score, LEADERBOARD_SCORE, success => { });
	}

	public static void reportHighestLeap (int distance) {
		Social.ReportScore(distance, LEADERBOARD_LEAP, success => { });
	}

	/// <summary>
	/// Unlocks every distance achievement the distance reaches.
	/// </summary>
	public static void CheckForDistanceAchievement (int distance) {
		foreach (int reach in DISTANCE_ACHIEVEMENTS) {
			if (distance >= reach) {
				Social.ReportProgress("achievement_leap_" + reach, 100.0, success => { });
			}
		}
	}
}
