/*
 * Counts live Spike components: Awake adds one and OnDestroy removes one.
 */
using UnityEngine;

public class Spike : MonoBehaviour {

	public static int spikesInScene = 0;

	void Awake () {
		spikesInScene++;
	}

	void OnDestroy () {
		spikesInScene--;
	}
}
