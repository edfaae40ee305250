using UnityEngine;

public class AudioManager : MonoBehaviour {

	public AudioSource music;

	public void pauseMusic () {
		music.Pause();
	}

	/// <summary>
	/// The music plays on only while the stored "music" setting is on.
	/// </summary>
	public void resumeMusic () {
		if (PlayerPrefsExt.GetBool("music", true)) {
			music.Play();
		}
	}
}
