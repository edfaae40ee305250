using System;
using UnityEngine;

public class DailyChallengeLevel : MonoBehaviour {

	/// <summary>
	/// The day's seed: the server's, once PlayFabManager has cached it, else the day, year and
	/// month joined as Player.refreshDailyStats builds it.
	/// </summary>
	public static int getCurrentSeed () {
		if (PlayFabManager.Instance && PlayFabManager.Instance.getCachedSeed() > 0) {
			return PlayFabManager.Instance.getCachedSeed();
		}
		DateTime now = DateTime.UtcNow;
		return Int32.Parse("" + now.Day + now.Year + now.Month);
	}
}
