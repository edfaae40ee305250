/*
 * Builds the game's scene in code before any frame runs. Root makes each top-level object inactive
 * and adds it to roots. Child and SpriteChild hang objects under a parent, and Button and OnRing
 * wrap setups used more than once. Build creates the managers first, then the camera, the ring,
 * the player and its parts, the ring objects, the settings menu, the labels and the main buttons,
 * setting their fields and click handlers. Only at the end does it activate every root, so each
 * Awake sees its fields already set. Tap clicks a named button that is active.
 */
using System.Collections.Generic;
using SmartLocalization.Editor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene the scripts expect, as a scene file would: every object is made and its
/// inspector fields set before the objects wake, the managers first.
/// </summary>
public static class Scene {

	/// <summary>
	/// These are the top-level objects made by the current Build. Build replaces the list and Root
	/// adds to it, so Root only works once Build has started; before that the list is null.
	/// </summary>
	static List<GameObject> roots;

	/// <summary>
	/// The object is made inactive so that none of its components wake before Build's final loop
	/// activates it.
	/// </summary>
	static GameObject Root (string name) {
		GameObject go = new GameObject(name);
		go.SetActive(false);
		roots.Add(go);
		return go;
	}

	/// <summary>
	/// Children are not added to roots. They stay active themselves and come alive when their root
	/// is activated.
	/// </summary>
	static GameObject Child (string name, GameObject parent) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// The SpriteRenderer gets a new, empty Sprite, so fields that read the renderer's sprite find
	/// an object.
	/// </summary>
	static GameObject SpriteChild (string name, GameObject parent) {
		GameObject go = Child(name, parent);
		go.AddComponent<SpriteRenderer>().sprite = new Sprite();
		return go;
	}

	/// <summary>
	/// With a null parent the button becomes a root and waits for activation like the others. The
	/// given action is the one Tap later invokes.
	/// </summary>
	static Button Button (string name, GameObject parent, UnityEngine.Events.UnityAction onClick) {
		GameObject go = parent == null ? Root(name) : Child(name, parent);
		go.AddComponent<Image>();
		Button button = go.AddComponent<Button>();
		button.onClick.AddListener(onClick);
		return button;
	}

	/// <summary>
	/// The angle is in degrees, measured clockwise from straight up around the origin. With radius
	/// 8, angle 0 gives (0, 8) and angle 90 gives (8, 0).
	/// </summary>
	static GameObject OnRing (string name, string tag, float angle, float radius) {
		GameObject go = Root(name);
		go.tag = tag;
		go.transform.position = new Vector3(Mathf.Sin(angle * Mathf.Deg2Rad) * radius, Mathf.Cos(angle * Mathf.Deg2Rad) * radius);
		go.AddComponent<SpriteRenderer>().sprite = new Sprite();
		go.AddComponent<CircleCollider2D>();
		return go;
	}

	public static void Build () {
		roots = new List<GameObject>();

		GameManager gameManager = Root("GameManager").AddComponent<GameManager>();

		LocalizationManager localization = Root("LocalizationManager").AddComponent<LocalizationManager>();
		// The six fonts are new, empty assets, told apart only by their names.
		localization.ExtendedASCII = new TMP_FontAsset { name = "ExtendedASCII" };
		localization.Cyrillic = new TMP_FontAsset { name = "Cyrillic" };
		localization.SimplifiedChinese = new TMP_FontAsset { name = "SimplifiedChinese" };
		localization.TraditionalChinese = new TMP_FontAsset { name = "TraditionalChinese" };
		localization.Japanese = new TMP_FontAsset { name = "Japanese" };
		localization.Korean = new TMP_FontAsset { name = "Korean" };

		SpriteManager sprites = Root("SpriteManager").AddComponent<SpriteManager>();
		sprites.leaderboardIcon_android = new Sprite();
		sprites.achievementIcon_android = new Sprite();
		sprites.SoundIconOn = new Sprite();
		sprites.SoundIconOff = new Sprite();
		sprites.MusicIconOn = new Sprite();
		sprites.MusicIconOff = new Sprite();

		Root("AnalyticsManager").AddComponent<AnalyticsManager>();
		GameObject audio = Root("AudioGameObject");
		// The music AudioSource sits on the same object as the AudioManager that plays it.
		audio.AddComponent<AudioManager>().music = audio.AddComponent<AudioSource>();
		Root("PlayFabManager").AddComponent<PlayFabManager>();
		Root("AdManager").AddComponent<AdManager>();
		Root("SwipeManager").AddComponent<SwipeManager>();
		SharingManager sharing = Root("SharingManager").AddComponent<SharingManager>();

		GameObject camera = Root("Main Camera");
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<CameraLogic>();
		CirclePath ring = Root("CirclePath").AddComponent<CirclePath>();
		Root("PlayerExplosion").AddComponent<ParticleSystem>();
		Root("InvinciblePS").AddComponent<ParticleSystem>();

		GameObject playerGO = Root("Player");
		playerGO.tag = "Player";
		// The player starts 12 units above the top of the ring. With CirclePath's default radius
		// of 8, that is (0, 20).
		playerGO.transform.position = new Vector3(0, ring.radius + 12);
		Player player = playerGO.AddComponent<Player>();
		playerGO.AddComponent<Rigidbody2D>();
		playerGO.AddComponent<CircleCollider2D>();
		playerGO.AddComponent<TrailRenderer>();
		player.leftEye = Child("LeftEye", playerGO);
		player.leftEye.AddComponent<EyeMovement>();
		player.rightEye = Child("RightEye", playerGO);
		player.rightEye.AddComponent<EyeMovement>();
		player.mouth = Child("Mouth", playerGO);
		player.spawnParticles = Child("SpawnParticles", playerGO).AddComponent<ParticleSystem>();
		player.playerSpriteGO = SpriteChild("PlayerSprite", playerGO);
		player.spikes = SpriteChild("Spikes", playerGO);
		player.spikesOutline = SpriteChild("SpikesOutline", playerGO);
		player.playerOutline = SpriteChild("PlayerOutline", playerGO);
		player.HandsAndFeet = Child("HandsAndFeet", playerGO);
		player.outlineSpinner = SpriteChild("OutlineSpinner", playerGO);
		player.comboText = Child("ComboText", playerGO);
		player.comboSquare = Child("ComboSquare", playerGO).AddComponent<ComboSquare>();

		// on the ring, in the player's path: a plain obstacle, a pickup, then a super-black obstacle
		OnRing("Obstacle", "Obstacle", 200f, ring.radius).AddComponent<Obstacle>();
		OnRing("Pickup", "Pickup", 40f, ring.radius).AddComponent<Pickup>();
		// This one also carries the Obstacle tag, so isSuperBlack, set here before activation, is
		// the only thing that tells it apart.
		OnRing("SuperBlackObstacle", "Obstacle", 330f, ring.radius).AddComponent<Obstacle>().isSuperBlack = true;

		GameObject menu = Root("SettingsMenu");
		SettingsMenuLogic settings = menu.AddComponent<SettingsMenuLogic>();
		settings.panelDialog = Child("PanelDialog", menu);
		settings.panelDialog.AddComponent<RectTransform>();
		GameObject panel = settings.panelDialog;
		settings.VersionText = Child("VersionText", panel).AddComponent<TextMeshProUGUI>();
		settings.NotAuthDialog = Child("NotAuthDialog", menu);
		// NotAuthDialog and loadingIcons are switched off themselves, so they stay hidden when the
		// menu root is activated.
		settings.NotAuthDialog.SetActive(false);
		// The Leaderboard and Achievements buttons get empty handlers, so clicking them does
		// nothing.
		settings.leaderboardButton = Button("Leaderboard", panel, delegate { });
		settings.leaderboardImage = settings.leaderboardButton.GetComponent<Image>();
		settings.achievementButton = Button("Achievements", panel, delegate { });
		settings.achievementImage = settings.achievementButton.GetComponent<Image>();
		settings.loadingIcons = Child("LoadingIcons", panel);
		settings.loadingIcons.SetActive(false);
		Child("SoundIcon", panel).AddComponent<Image>();
		Child("MusicIcon", panel).AddComponent<Image>();
		Button("Exit", panel, settings.OnExitPressed);
		Button("Restore", panel, settings.OnRestorePurchasesPressed);
		Button("NoAds", panel, settings.OnNoAdsPressed);
		Button("Rate", panel, settings.OnRatePressed);
		Button("Facebook", panel, settings.OnFacebookPressed);
		Button("Twitter", panel, settings.OnTwitterPressed);
		Button("Website", panel, settings.OnWebsitePressed);
		Button("MoreGames", panel, settings.OnZalmevelPressed);

		GameObject scoreLabel = Root("ScoreLabel");
		scoreLabel.AddComponent<TextMeshProUGUI>().text = "Score";
		Localize localize = scoreLabel.AddComponent<Localize>();
		localize.key = "Score";
		localize.androidKey = "";
		GameObject versionLabel = Root("VersionLabel");
		versionLabel.AddComponent<Text>();
		versionLabel.AddComponent<LocalizedText>().localizedKey = "Version";

		// The four main buttons are roots with unique names, so Tap can find each of them by name
		// once they are active.
		Button("Play", null, gameManager.OnPlayPressed);
		Button("Daily", null, gameManager.OnDailyPressed);
		Button("Settings", null, settings.OnSettingsButtonPressed);
		Button("Share", null, sharing.OnShareButtonTapped);

		// Activation follows creation order, so the managers wake before the player, the menu and
		// the buttons that use them.
		foreach (GameObject go in roots) {
			go.SetActive(true);
		}
	}

	/// <summary>
	/// Clicks the scene's button of that name, while it is shown and interactable.
	/// </summary>
	public static void Tap (string name) {
		// GameObject.Find only returns active objects. A hidden or unknown name, a missing Button
		// or a button that is not interactable is skipped without an error.
		GameObject go = GameObject.Find(name);
		Button button = go == null ? null : go.GetComponent<Button>();
		if (button != null && button.interactable) {
			button.onClick.Invoke();
		}
	}
}
