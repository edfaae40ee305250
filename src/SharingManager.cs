/*
 * Runs the screenshot share flow: a share tap raises ShareButtonTapped and requests a screenshot,
 * and when it arrives the screenshot button is opened and ScreenshotTaken is raised. The static
 * text builder supplies the message to share.
 */
using UnityEngine;

using AppAdvisory.SharingSystem;

public class SharingManager : MonoBehaviour {

	void Start () {
		VSSHARE.OnScreenshotTaken += OnScreenshotTaken;
		VSSHARE.OnButtonShareIsShareWindow += OnShareWindow;
	}
	
	public void OnShareButtonTapped () {
		EventManager.Instance.TriggerEvent (new GameEventType.ShareButtonTapped ());
		VSSHARE.DOTakeScreenShot();
	}
	
	void OnShareWindow () {
		VSSHARE.DOCloseShareWindow();	
	}
	
	void OnScreenshotTaken (Texture2D tex) {
		VSSHARE.DOOpenScreenshotButton();
		EventManager.Instance.TriggerEvent (new GameEventType.ScreenshotTaken ());
	}
	
	#region static
	
	/// <summary>
	/// Needs an active object named Player. In daily mode the text shows the highest daily score,
	/// otherwise the current score.
	/// </summary>
	public static string getShareText () {
		Player player = GameObject.Find("Player").GetComponent<Player>();

        string text;
        if (GameManager.playingDaily) {
			text = string.Format (LocalizationManager.HighScoreShareTournament, player.getHighestScoreDaily().ToString());
			text += " #LeapOn link.example/leapon";
			return text;
		}
        else {
			text = string.Format (LocalizationManager.HighScoreShareClassic, player.getScore().ToString());
			text += " #LeapOn link.example/leapon";
			return text;
		}
	}


	#endregion static
}
