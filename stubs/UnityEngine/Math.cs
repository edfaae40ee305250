// Stand-in for Unity's vector, rotation, colour and maths types, with the members the scripts use.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : new Vector3(0, 0, 0); } }
		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator / (Vector3 a, float f) { return new Vector3(a.x / f, a.y / f, a.z / f); }
		public override string ToString () { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")"; }
	}

	/// <summary>Rotations about the z axis, all the scripts use.</summary>
	public struct Quaternion {
		public float z;
		public static Quaternion identity { get { return new Quaternion(); } }
		/// <summary>
		/// Euler keeps only the z angle, in degrees, in z, unlike Unity, whose Euler combines all
		/// three axes into a unit quaternion; the product below turns vectors about z alone.
		/// </summary>
		public static Quaternion Euler (Vector3 euler) { return new Quaternion { z = euler.z }; }
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			float r = q.z * Mathf.Deg2Rad;
			float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color operator * (Color c, float f) { return new Color(c.r * f, c.g * f, c.b * f, c.a * f); }
	}

	public struct Bounds {
		public Vector3 extents;
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public static float Sin (float f) { return (float)Math.Sin(f); }
		public static float Cos (float f) { return (float)Math.Cos(f); }
		public static float Pow (float f, float p) { return (float)Math.Pow(f, p); }
		public static int Min (int a, int b) { return Math.Min(a, b); }
		public static float Min (float a, float b) { return Math.Min(a, b); }
		public static int Max (int a, int b) { return Math.Max(a, b); }
		/// <summary>Halves round to even, as Unity's does.</summary>
		public static int RoundToInt (float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
	}
}
