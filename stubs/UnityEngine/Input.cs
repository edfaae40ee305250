// Stand-in for Unity's Input, Screen and Time. The device's input setters (SetTouch, Lift, Press,
// Release) are the only members Unity lacks: the example and the tests play the device with them.
using System.Collections.Generic;

namespace UnityEngine {

	public enum KeyCode { None, A, Q, Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static List<Touch> touches = new List<Touch>();

		public static bool GetKey (KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown (KeyCode key) { return pressed.Contains(key); }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch (int index) { return touches[index]; }

		public static void Press (KeyCode key) {
			if (held.Add(key))
				pressed.Add(key);
		}
		public static void Release (KeyCode key) { held.Remove(key); }

		/// <summary>A finger is down at this pixel: it begins, or moves there.</summary>
		public static void SetTouch (float x, float y) {
			Touch t = new Touch { position = new Vector2(x, y), phase = TouchPhase.Began };
			if (touches.Count > 0 && touches[0].phase != TouchPhase.Ended)
				t.phase = TouchPhase.Moved;
			touches.Clear();
			touches.Add(t);
		}

		/// <summary>The finger is lifted: the next frame sees it end, the one after sees none.</summary>
		public static void Lift () {
			if (touches.Count == 0)
				return;
			Touch t = touches[0];
			t.phase = TouchPhase.Ended;
			touches[0] = t;
		}

		internal static void EndFrame () {
			pressed.Clear();
			if (touches.Count == 0)
				return;
			Touch t = touches[0];
			if (t.phase == TouchPhase.Ended)
				touches.Clear();
			else {
				t.phase = TouchPhase.Stationary;
				touches[0] = t;
			}
		}
	}

	public static class Screen {
		public static int width = 1080;
		public static int height = 1920;
		public static float dpi = 400f;
	}

	public static class Time {
		public static float deltaTime = 1f / 60f;
		public static float unscaledDeltaTime = 1f / 60f;
		public static float timeScale = 1f;
		public static float time;
	}
}
