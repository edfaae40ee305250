using UnityEngine;

/// <summary>
/// Thunderbolt speed: the player circles faster with a longer trail for a while.
/// </summary>
public class ThunderboltEffect : MonoBehaviour {

	public const float SPEED = 2f;
	private const float DURATION = 4f;

	private Player player;
	private float timeLeft;

	public void ApplyEffect () {
		player = GetComponent<Player>();
		player.thunderbolt = SPEED;
		TrailRenderer trail = GetComponent<TrailRenderer>();
		trail.time = 1f;
		trail.startWidth = 1f;
		timeLeft = DURATION;
	}

	void Update () {
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0f) {
			RemoveEffect();
		}
	}

	public void RemoveEffect () {
		player.thunderbolt = 1f;
		player.normalizeTrail();
		Destroy(this);
	}
}
