using UnityEngine;

/// <summary>
/// The ring the player circles.
/// </summary>
public class CirclePath : MonoBehaviour {

	public float radius = 8f;

	public float getRadius () {
		return radius;
	}
}
