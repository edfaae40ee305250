using UnityEngine;

public class CameraLogic : MonoBehaviour {

	private Vector3 restPosition;
	private float shake;
	private float shakeDecay;
	private bool horizontal;
	private float side = 1f;

	void Awake () {
		restPosition = transform.position;
	}

	/// <summary>
	/// Shakes the camera by strength; each frame the shake is multiplied by decay until it dies away.
	/// </summary>
	public void shakeCamera (float strength, float decay, bool horizontalOnly) {
		shake = strength;
		shakeDecay = decay;
		horizontal = horizontalOnly;
	}

	void Update () {
		if (shake < 0.01f) {
			shake = 0f;
			transform.position = restPosition;
			return;
		}
		side = -side;
		float offset = shake * 0.1f * side;
		transform.position = restPosition + new Vector3(offset, horizontal ? 0f : offset, 0f);
		shake *= shakeDecay;
	}
}
