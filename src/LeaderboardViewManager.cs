/*
 * Holds a static check for strings that are null, empty or only whitespace.
 */
using UnityEngine;

public class LeaderboardViewManager : MonoBehaviour {

	public static bool IsNullOrWhiteSpace (string value) {
		return value == null || value.Trim().Length == 0;
	}
}
