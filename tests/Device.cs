using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the device for the tests: each launch starts like a fresh process, builds the example's
/// scene, and records what the stand-ins print.
/// </summary>
public static class Device {

	static readonly Assembly[] assemblies = { typeof(Player).Assembly, typeof(Engine).Assembly, typeof(Scene).Assembly };
	static StringWriter output;

	public static string Shown { get { return output.ToString(); } }

	static List<(FieldInfo field, object value)> initial;

	/// <summary>Statics go back to the values the runtime first gave them; objects and collections
	/// among them are made anew. Stored PlayerPrefs are kept only when given.</summary>
	public static void Launch (string culture = "en-US", Dictionary<string, string> storedPrefs = null) {
		if (initial == null) {
			initial = new List<(FieldInfo, object)>();
			foreach (Assembly assembly in assemblies)
				foreach (Type type in assembly.GetTypes())
					if (!type.Name.Contains('<') && !type.IsGenericTypeDefinition) {
						RuntimeHelpers.RunClassConstructor(type.TypeHandle);
						foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (!f.IsLiteral && !f.IsInitOnly)
								initial.Add((f, f.GetValue(null)));
					}
		}
		foreach ((FieldInfo field, object value) in initial) {
			bool fresh = value != null && !(value is string) && !(value is Delegate) && !value.GetType().IsValueType
				&& value.GetType().GetConstructor(Type.EmptyTypes) != null;
			field.SetValue(null, fresh ? Activator.CreateInstance(value.GetType()) : value);
		}
		if (storedPrefs != null)
			foreach (KeyValuePair<string, string> pair in storedPrefs)
				PlayerPrefs.SetString(pair.Key, pair.Value);
		CultureInfo.CurrentUICulture = new CultureInfo(culture);
		output = new StringWriter();
		Console.SetOut(output);
		Scene.Build();
	}

	/// <summary>Quits as the device does, then launches again with the stored PlayerPrefs.</summary>
	public static void Relaunch () {
		Application.Quit();
		var stored = new Dictionary<string, string>((Dictionary<string, string>)typeof(PlayerPrefs).GetField("values", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
		Launch(CultureInfo.CurrentUICulture.Name, stored);
	}

	public static void Frames (int count) {
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	/// <summary>Collects every event of type T raised from now on.</summary>
	public static List<T> Listen<T> () where T : GameEventType {
		List<T> raised = new List<T>();
		EventManager.Instance.AddListener<T>(e => raised.Add(e));
		return raised;
	}

	public static T Find<T> (string name) where T : class {
		return GameObject.Find(name).GetComponent<T>();
	}
}
