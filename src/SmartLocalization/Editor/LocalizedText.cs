using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
	/// <summary>
	/// Loads localized text and places it in the Text component.
	/// </summary>
  [RequireComponent(typeof(Text))]
	public class LocalizedText : MonoBehaviour
	{
    private Text textObject;
    public string localizedKey = "INSERT_KEY_HERE";
		// Use this for initialization.
		void Start()
    {
      textObject = GetComponent<Text>();
      LanguageManager languageManager = LanguageManager.Instance;
      languageManager.OnChangeLanguage += OnChangeLanguage;
      // Called once directly so the text is filled before any language change occurs.
      OnChangeLanguage(languageManager);
    }

    void OnDestroy()
    {
      // The handler is only removed while a manager still exists, for example during scene
      // teardown.
      if (LanguageManager.HasInstance)
        LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
    }

    void OnChangeLanguage(LanguageManager languageManager)
    {
      textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
    }

	} // class LocalizedText
} // namespace SmartLocalization.Editor
