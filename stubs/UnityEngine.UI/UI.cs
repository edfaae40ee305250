// Stand-in for Unity's UI: Text, Image and Button with its onClick event, and the event system's
// namespace.
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction ();

	public class UnityEvent {
		readonly List<UnityAction> actions = new List<UnityAction>();
		public void AddListener (UnityAction action) { actions.Add(action); }
		public void Invoke () {
			foreach (UnityAction action in actions.ToArray())
				action();
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Button : Behaviour {
		public bool interactable = true;
		public readonly Events.UnityEvent onClick = new Events.UnityEvent();
	}
}

namespace UnityEngine.EventSystems {
	/// <summary>The scripts only name this namespace.</summary>
	public class EventSystem : Behaviour {
	}
}
