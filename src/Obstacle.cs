/*
 * Fades an obstacle's sprite in, and removes the obstacle with a burst of fragments when it
 * explodes.
 */
using UnityEngine;

/// <summary>
/// An obstacle on the ring: it fades in, and explodes when the player breaks it.
/// </summary>
public class Obstacle : MonoBehaviour {

	private const float FADE_SPEED = 2f;
	private const int EXPLOSION_PIECES = 8;

	public bool isSuperBlack;
	public bool allBlack;
	public bool isSpecial;
	public bool suckedIn;
	public bool playerTouching;
	public float alpha = 0f;
	public float timeSincePlayerContact = 1f;
	public SpawnParam.ObstacleType currentType = SpawnParam.ObstacleType.NORMAL;

	void Update () {
		timeSincePlayerContact += Time.deltaTime;
		// alpha rises by 2 per second, so a fade from 0 takes half a second. After that the
		// sprite's color is no longer touched.
		if (alpha < 1f) {
			alpha = Mathf.Min(1f, alpha + FADE_SPEED * Time.deltaTime);
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, alpha);
		}
	}

	/// <summary>
	/// A break by the player awards SUPER_BLACK_POINTS or WHITE_POINTS, depending on isSuperBlack,
	/// to the object named Player. In every case the explosion emits 8 pieces and the obstacle is
	/// destroyed.
	/// </summary>
	public void Explode (bool brokenByPlayer) {
		if (brokenByPlayer) {
			Player player = GameObject.Find("Player").GetComponent<Player>();
			player.increaseScore(isSuperBlack ? Player.SUPER_BLACK_POINTS : Player.WHITE_POINTS);
		}
		ExplosionManager.createExplosion(transform.position, EXPLOSION_PIECES, isSuperBlack, false);
		Destroy(gameObject);
	}
}
