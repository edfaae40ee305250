using UnityEngine;

/// <summary>
/// Counts launches and finished runs across launches. There is no analytics service here, so a
/// game over is only logged.
/// </summary>
public class AnalyticsManager : MonoBehaviour {

	public static int NumSessionsAllTime = 0;
	public static int NumRunsAllTime = 0;

	void Awake () {
		// a reloaded scene is still the same launch
		if (NumSessionsAllTime > 0) {
			return;
		}
		NumSessionsAllTime = PlayerPrefs.GetInt("sessions", 0) + 1;
		PlayerPrefs.SetInt("sessions", NumSessionsAllTime);
		NumRunsAllTime = PlayerPrefs.GetInt("runs", 0);
	}

	public static void LogGameOverEvent () {
		NumRunsAllTime++;
		PlayerPrefs.SetInt("runs", NumRunsAllTime);
		Debug.Log("game over: run " + NumRunsAllTime);
	}
}
