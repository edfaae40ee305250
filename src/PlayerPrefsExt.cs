/*
 * Reads a bool stored as an int, where any nonzero value is true.
 */
using UnityEngine;

public static class PlayerPrefsExt {

	public static bool GetBool (string key, bool defaultValue) {
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}
}
