// Stand-in for Unity's Application, Debug, PlayerPrefs, SystemInfo, RemoteSettings and Handheld,
// as a device would answer them. Nothing here reaches a network.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine {

	public enum RuntimePlatform { OSXEditor, Android, IPhonePlayer }

	public enum SystemLanguage {
		Chinese, ChineseSimplified, ChineseTraditional, English, French, German, Italian, Japanese,
		Korean, Portuguese, Russian, Spanish, Unknown
	}

	public static class Application {
		public static int targetFrameRate = -1;
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static string version {
			get { return Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3) ?? "1.0.0"; }
		}
		public static string persistentDataPath { get { return AppContext.BaseDirectory; } }

		/// <summary>The device's language, from the process's UI culture (LANG).</summary>
		public static SystemLanguage systemLanguage {
			get {
				CultureInfo culture = CultureInfo.CurrentUICulture;
				string name = culture.Name;
				if (name == "zh-Hans" || name == "zh-CN" || name == "zh-SG")
					return SystemLanguage.ChineseSimplified;
				if (name.StartsWith("zh-"))
					return SystemLanguage.ChineseTraditional;
				while (!culture.IsNeutralCulture && !culture.Parent.Equals(CultureInfo.InvariantCulture))
					culture = culture.Parent;
				SystemLanguage language;
				return Enum.TryParse(culture.EnglishName, out language) ? language : SystemLanguage.Unknown;
			}
		}

		public static void OpenURL (string url) { Console.WriteLine("[browser] opens " + url); }

		public static void Quit () { Engine.Quit(); }
	}

	public static class Debug {
		public static bool isDebugBuild { get { return false; } }
		public static void Log (object message) { Console.WriteLine(message); }
		public static void LogError (object message) { Console.Error.WriteLine(message); }
	}

	/// <summary>In memory; read from the device's file at first use, written by Save.</summary>
	public static class PlayerPrefs {
		static string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		static Dictionary<string, string> values = Load();

		static Dictionary<string, string> Load () {
			Dictionary<string, string> loaded = new Dictionary<string, string>();
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file)) {
					int tab = line.IndexOf('\t');
					if (tab > 0)
						loaded[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			return loaded;
		}

		public static void Save () {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
				lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(file, lines);
		}

		public static bool HasKey (string key) { return values.ContainsKey(key); }
		public static void DeleteAll () { values.Clear(); }
		public static void SetString (string key, string value) { values[key] = value; }
		public static string GetString (string key, string defaultValue = "") {
			string value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}
		public static void SetInt (string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static int GetInt (string key, int defaultValue = 0) {
			int value;
			return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}
		public static void SetFloat (string key, float value) { values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static float GetFloat (string key, float defaultValue = 0f) {
			float value;
			return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}
	}

	public static class SystemInfo {
		/// <summary>Stable for this machine.</summary>
		public static string deviceUniqueIdentifier {
			get { return Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
		}
	}

	/// <summary>No remote settings reach this device: a key nothing set is false.</summary>
	public static class RemoteSettings {
		public static bool GetBool (string key) { return false; }
	}

	public static class Handheld {
		public static void StartActivityIndicator () { Console.WriteLine("[device] shows the activity indicator"); }
	}
}
