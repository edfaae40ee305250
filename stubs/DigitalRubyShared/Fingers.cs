// Stand-in for the Fingers gestures plug-in, the members SwipeManager calls: FingersScript feeds the
// device's touches to its gestures each frame; a swipe ends a touch that moved far and fast enough.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRubyShared {

	public enum GestureRecognizerState { Possible, Began, Executing, Ended, Failed }

	public enum SwipeGestureRecognizerDirection { Any, Left, Right, Down, Up }

	public class GestureTouch {
		public float X, Y;
	}

	public delegate void GestureRecognizerUpdated (GestureRecognizer gesture, ICollection<GestureTouch> touches);

	public class GestureRecognizer {
		public GestureRecognizerState State;
		public event GestureRecognizerUpdated Updated;

		internal virtual void Feed (Touch touch) { }

		protected void RaiseUpdated (GestureTouch touch) {
			if (Updated != null)
				Updated(this, new[] { touch });
		}
	}

	public class SwipeGestureRecognizer : GestureRecognizer {
		public float DirectionThreshold;
		/// <summary>Inches a second.</summary>
		public float MinimumSpeedUnits = 3f;
		/// <summary>Inches.</summary>
		public float MinimumDistanceUnits = 0.35f;
		public SwipeGestureRecognizerDirection EndDirection;

		Vector2 start;
		float elapsed;

		internal override void Feed (Touch touch) {
			if (touch.phase == TouchPhase.Began) {
				start = touch.position;
				elapsed = 0f;
				State = GestureRecognizerState.Possible;
				return;
			}
			elapsed += Time.deltaTime;
			if (touch.phase != TouchPhase.Ended)
				return;
			float dx = (touch.position.x - start.x) / Screen.dpi;
			float dy = (touch.position.y - start.y) / Screen.dpi;
			float distance = new Vector3(dx, dy).magnitude;
			if (distance < MinimumDistanceUnits || distance / elapsed < MinimumSpeedUnits) {
				State = GestureRecognizerState.Failed;
				return;
			}
			if (System.Math.Abs(dx) >= System.Math.Abs(dy))
				EndDirection = dx < 0 ? SwipeGestureRecognizerDirection.Left : SwipeGestureRecognizerDirection.Right;
			else
				EndDirection = dy < 0 ? SwipeGestureRecognizerDirection.Down : SwipeGestureRecognizerDirection.Up;
			State = GestureRecognizerState.Ended;
			RaiseUpdated(new GestureTouch { X = touch.position.x, Y = touch.position.y });
			State = GestureRecognizerState.Possible;
		}
	}

	public class FingersScript : MonoBehaviour {
		static FingersScript instance;
		readonly List<GestureRecognizer> gestures = new List<GestureRecognizer>();

		public static FingersScript Instance {
			get {
				if (!instance) {
					instance = new GameObject("FingersScript").AddComponent<FingersScript>();
					DontDestroyOnLoad(instance.gameObject);
				}
				return instance;
			}
		}

		public void AddGesture (GestureRecognizer gesture) { gestures.Add(gesture); }

		void Update () {
			if (Input.touchCount == 0)
				return;
			foreach (GestureRecognizer gesture in gestures.ToArray())
				gesture.Feed(Input.GetTouch(0));
		}
	}
}
