/*
 * Stores each value in PlayerPrefs with a second entry, the key plus "_check", that holds a
 * checksum of key and value. GetString returns the default when the value is absent or the
 * checksum does not match. The int methods store and parse through the string methods.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Values kept in PlayerPrefs beside a keyed checksum, so that a value edited by hand reads as the
/// default.
/// </summary>
public static class EncryptedPlayerPrefs {

	private const string CHECKSUM_KEY = "leapon-prefs-v1";

	private static string checksum (string key, string value) {
		// The checksum is the first 8 bytes of a SHA-256 hash over the constant, the key, "=" and
		// the value, written as 16 hex characters.
		byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(CHECKSUM_KEY + key + "=" + value));
		return Convert.ToHexString(hash, 0, 8);
	}

	public static void SetString (string key, string value) {
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.SetString(key + "_check", checksum(key, value));
	}

	public static string GetString (string key, string defaultValue = "") {
		string value = PlayerPrefs.GetString(key, null);
		if (value == null || PlayerPrefs.GetString(key + "_check") != checksum(key, value)) {
			return defaultValue;
		}
		return value;
	}

	public static void SetInt (string key, int value) {
		SetString(key, value.ToString());
	}

	public static int GetInt (string key) {
		return GetInt(key, 0);
	}

	public static int GetInt (string key, int defaultValue) {
		int value;
		// A value that is missing, altered or not an integer yields defaultValue.
		return int.TryParse(GetString(key, null), out value) ? value : defaultValue;
	}
}
