using UnityEngine;

/// <summary>
/// A jump: lifts the player above the ring and pulls it back down until it lands.
/// </summary>
public class JumpPickup : MonoBehaviour {

	public const float JUMP_VEL = 0.6f;
	private const float GRAVITY = 0.02f;

	private Player player;

	public void ApplyEffect () {
		player = GetComponent<Player>();
		// jumping again while still rising is a bonus jump
		bool bonus = player.jumpVel > 0f;
		player.jumpVel = JUMP_VEL * player.jumpMultiplier;
		EventManager.Instance.TriggerEvent(new GameEventType.JumpStarted(bonus));
	}

	void Update () {
		if (GameManager.inMainMenu() || player.playerDied) {
			return;
		}
		if (player.jumpModifier <= 0f && player.jumpVel <= 0f) {
			return;
		}
		player.jumpModifier += player.jumpVel * Time.deltaTime * 60;
		player.jumpVel -= GRAVITY * Time.deltaTime * 60;
		if (player.jumpModifier <= 0f && !player.isBlasting) {
			player.jumpModifier = 0f;
			player.jumpVel = 0f;
		}
	}
}
