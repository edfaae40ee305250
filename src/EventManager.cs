using System;
using System.Collections.Generic;

/// <summary>
/// Calls every handler registered for an event's type. A handler is registered once, however often
/// it is added.
/// </summary>
public class EventManager {

	private static EventManager instance;
	private Dictionary<Type, List<Delegate>> listeners = new Dictionary<Type, List<Delegate>>();

	public static EventManager Instance {
		get {
			if (instance == null) {
				instance = new EventManager();
			}
			return instance;
		}
	}

	public void AddListener<T> (Action<T> handler) where T : GameEventType {
		List<Delegate> handlers;
		if (!listeners.TryGetValue(typeof(T), out handlers)) {
			handlers = new List<Delegate>();
			listeners[typeof(T)] = handlers;
		}
		if (!handlers.Contains(handler)) {
			handlers.Add(handler);
		}
	}

	public void TriggerEvent<T> (T e) where T : GameEventType {
		List<Delegate> handlers;
		if (!listeners.TryGetValue(typeof(T), out handlers)) {
			return;
		}
		// handlers of objects destroyed by a scene load are dropped
		handlers.RemoveAll(h => h.Target is UnityEngine.Object && !(UnityEngine.Object)h.Target);
		foreach (Action<T> handler in handlers.ToArray()) {
			handler(e);
		}
	}
}
