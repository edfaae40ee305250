using UnityEngine;

/// <summary>
/// A push outward from the ring; the player is blasting until the push is spent.
/// </summary>
public class Blast : MonoBehaviour {

	private const float SMALL_PUSH = 0.4f;
	private const float PUSH_DECAY = 0.04f;

	private Player player;
	private float push;

	public void ApplySmallBlast () {
		player = GetComponent<Player>();
		player.isBlasting = true;
		player.droppedFromBlast = false;
		push = SMALL_PUSH;
	}

	void Update () {
		if (!player || !player.isBlasting) {
			return;
		}
		player.jumpModifier += push * Time.deltaTime * 60;
		push -= PUSH_DECAY * Time.deltaTime * 60;
		if (push <= 0f) {
			player.isBlasting = false;
			player.jumpVel = 0f;
		}
	}
}
