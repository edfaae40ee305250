using UnityEngine;

/// <summary>
/// Makes the player big and shielded for a few seconds.
/// </summary>
public class MarioMushroom : MonoBehaviour {

	public const float BIG_SCALE = 1.5f;
	private const float DURATION = 5f;

	private Player player;
	private float timeLeft;

	public void ApplyEffect () {
		player = GetComponent<Player>();
		player.targetScale2 = BIG_SCALE;
		player.mushroomActive = true;
		timeLeft = DURATION;
	}

	void Update () {
		if (timeLeft <= 0f) {
			return;
		}
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0f) {
			player.targetScale2 = Player.NORMAL_SCALE;
			player.mushroomActive = false;
		}
	}
}
