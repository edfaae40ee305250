using UnityEngine;

public static class ExplosionManager {

	private static ParticleSystem fragments;

	/// <summary>
	/// Bursts that many fragments from the point.
	/// </summary>
	public static void createExplosion (Vector3 position, int pieces, bool black, bool large) {
		if (!fragments) {
			fragments = new GameObject("Explosion").AddComponent<ParticleSystem>();
		}
		fragments.transform.position = position;
		fragments.Emit(pieces);
	}
}
