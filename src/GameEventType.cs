/*
 * Declares the game's events as subclasses nested in one base type. EventManager stores handlers
 * under the type named at the call, so an event reaches only the handlers added for that exact
 * subclass. Types with no fields are plain signals. The others carry values that their constructor
 * sets once.
 */
using UnityEngine;

/// <summary>
/// The game's events; each nested type is one event, raised through EventManager.
/// </summary>
public class GameEventType {

	public class LangaugeChanged : GameEventType { }
	public class ShareButtonTapped : GameEventType { }
	public class ScreenshotTaken : GameEventType { }
	public class MoreGamesTapped : GameEventType { }
	/// <summary>
	/// GameManager raises this on each frame in which Escape goes down.
	/// </summary>
	public class BackButtonPressed : GameEventType { }
	public class SettingsMenuClosed : GameEventType { }
	/// <summary>
	/// When a run starts, GameManager raises TappedToStart first and then this event.
	/// </summary>
	public class GameStartedEvent : GameEventType { }
	/// <summary>
	/// GameManager raises this from OnApplicationQuit.
	/// </summary>
	public class QuitGame : GameEventType { }
	public class EarnedExtraLife : GameEventType { }
	public class VideoSuccess : GameEventType { }
	public class OptedIn : GameEventType { }
	public class OptedOut : GameEventType { }
	public class TappedToStart : GameEventType { }
	public class FinishedComboEvent : GameEventType { }
	public class NewHighScoreReachedEvent : GameEventType { }
	public class BeatFarthestDistance : GameEventType { }

	/// <summary>
	/// Carries the SwipeDirection of a swipe.
	/// </summary>
	public class TouchSwipe : GameEventType {
		public SwipeDirection direction;
		public TouchSwipe (SwipeDirection direction) { this.direction = direction; }
	}

	public class PlayerTriggeredSignInAttempt : GameEventType {
		public bool signInFinishedProcessing;
		public PlayerTriggeredSignInAttempt (bool signInFinishedProcessing) { this.signInFinishedProcessing = signInFinishedProcessing; }
	}

	/// <summary>
	/// Carries three flags about a death, in constructor order: possibleRevival, choseSkull and
	/// quitWhilePlaying.
	/// </summary>
	public class PlayerDiedEvent : GameEventType {
		public bool possibleRevival;
		public bool choseSkull;
		public bool quitWhilePlaying;
		public PlayerDiedEvent (bool possibleRevival, bool choseSkull, bool quitWhilePlaying) {
			this.possibleRevival = possibleRevival;
			this.choseSkull = choseSkull;
			this.quitWhilePlaying = quitWhilePlaying;
		}
	}

	public class SeedRecievedFromServer : GameEventType {
		public int seed;
		public SeedRecievedFromServer (int seed) { this.seed = seed; }
	}

	public class RetrievedPlayerRank : GameEventType {
		public bool isCurrentVersion;
		public RetrievedPlayerRank (bool isCurrentVersion) { this.isCurrentVersion = isCurrentVersion; }
	}

	public class RefreshedLeaderboard : GameEventType {
		public bool success;
		public RefreshedLeaderboard (bool success) { this.success = success; }
	}

	public class AdShown : GameEventType {
		public bool isRewardVideo;
		public AdShown (bool isRewardVideo) { this.isRewardVideo = isRewardVideo; }
	}

	public class ReviewDialogTriggeredAttempt : GameEventType {
		public bool wasFirstTime;
		public ReviewDialogTriggeredAttempt (bool wasFirstTime) { this.wasFirstTime = wasFirstTime; }
	}

	public class VideoFailure : GameEventType {
		public bool SDKFailure;
		public VideoFailure (bool SDKFailure) { this.SDKFailure = SDKFailure; }
	}

	public class NewLevelReached : GameEventType {
		public int levelNumber;
		public NewLevelReached (int levelNumber) { this.levelNumber = levelNumber; }
	}

	/// <summary>
	/// JumpPickup raises this with bonus set to true when a new jump starts while jumpVel is still
	/// positive, that is, while the player is still rising.
	/// </summary>
	public class JumpStarted : GameEventType {
		public bool bonus;
		public JumpStarted (bool bonus) { this.bonus = bonus; }
	}

	/// <summary>
	/// Carries the multiplier in effect when a loop is completed.
	/// </summary>
	public class CompletedLoopEvent : GameEventType {
		public int multiplier;
		public CompletedLoopEvent (int multiplier) { this.multiplier = multiplier; }
	}

	public class HitObstacleEvent : GameEventType {
		public bool black;
		public bool special;
		public HitObstacleEvent (bool black, bool special) {
			this.black = black;
			this.special = special;
		}
	}

	/// <summary>
	/// Carries the combo count, the place where it happened and the points it gave.
	/// </summary>
	public class AddedComboEvent : GameEventType {
		public int combo;
		public Vector3 position;
		public int points;
		public AddedComboEvent (int combo, Vector3 position, int points) {
			this.combo = combo;
			this.position = position;
			this.points = points;
		}
	}
}
