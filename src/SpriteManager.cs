/*
 * Exposes, through the static Instance set in Awake, the icon sprites of the most recently woken
 * instance.
 */
using UnityEngine;

public class SpriteManager : MonoBehaviour {

	public static SpriteManager Instance;

	public Sprite leaderboardIcon_android;
	public Sprite achievementIcon_android;
	public Sprite SoundIconOn;
	public Sprite SoundIconOff;
	public Sprite MusicIconOn;
	public Sprite MusicIconOff;

	void Awake () {
		Instance = this;
	}
}
