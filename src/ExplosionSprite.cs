using UnityEngine;

/// <summary>
/// A pooled explosion sprite: it grows and fades, then goes back to the pool.
/// </summary>
public class ExplosionSprite : MonoBehaviour {

	private const float GROWTH = 0.05f;
	private const float FADE = 0.04f;

	private SpriteRenderer sr;

	void Awake () {
		sr = GetComponent<SpriteRenderer>();
	}

	public void setScale (float scale) {
		transform.localScale = new Vector3(scale, scale, 1f);
	}

	public void setColor (Color color) {
		sr.color = color;
	}

	void Update () {
		float s = transform.localScale.x + GROWTH;
		transform.localScale = new Vector3(s, s, 1f);
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, sr.color.a - FADE);
		if (sr.color.a <= 0f) {
			gameObject.SetActive(false);
		}
	}
}
