using UnityEngine;

/// <summary>
/// The game's state that the other scripts read, and the Play and Daily buttons that start a run.
/// </summary>
public class GameManager : MonoBehaviour {

	public static bool playingDaily = false;
	public static bool dailyLocked = true;
	public static bool tutorialMode = false;
	private static bool mainMenu = true;

	public static bool inMainMenu () {
		return mainMenu;
	}

	public static bool tutorialModeOn () {
		return tutorialMode;
	}

	void Awake () {
		mainMenu = true;
		// Player clears this once a normal best reaches gold
		dailyLocked = EncryptedPlayerPrefs.GetInt("dailyLocked", 1) != 0;
	}

	public void OnPlayPressed () {
		startRun(false);
	}

	public void OnDailyPressed () {
		if (dailyLocked) {
			Debug.Log("daily tournament is locked");
			return;
		}
		startRun(true);
	}

	void startRun (bool daily) {
		mainMenu = false;
		playingDaily = daily;
		EventManager.Instance.TriggerEvent(new GameEventType.TappedToStart());
		EventManager.Instance.TriggerEvent(new GameEventType.GameStartedEvent());
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			EventManager.Instance.TriggerEvent(new GameEventType.BackButtonPressed());
		}
	}

	void OnApplicationQuit () {
		EventManager.Instance.TriggerEvent(new GameEventType.QuitGame());
	}
}
