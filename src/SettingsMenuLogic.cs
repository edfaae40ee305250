/*
 * Drives the settings menu: it sizes its dialog to the screen shape, shows the saved sound and
 * music states, gates the leaderboard and achievement buttons on sign-in progress, and forwards
 * other taps to purchase, sharing and link handlers. Awake registers close and sign-in listeners
 * and hides the menu, and Start adds the back-button listener. Exit and back both raise
 * SettingsMenuClosed and animate the menu away, and that event also hides the not-signed-in
 * dialog.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using TMPro;



public class SettingsMenuLogic : MonoBehaviour {

	public GameObject panelDialog;
	public TextMeshProUGUI VersionText;
	public GameObject NotAuthDialog;

	public Image leaderboardImage;
	public Image achievementImage;
	public Button leaderboardButton;
	public Button achievementButton;

	public GameObject loadingIcons;

    public void OnZalmevelPressed () {
		EventManager.Instance.TriggerEvent(new GameEventType.MoreGamesTapped());
		NoodleNewsClient.ShowMoreGames();
	}

	void Start () {
		// Only the android icon variants are assigned here.
		leaderboardImage.sprite = SpriteManager.Instance.leaderboardIcon_android;
		achievementImage.sprite = SpriteManager.Instance.achievementIcon_android;

		// Registered in Start rather than Awake, so back presses are not handled before Start has
		// run.
		EventManager.Instance.AddListener <GameEventType.BackButtonPressed> (OnBackButtonPressed);

		// Width over height, clamped to 0.55–0.75: a 720x1280 screen gives 0.5625 and is kept,
		// 1125x2436 (about 0.46) becomes 0.55, and 1920x1080 (about 1.78) becomes 0.75.
		float aspectRatio = (float) Screen.width / (float) Screen.height;
		if (aspectRatio > 0.75f)
			aspectRatio = 0.75f;
		else if (aspectRatio < 0.55f)
			aspectRatio = 0.55f;

		
		Debug.Log ("aspect ratio = " + aspectRatio);
		
		
		RectTransform panelDialogRectTransform = panelDialog.GetComponent <RectTransform> ();
		float yDelta = ExtensionMethods.convertToRange(aspectRatio, .55f, 0.75f, 230f, 150f);
		Debug.Log ("offset height = " + yDelta);
		// The bottom inset is yDelta and the top offset is -yDelta, so the dialog is inset by the
		// same amount top and bottom while its horizontal offsets are kept.
		panelDialogRectTransform.offsetMin = new Vector2 (panelDialogRectTransform.offsetMin.x, yDelta);
		panelDialogRectTransform.offsetMax = new Vector2 (panelDialogRectTransform.offsetMax.x, -yDelta);
		// Zeroing the anchored position puts the dialog back on its anchors after the insets
		// change.
		panelDialogRectTransform.anchoredPosition = new Vector2 (0, 0);
	}
	
	/// <summary>
	/// Back closes the open menu the same way the exit button does.
	/// </summary>
	void OnBackButtonPressed (GameEventType.BackButtonPressed e) {
		// The back event can arrive while the menu is hidden; without this check it would close an
		// unopened menu and raise a spurious close event.
		if (!gameObject.activeInHierarchy)
			return;
		EventManager.Instance.TriggerEvent(new GameEventType.SettingsMenuClosed());
		gameObject.DisableWithAnimation();
	}

	void Awake () {
		EventManager.Instance.AddListener <GameEventType.SettingsMenuClosed> (OnSettingsMenuClosed);
		EventManager.Instance.AddListener <GameEventType.PlayerTriggeredSignInAttempt> (OnPlayerAttemptSignIn);

		// The listeners above are added before the menu is hidden, so they keep working while it
		// is inactive.
		gameObject.SetActive(false);
	}

	void OnSettingsMenuClosed (GameEventType.SettingsMenuClosed e) {
		if (NotAuthDialog.activeInHierarchy)
			NotAuthDialog.DisableWithAnimation();
	}




	public void OnSettingsButtonPressed () {
        gameObject.EnableWithAnimation(true, 1);
        VersionText.text = LocalizationManager.Version + " " + Application.version;

		// Both settings count as on when nothing has been saved yet.
		bool sound = PlayerPrefsExt.GetBool("sound", true);
		bool music = PlayerPrefsExt.GetBool("music", true);

		// GameObject.Find looks the icons up by name on every open and returns only active
		// objects.
		if(sound)
			GameObject.Find("SoundIcon").GetComponent<Image>().sprite = SpriteManager.Instance.SoundIconOn;
		else
			GameObject.Find("SoundIcon").GetComponent<Image>().sprite = SpriteManager.Instance.SoundIconOff;
		if(music)
			GameObject.Find("MusicIcon").GetComponent<Image>().sprite = SpriteManager.Instance.MusicIconOn;
		else
			GameObject.Find("MusicIcon").GetComponent<Image>().sprite = SpriteManager.Instance.MusicIconOff;
	}

	public void OnRestorePurchasesPressed () {
		Purchaser.Restore();
	}

    public void OnNoAdsPressed() {
        Purchaser.RemoveAds();
    }
	
	public void OnRatePressed () {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.leapon");
	}
	
	public void OnFacebookPressed () {
		SocialManager.StartActivityIndicator();
		Application.OpenURL("https://www.facebook.com/examplestudio");
	}
	public void OnTwitterPressed () {
		SocialManager.StartActivityIndicator();
		Application.OpenURL("https://twitter.com/ExampleStudio");
    }
    public void OnWebsitePressed() {
        SocialManager.StartActivityIndicator();
        Application.OpenURL("http://www.studio.example");
    }
    public void OnExitPressed () {
		EventManager.Instance.TriggerEvent(new GameEventType.SettingsMenuClosed());
		gameObject.DisableWithAnimation();
	}




	public void OnPlayerAttemptSignIn (GameEventType.PlayerTriggeredSignInAttempt e) {
		// Until sign-in has finished, both buttons are disabled and dimmed to half alpha with the
		// loading icons shown; once it has finished, they are re-enabled at full alpha and the
		// icons are hidden.
		if (e.signInFinishedProcessing) {
			leaderboardButton.interactable = true;
			achievementButton.interactable = true;
			leaderboardImage.color = new Color (1, 1, 1, 1);
			achievementImage.color = new Color (1, 1, 1, 1);
			loadingIcons.SetActive(false);
		} else {
			leaderboardButton.interactable = false;
			achievementButton.interactable = false;
			leaderboardImage.color = new Color (1, 1, 1, .5f);
			achievementImage.color = new Color (1, 1, 1, .5f);
			loadingIcons.SetActive(true);
		}
	}


	void Update () {
	}
}
