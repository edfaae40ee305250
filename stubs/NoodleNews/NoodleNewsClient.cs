// Plain stand-in for the NoodleNews cross-promotion SDK: no creatives are served here. A started
// session has one creative pending until it is shown; support responses come only from a test.
using System;
using System.Collections.Generic;

public delegate void WillShowCreative (bool shouldMuteAudio);
public delegate void DidDismissCreative (bool positiveActionTaken);

public static class NoodleNewsClient {
	public static event WillShowCreative OnWillShowCreative;
	public static event DidDismissCreative OnDidDismissCreative;

	static bool pendingCreative;
	static int nextResponseId;
	static SortedDictionary<int, string> supportResponses = new SortedDictionary<int, string>();

	public static void StartSession (string store) { pendingCreative = true; }
	public static bool HasPendingCreative () { return pendingCreative; }

	public static void ShowCreative () {
		pendingCreative = false;
		OnWillShowCreative?.Invoke(true);
		Console.WriteLine("[NoodleNews] shows a cross-promotion creative");
		OnDidDismissCreative?.Invoke(false);
	}

	public static void ShowMoreGames () { Console.WriteLine("[NoodleNews] shows the more-games page"); }

	/// <summary>Only for tests: a support response arrives.</summary>
	public static void AddSupportResponseForTest (string content) { supportResponses[nextResponseId++] = content; }

	public static int GetSupportResponseId () {
		foreach (int id in supportResponses.Keys)
			return id;
		return -1;
	}
	public static string GetSupportResponseContent (int id) { return supportResponses[id]; }
	public static void AcknowledgeSupportResponse (int id) { supportResponses.Remove(id); }
}
