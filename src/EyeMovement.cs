/*
 * Switches an eye between normal size and one and a half times that size.
 */
using UnityEngine;

public class EyeMovement : MonoBehaviour {

	private const float LARGE_SCALE = 1.5f;

	public void setLarge (bool large) {
		float s = large ? LARGE_SCALE : 1f;
		transform.localScale = new Vector3(s, s, 1f);
	}
}
