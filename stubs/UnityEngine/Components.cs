// Stand-in for the Unity components and assets the scripts name: sprites, particles, trails,
// physics bodies and circle colliders, audio, textures, and the inspector attributes.
using System;

namespace UnityEngine {

	public class Sprite {
		public Bounds bounds = new Bounds { extents = new Vector3(0.5f, 0.5f, 0f) };
	}

	public class Texture2D {
		public readonly int width, height;
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
	}

	public class SpriteRenderer : Component {
		public bool enabled = true;
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TrailRenderer : Component {
		public float startWidth, endWidth, time;
	}

	/// <summary>A burst lasts a second after it is played or emitted.</summary>
	public class ParticleSystem : Component {
		const float DURATION = 1f;
		float playedAt = -100f;
		public int particleCount;

		public void Play () { playedAt = Time.time; }
		public void Emit (int count) {
			particleCount += count;
			Play();
		}
		public bool IsAlive () { return Time.time - playedAt < DURATION; }
	}

	public class Rigidbody2D : Component {
	}

	public class Collider2D : Behaviour {
	}

	/// <summary>Circles overlap when their centres are closer than their scaled radii.</summary>
	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;

		float worldRadius { get { return radius * Math.Max(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y)); } }
		internal bool Overlaps (CircleCollider2D other) {
			return (transform.position - other.transform.position).magnitude < worldRadius + other.worldRadius;
		}
	}

	public class AudioSource : Component {
		public bool isPlaying;
		public void Play () { isPlaying = true; }
		public void Pause () { isPlaying = false; }
	}

	public class WaitForFixedUpdate {
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute (string header) { }
	}

	public class RequireComponent : Attribute {
		public RequireComponent (Type type) { }
	}
}
