/*
 * Checks localization under different device cultures: which language and font are loaded, what
 * the scene's labels show, how labels follow a language change, and how the Localize component
 * picks its key. Label builds a stand-alone label for the last of these.
 */
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests {

	/// <summary>
	/// The object starts inactive so neither component wakes before its text and keys are set:
	/// AddComponent wakes a component only on an active object, and SetActive(true) at the end
	/// activates both together.
	/// </summary>
	static TextMeshProUGUI Label (string key, string androidKey, string text) {
		GameObject go = new GameObject("Label");
		go.SetActive(false);
		TextMeshProUGUI label = go.AddComponent<TextMeshProUGUI>();
		label.text = text;
		Localize localize = go.AddComponent<Localize>();
		localize.key = key;
		localize.androidKey = androidKey;
		go.SetActive(true);
		return label;
	}

	[Fact]
	public void StartsInTheDevicesLanguage () {
		Device.Launch("ru-RU");
		Device.Frames(1);
		Assert.Contains("currently loaded culture = Russian (Russia)", Device.Shown);
		Assert.Equal("Очки", LocalizationManager.Score);
		Assert.Equal("Я набрал {0} очков! Сможешь больше?", LocalizationManager.HighScoreShareClassic);
		TextMeshProUGUI label = Device.Find<TextMeshProUGUI>("ScoreLabel");
		Assert.Equal("Очки", label.text);
		Assert.Equal("Cyrillic", label.font.name);
		Assert.Equal("Версия", Device.Find<Text>("VersionLabel").text);
	}

	/// <summary>
	/// pt-PT, bare zh and nl-NL must fall back to English (United States), while pt-BR and zh-TW
	/// get their own culture and zh-TW its own font.
	/// </summary>
	[Theory]
	[InlineData("pt-BR", "Portuguese (Brazil)", "ExtendedASCII")]
	[InlineData("pt-PT", "English (United States)", "ExtendedASCII")]
	[InlineData("zh", "English (United States)", "ExtendedASCII")]
	[InlineData("zh-TW", "Chinese (Traditional)", "TraditionalChinese")]
	[InlineData("nl-NL", "English (United States)", "ExtendedASCII")]
	public void PicksTheCultureAndFontFromTheDevice (string culture, string loaded, string font) {
		Device.Launch(culture);
		// No frame runs here: culture and font are checked straight after Launch.
		Assert.Equal(loaded, LanguageManager.Instance.CurrentlyLoadedCulture.englishName);
		Assert.Equal(font, LocalizationManager.LocalFont.name);
	}

	[Fact]
	public void ALanguageChangeUpdatesTheLabelsThatStillListen () {
		Device.Launch();
		Device.Frames(1);
		Text kept = Device.Find<Text>("VersionLabel");
		LanguageManager.Instance.ChangeLanguage("es");
		Assert.Equal("Puntos", Device.Find<TextMeshProUGUI>("ScoreLabel").text);
		Assert.Equal("Versión", kept.text);
		// A label destroyed at once must keep its Spanish text after the switch to Italian, while
		// the live score label changes.
		Object.DestroyImmediate(kept.gameObject);
		LanguageManager.Instance.ChangeLanguage("it");
		Assert.Equal("Versión", kept.text);
		Assert.Equal("Punteggio", Device.Find<TextMeshProUGUI>("ScoreLabel").text);
	}

	[Fact]
	public void AnAndroidKeyReplacesTheKeyAndAnEmptyKeyKeepsTheText () {
		Device.Launch("ja-JP");
		// With both keys set the label shows the Version text in Japanese, so the android key
		// wins; with both empty the given text stays, though the font still becomes the device's.
		Assert.Equal("バージョン", Label("Score", "Version", "").text);
		TextMeshProUGUI own = Label("", "", "mine");
		Assert.Equal("mine", own.text);
		Assert.Equal("Japanese", own.font.name);
	}

}
