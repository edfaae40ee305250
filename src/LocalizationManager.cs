/*
 * Keeps one persistent instance that picks a SmartLocalization language and a TextMeshPro font
 * from the device's system language, and publishes localized UI strings as static fields. Awake
 * claims the single instance, subscribes to the language manager's change event and then selects a
 * language. Each change re-reads every static string through localize, then picks LocalFont, and
 * only after both raises a LangaugeChanged event so that listeners read the updated values. The
 * static strings stay null until the change handler first runs.
 */
using UnityEngine;
using SmartLocalization;
using TMPro;

public class LocalizationManager : MonoBehaviour {

    public TMP_FontAsset ExtendedASCII;
    public TMP_FontAsset Cyrillic;
    public TMP_FontAsset SimplifiedChinese;
    public TMP_FontAsset TraditionalChinese;
    public TMP_FontAsset Japanese;
    public TMP_FontAsset Korean;

    /// <summary>
    /// Font used by every Localize component; it is set only by loadFont, which runs inside
    /// OnChangeLanguage, so it stays null until a language change has been handled.
    /// </summary>
    public static TMP_FontAsset LocalFont = null;

    public static string ErrorGooglePlay = null;
    public static string Phase = null;

    public static string OptInLine2 = null;
    public static string OptInLine4 = null;

    public static string Multiplier = null;
    public static string Version = null;

    public static string Hours = null;
    public static string Minutes = null;
    public static string Seconds = null;

    public static string Meters = null;

    public static string DoubleJump = null;
    public static string TripleJump = null;
    public static string QuadrupleJump = null;
    public static string SuperJump = null;

    public static string RemoveAllAdsFor = null;

    public static string EarnedExtraLife = null;
    public static string ASingleStar = null;
    public static string TwoStars = null;
    public static string AllThreeStars = null;
    public static string Score = null;
    public static string ToEarnNextStar = null;

    public static string NotificationNewTournament = null;
    public static string Notification1 = null;
    public static string Notification2 = null;
    public static string Notification3 = null;
    public static string Notification4 = null;

    public static string HighScoreShareClassic = null;
    public static string HighScoreShareTournament = null;

    private LanguageManager languageManager;

	
	/// <summary>
	/// First instance to wake; later copies destroy themselves in Awake so that only one subscribes
	/// to language changes.
	/// </summary>
	static private LocalizationManager instanceRef;
	
	
	public static SystemLanguage appLanguage() {
		return Application.systemLanguage;
	}
	
	
	/// <summary>
	/// Chooses a font by script: Russian gets Cyrillic, the three CJK languages get their own
	/// assets, and every other language, including plain Chinese, falls back to ExtendedASCII.
	/// </summary>
	void loadFont() {
		switch (appLanguage()) {
		case SystemLanguage.Russian:
			LocalFont = Cyrillic;
			break;
		case SystemLanguage.Japanese:
			LocalFont = Japanese;
			break;
		case SystemLanguage.ChineseSimplified:
			LocalFont = SimplifiedChinese;
			break;
		case SystemLanguage.ChineseTraditional:
			LocalFont = TraditionalChinese;
			break;
		case SystemLanguage.Korean:
			LocalFont = Korean;
			break;
		default:
			LocalFont = ExtendedASCII;
			break;
		}
	}
	
	
	/// <summary>
	/// Maps the system language to a culture code for the language manager; unmatched languages and
	/// plain Chinese load en-US.
	/// </summary>
	void loadApplicationLanguage() {
		switch (appLanguage()) {
		case SystemLanguage.Russian:
			languageManager.ChangeLanguage("ru-RU");
			break;
			
		case SystemLanguage.Japanese:
			languageManager.ChangeLanguage("ja");
			break;
			
		case SystemLanguage.ChineseSimplified:
			languageManager.ChangeLanguage("zh-CHS");
			break;
			
		case SystemLanguage.ChineseTraditional:
			languageManager.ChangeLanguage("zh-CHT");
			break;
			
		case SystemLanguage.Chinese:
			languageManager.ChangeLanguage("en-US");
			break;
			
		case SystemLanguage.Korean:
			languageManager.ChangeLanguage("ko");
			break;
			
		case SystemLanguage.Portuguese:
			// Only Brazilian Portuguese has its own culture; a pt_PT locale, for example, reports
			// Portuguese but fails this test and gets en-US.
			if(PreciseLocale.GetLanguageID()=="pt_BR")
			{
				languageManager.ChangeLanguage("pt-BR");
			}
			else
			{
				languageManager.ChangeLanguage("en-US");
			}
			break;
			
		case SystemLanguage.French:
			languageManager.ChangeLanguage("fr");
			break;
			
		case SystemLanguage.German:
			languageManager.ChangeLanguage("de");
			break;
			
		case SystemLanguage.Italian:
			languageManager.ChangeLanguage("it");
			break;
			
		case SystemLanguage.Spanish:
			languageManager.ChangeLanguage("es");
			break;
			
		default:
			languageManager.ChangeLanguage("en-US");
			break;
		}
	}
	
	void Awake() {
		
		if (instanceRef == null) {
			
			instanceRef = this;
			DontDestroyOnLoad(gameObject);
		}
		else {
			// A second copy returns here before subscribing, so the change handler is never
			// attached twice.
			DestroyImmediate(gameObject);
			return;
		}
		
		languageManager = LanguageManager.Instance;
		LanguageManager.SetDontDestroyOnLoad();
		// Subscribing before loadApplicationLanguage lets the first language change fill the
		// static strings and the font.
		languageManager.OnChangeLanguage += OnChangeLanguage;
		loadApplicationLanguage();
        
	}
	
	void Start() {
		
	}
	
	/// <summary>
	/// Looks up a key in whichever language the shared language manager currently has loaded.
	/// </summary>
	public static string localize(string str) {
		return LanguageManager.Instance.GetTextValue(str);
	}

    public static string ErrorGameCenter = null;

	void OnChangeLanguage(LanguageManager thisLanguageManager) {
		
		Debug.Log("currently loaded culture = " + thisLanguageManager.CurrentlyLoadedCulture.englishName);
		
        ErrorGameCenter = localize("ErrorGameCenter");
        ErrorGooglePlay = localize("ErrorGooglePlay");
		Phase = localize("Phase");

		OptInLine2 = localize("OptInLine2");
		OptInLine4 = localize("OptInLine4");
		
		Multiplier = localize("Multiplier");
		Version = localize("Version");

		Hours = localize("hours");
		Minutes = localize("minutes");
		Seconds = localize("seconds");

		Meters = localize("meters");

		RemoveAllAdsFor = localize("NoAdsText");

		DoubleJump = localize("DoubleJump");
		TripleJump = localize("TripleJump");
		QuadrupleJump = localize("QuadrupleJump");
		SuperJump = localize("SuperJump");

		EarnedExtraLife = localize("UseFreeLife");

		ASingleStar = localize("SingleStar");
		TwoStars = localize("TwoStars");
		AllThreeStars = localize("AllThreeStars");
		Score = localize("Score");
		ToEarnNextStar = localize("EarnNextStar");

		NotificationNewTournament = localize("NotificationNewTournament");

		Notification1 = localize("NotificationAlert1");
		Notification2 = localize("NotificationAlert2");
		Notification3 = localize("NotificationAlert3");
		Notification4 = localize("NotificationAlert4");

		HighScoreShareClassic = localize("HighScoreShare");
		HighScoreShareTournament = localize("HighScoreTournamentShare");

		// The font is chosen after the strings and before the event, so handlers such as
		// Localize.OnLanguageChanged see both the new text and the new font.
		loadFont ();

        EventManager.Instance.TriggerEvent(new GameEventType.LangaugeChanged());
		
	}
		
	void Destory(){
	}
		
	void Update() {
		
	}
}
