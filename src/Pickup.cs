/*
 * Fades a pickup in and, when applied, gives its effect to the player.
 */
using UnityEngine;

/// <summary>
/// A pickup on the ring: once faded in, it gives the player its effect and goes.
/// </summary>
public class Pickup : MonoBehaviour {

	public enum Effect {
		JUMP,
		MUSHROOM,
		THUNDERBOLT,
		BLAST
	}

	private const float FADE_SPEED = 2f;

	public Effect effect = Effect.JUMP;
	private float alpha = 0f;

	void Update () {
		// alpha rises by 2 per second and is capped at 1, so isReady turns true half a second
		// after the pickup appears.
		alpha = Mathf.Min(1f, alpha + FADE_SPEED * Time.deltaTime);
	}

	public bool isReady () {
		return alpha >= 1f;
	}

	/// <summary>
	/// The player's existing effect component is reused if it has one; otherwise one is added. The
	/// effect is then started and the pickup destroyed.
	/// </summary>
	public void ApplyPickup () {
		GameObject player = GameObject.Find("Player");
		switch (effect) {
		case Effect.JUMP:
			(player.GetComponent<JumpPickup>() ?? player.AddComponent<JumpPickup>()).ApplyEffect();
			break;
		case Effect.MUSHROOM:
			(player.GetComponent<MarioMushroom>() ?? player.AddComponent<MarioMushroom>()).ApplyEffect();
			break;
		case Effect.THUNDERBOLT:
			(player.GetComponent<ThunderboltEffect>() ?? player.AddComponent<ThunderboltEffect>()).ApplyEffect();
			break;
		case Effect.BLAST:
			(player.GetComponent<Blast>() ?? player.AddComponent<Blast>()).ApplySmallBlast();
			break;
		}
		Destroy(gameObject);
	}
}
