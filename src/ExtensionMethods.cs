using System.Collections;
using UnityEngine;

public static class ExtensionMethods {

	private const int ANIMATION_FRAMES = 6;

	/// <summary>
	/// Maps value from the range fromMin..fromMax onto toMin..toMax along a straight line.
	/// </summary>
	public static float convertToRange (float value, float fromMin, float fromMax, float toMin, float toMax) {
		return toMin + (value - fromMin) * (toMax - toMin) / (fromMax - fromMin);
	}

	/// <summary>
	/// Activates the object at once and scales it in over a few frames (fewer as speed grows).
	/// </summary>
	public static void EnableWithAnimation (this GameObject go, bool animate, int speed) {
		go.SetActive(true);
		MonoBehaviour runner = go.GetComponent<MonoBehaviour>();
		if (animate && runner) {
			runner.StartCoroutine(scale(go, 0f, 1f, ANIMATION_FRAMES / Mathf.Max(speed, 1), false));
		}
	}

	/// <summary>
	/// Scales the object out over a few frames, then deactivates it.
	/// </summary>
	public static void DisableWithAnimation (this GameObject go) {
		MonoBehaviour runner = go.GetComponent<MonoBehaviour>();
		if (!go.activeInHierarchy || !runner) {
			go.SetActive(false);
			return;
		}
		runner.StartCoroutine(scale(go, 1f, 0f, ANIMATION_FRAMES, true));
	}

	private static IEnumerator scale (GameObject go, float from, float to, int frames, bool deactivate) {
		for (int i = 0; i <= frames; i++) {
			float s = from + (to - from) * i / frames;
			go.transform.localScale = new Vector3(s, s, 1f);
			if (i < frames) {
				yield return null;
			}
		}
		if (deactivate) {
			go.SetActive(false);
			go.transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}
}
