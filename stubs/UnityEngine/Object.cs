// Stand-in for Unity's Object, GameObject, Component, Behaviour, MonoBehaviour and Transform:
// the hierarchy, activation, components and the destroyed-is-null rule.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		public static bool operator == (Object a, Object b) {
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !(o is null) && !o.destroyed; }
		public override bool Equals (object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode () { return base.GetHashCode(); }

		public static void Destroy (Object o) { Engine.destroyQueue.Add(o); }
		public static void DestroyImmediate (Object o) { Engine.DestroyNow(o); }
		public static void DontDestroyOnLoad (Object o) {
			GameObject go = o is Component ? ((Component)o).gameObject : (GameObject)o;
			go.transform.root.gameObject.kept = true;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;

		public GameObject (string name = "GameObject") {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			if (active == value || destroyed)
				return;
			bool before = activeInHierarchy;
			active = value;
			if (before != activeInHierarchy)
				Engine.Activate(this, value);
		}

		public bool CompareTag (string t) { return tag == t; }

		public T AddComponent<T> () where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			// The component copies the object's name once, so a later rename leaves it stale,
			// unlike Unity, where a component's name is always its game object's.
			c.name = name;
			components.Add(c);
			if (activeInHierarchy)
				Engine.Wake(c);
			return c;
		}

		public T GetComponent<T> () where T : class {
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					return c as T;
			return null;
		}

		public static GameObject Find (string name) {
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awoken, started;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T>(); }
		public bool CompareTag (string t) { return gameObject.CompareTag(t); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine (IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.Step(c);
			return c;
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
	}

	public class Transform : Component {
		/// <summary>
		/// position is a plain field with no link to the parent, unlike Unity, where a child's
		/// world position moves with its parent.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }
		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
	}

	/// <summary>
	/// RectTransform derives from Component here, beside the plain Transform, unlike Unity, where
	/// it derives from Transform and replaces it.
	/// </summary>
	public class RectTransform : Component {
		public Vector2 offsetMin;
		public Vector2 offsetMax;
		public Vector2 anchoredPosition;
	}
}
