/*
 * Sends purchase and restore requests to the Billing store. A paid purchase or a restored
 * remove-ads product is granted by storing 1 under boughtGame through EncryptedPlayerPrefs, and
 * hasBoughtGame reads that value back.
 */
using Billing;
using UnityEngine;

/// <summary>
/// Buys and restores the remove-ads product through the store, and keeps it once granted.
/// </summary>
public static class Purchaser {

	public const string REMOVE_ADS = "com.zalmevel.leapon.removeads";
	private const string BOUGHT_KEY = "boughtGame";

	public static bool hasBoughtGame () {
		return EncryptedPlayerPrefs.GetInt(BOUGHT_KEY, 0) == 1;
	}

	public static void RemoveAds () {
		Store.Purchase(REMOVE_ADS, OnPurchaseResult);
	}

	public static void Restore () {
		Store.Restore(OnRestored);
	}

	/// <summary>
	/// Unpaid results are only logged, and paid results for any other product are ignored.
	/// </summary>
	static void OnPurchaseResult (string productId, bool paid) {
		if (!paid) {
			Debug.Log("purchase of " + productId + " failed");
			return;
		}
		if (productId == REMOVE_ADS) {
			GrantItem(false);
		}
	}

	static void OnRestored (string productId) {
		if (productId == REMOVE_ADS) {
			GrantItem(true);
		}
	}

	public static void GrantItem (bool restored) {
		EncryptedPlayerPrefs.SetInt(BOUGHT_KEY, 1);
		Debug.Log(restored ? "remove ads restored" : "remove ads granted");
	}
}
