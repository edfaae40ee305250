/*
 * Sets the TextMeshPro text and font on its own object from a localization key, both when the
 * object is enabled and on every LangaugeChanged event.
 */
using UnityEngine;
using TMPro;

public class Localize : MonoBehaviour {

	public string key;
	public string androidKey;

	private TextMeshProUGUI textPro;
	
	
	void OnEnable() {
		
		if (textPro == false) {
			textPro = gameObject.GetComponent<TextMeshProUGUI>();
		}
		
		// An empty key leaves the text untouched, but the font is still applied.
		if (key.Length > 0) {
			textPro.text = LocalizationManager.localize(key);
		}

		textPro.font = LocalizationManager.LocalFont;
	}
	
	// Use this for initialization
	void Awake () {
		EventManager.Instance.AddListener<GameEventType.LangaugeChanged>(OnLanguageChanged);

		// A nonempty androidKey replaces key for the life of the component.
		if (androidKey.Length > 0) {
			key = androidKey;
		}
	}

	void OnLanguageChanged(GameEventType.LangaugeChanged e){
		if (textPro == false) {
			textPro = gameObject.GetComponent<TextMeshProUGUI>();
		}
		
		if (key.Length > 0) {
			textPro.text = LocalizationManager.localize(key);
		}
		
		textPro.font = LocalizationManager.LocalFont;
	}

	void Start () {
		
	}
}
