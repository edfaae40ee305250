// Stand-in for the Smart Localization plug-in's LanguageManager: loads a culture's language file
// (one key=value a line, UTF-8, from the Localization folder beside the game) and raises
// OnChangeLanguage.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SmartLocalization {

	public class SmartCultureInfo {
		public string languageCode;
		public string englishName;
	}

	public class LanguageManager : MonoBehaviour {
		static LanguageManager instance;
		Dictionary<string, string> texts = new Dictionary<string, string>();

		public event Action<LanguageManager> OnChangeLanguage;
		public SmartCultureInfo CurrentlyLoadedCulture;

		public static bool HasInstance { get { return instance; } }

		public static LanguageManager Instance {
			get {
				if (!instance)
					instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
				return instance;
			}
		}

		public static void SetDontDestroyOnLoad () { DontDestroyOnLoad(Instance.gameObject); }

		public void ChangeLanguage (string languageCode) {
			string file = Path.Combine(AppContext.BaseDirectory, "Localization", languageCode + ".txt");
			if (!File.Exists(file)) {
				Debug.LogError("LanguageManager: no language file for " + languageCode);
				return;
			}
			Dictionary<string, string> loaded = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(file)) {
				int eq = line.IndexOf('=');
				if (eq > 0)
					loaded[line.Substring(0, eq)] = line.Substring(eq + 1);
			}
			texts = loaded;
			CurrentlyLoadedCulture = new SmartCultureInfo { languageCode = languageCode, englishName = GetTextValue("LanguageName") };
			if (OnChangeLanguage != null)
				OnChangeLanguage(this);
		}

		public string GetTextValue (string key) {
			string text;
			return texts.TryGetValue(key, out text) ? text : null;
		}

		void OnDestroy () {
			if (instance == this)
				instance = null;
		}
	}
}
