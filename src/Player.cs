/*
 * Moves the player around a circle and decides what each collision does, keeping per-run score and
 * persisted records. Start must run first: it resets run state, looks up scene objects by name,
 * loads saved records from EncryptedPlayerPrefs and registers the event listeners. Each frame,
 * Update eases the squash, stretch and fade effects, counts down revival invincibility and calls
 * updatePlayerPositionWithRotation. That method turns input into angular velocity and places the
 * player at radius CirclePath radius plus jumpModifier. OnTriggerEnter2D either survives a hit
 * (exploding the obstacle and raising events) or leads to setPlayerDead, which saves records and
 * raises PlayerDiedEvent. Normal and daily modes score differently.
 */
using System;
using System.Collections;
using UnityEngine;


public class Player : MonoBehaviour {

	/// <summary>
	/// In daily mode, angular travel is turned into score at this rate, so one full 360 degree turn
	/// adds 50 points.
	/// </summary>
	public const int SCORE_PER_LOOP 	= 50;
	/// <summary>
	/// These thresholds are compared with the daily tournament best in calculateMedal; reaching
	/// GOLD_THRESHOLD with the normal high score also clears the daily lock in Start.
	/// </summary>
	public const int GOLD_THRESHOLD 	= 250;
	public const int SILVER_THRESHOLD 	= 150;
	public const int BRONZE_THESHOLD 	= 75;

	/// <summary>
	/// Values are stored as ints under "medal_earned", so their numbers must stay stable and ascend
	/// with the medal tier.
	/// </summary>
	public enum MedalType{
		NONE = 0,
		BRONZE	= 1,
		SILVER	= 2,
		GOLD 	= 3
	}


	public const bool DEV_MODE 			 = false;
	public const bool DEV_GOD_MODE 		 = false;

	/// <summary>
	/// yScaleTest is set to this value on a bounce, and it also scales the explosion sprite at
	/// death.
	/// </summary>
	private const float bounciness = 1.5f;
	/// <summary>
	/// yScaleTest shrinks by this much per 60 fps frame, so a bounce of 1.5 settles to 0 in about
	/// 56 frames (1.5 / 0.027).
	/// </summary>
	private const float bounce_retract_ammt = 0.027f;

	public float last_pos;
	public float touchCenterX;
	public bool playerDied;
	private float playerAlpha = 1f;
	public float jumpModifier;

	public float jumpVel;
	/// <summary>
	/// Starts at 1 and grows by one for each forward loop past 360 degrees in normal mode.
	/// </summary>
	private int scoreMultiplier		= 1;
	public int jumpCombo 			= 1;
	/// <summary>
	/// Start overwrites this with the saved "multiplier" value, which defaults to 1.
	/// </summary>
	private int highestMultiplier 	= 12;

	public int currentLevel 		= 1;
	public float jumpMultiplier 	= 1f;

	/// <summary>
	/// Multiplies angular movement; while it is above 1, a hit on the black part of an obstacle is
	/// survivable.
	/// </summary>
	public float thunderbolt 		= 1;
	public float targetScale2 		= 1f;


	public int phase = 1;
	private int highestPhase = 1;

	private float colorT = 1f;
	private int lastDailySaveSeed = -1;
	private const float MAX_PLAYER_VEL = 5f;

	/// <summary>
	/// The value -1 means idle. Once it is set to 0 or more, Update counts it up and returns it to
	/// -1 when it reaches 2.
	/// </summary>
	public static int framesSinceExplosion = -1;

    public bool isBlasting;
    /// <summary>
    /// False means the player is still rising from a blast, which isShieldOn treats as a shield.
    /// Update sets it back to true once jumpVel falls below the mode's threshold while no blast is
    /// running.
    /// </summary>
    public bool droppedFromBlast = true;
	public static bool blackHole 	 = false;

	public GameObject leftEye;
	public GameObject rightEye;
    public GameObject mouth;
    public ParticleSystem spawnParticles;

	/// <summary>
	/// Set when the player enters a super-black obstacle without protection. It freezes position
	/// updates, and WaitToKillPlayer kills the player if it is still set.
	/// </summary>
	private bool pausePlayerMovement = false;

    public GameObject spikes;
	public GameObject spikesOutline;
	public GameObject playerOutline;
	public GameObject HandsAndFeet;
	public GameObject outlineSpinner;

	private bool firstUpdate;
	private float previousJumpVel;
	private float lastActualPlayerVel;
	private float lastJumpVel;
	public float xScaleTest;
	public float playerDistance;
	public float actualPlayerVel;
	private float spawnStretchY;
	public bool megaJumping;
	private AudioManager audio;
	public bool shieldEnabled;
	private Rigidbody2D playerRigidBody;
	private float hack;
	public float yScaleTest;
	private float jumpModiferAtDeath;
	public ComboSquare comboSquare;

	private const float MAX_INVINCIBLE_TIME = 6.5f;
	private const float ANGLE_ACCEL = 0.25f;
	private const bool GOD_MODE = true;
	public const float NORMAL_SCALE = 1f;

	public bool hasBeenPickedUp;
	private bool beatPreviousFarthestDistance;
	private bool reverseDirection;

	public GameObject comboText;

	public int comboMultiplier 			= 0;

	private int playerFarthestDistance;
	private int score;
	private float dailyScore = 0;
	public static int playerHighScore;
	private bool alreadyEarnedSecondLife;
	/// <summary>
	/// Set to 0.5 seconds on revival and counted down in unscaled time. While it is positive,
	/// setPlayerDead returns without killing.
	/// </summary>
	private float extraLifeInvincibilityTime;
	public  bool beatPreviousHighScore;
	/// <summary>
	/// Seconds of scaled time spent moving while alive. isPlaying needs it above zero, and it is
	/// added to the saved "playtime".
	/// </summary>
	private float runPlayTime;

	public bool jumpStartedFromObstacle = false;

	public const int WHITE_POINTS 		= 1;
	public const int HOLLOW_POINTS 		= 1;
	public const int BONUS_JUMP_POINTS 	= 1;
	public const int SUPER_BLACK_POINTS = 1;

	private AdManager adManager;
	public static bool magnetEnabled;
	public int playerHighScoreDailyTournament;
	private bool earnedStar;
	public bool dailyUnlockedThisRound;
	private Color oldColor;
	private Color newColor;
	private int totalMedalsEarned;

	/// <summary>
	/// Angles are in degrees. playerAngle is wrapped into the range 0 to 360 and measured clockwise
	/// from the top, since x uses sine and y uses cosine.
	/// </summary>
	public float playerAngleAccel;
	public float playerAngleVel;
	public float playerAngle;
	public float playerAngleTotal;

	private int numObstaclesDestroyed;
	private CameraLogic cameraObj;
	private CirclePath circlePath;
	public CircleCollider2D playerCollider;
	public float specialInvincibleTime;
	private bool beatHighScoreDaily;
	public bool mushroomActive;
	public Vector2 actualPlayerPos;
	private ParticleSystem ps;
	public SpriteRenderer playerSprite;
	public GameObject playerSpriteGO;
	private int currentFarthestDistance;
	/// <summary>
	/// Reset to false every Update. Only when true do the left and right screen halves steer in
	/// opposite directions.
	/// </summary>
	private bool ALLOW_MULTPLE_INPUT;
	private bool hasAchievedHighestMultiplier;
	public bool blastedNoCollision;
	private bool beatHighestPhase;
	private ParticleSystem playerExplosionPS;
	private TrailRenderer trail;

	public int getScoreMultiplier() { return scoreMultiplier; }
	public int getNumObstaclesDestroyed(){ return numObstaclesDestroyed;}
	public int getNumStarsEarned() {return totalMedalsEarned;}

	/// <summary>
	/// Reads the stored medal tier; a missing key gives 0, which is NONE.
	/// </summary>
	public MedalType medalAchievedThisTournament(){
		return (MedalType)EncryptedPlayerPrefs.GetInt ("medal_earned", 0);
	}

	/// <summary>
	/// earnedStar is set by saveHighScoresForDaily, so this is only meaningful after a daily run
	/// has been saved.
	/// </summary>
	public bool earnedStarThisRound(){
		if (GameManager.playingDaily && earnedStar) {
			return true;	
		}
		return false;
	}

	public  int getHighestScore() {
		if (GameManager.playingDaily) {
			return playerHighScoreDailyTournament;
		}
		return playerHighScore; 
	}

	public  int getHighestScoreDaily() { return playerHighScoreDailyTournament; }
	public  bool achievedHighScore() { return beatPreviousHighScore; }
	public  bool achievedHighScoreDaily() { return beatHighScoreDaily; }
	public  bool achievedHighPhase() { return beatHighestPhase; }

	public  int getScore() { return score; }
	public bool achievedHighestLeap() { return beatPreviousFarthestDistance; }
	public int getHighestDistanceCurrentSession() { return currentFarthestDistance;}
	public int getHighestDistanceAllTime() { return playerFarthestDistance;}
	public int getHighestMultiplierAllTime() { return highestMultiplier;}

	public bool achievedHighestMultiplier() { return hasAchievedHighestMultiplier;}

	public int getCurrentRunTimeSeconds() { return (int)runPlayTime; }
	public  bool optedInThisRun() { return alreadyEarnedSecondLife;}
	public bool optedOutThisRun() { return optedOut;}
    private bool optedOut = false;

	/// <summary>
	/// The player outline gets bg scaled by 0.8 in every channel, alpha included; for example (1,
	/// 0.5, 0, 1) becomes (0.8, 0.4, 0, 0.8). The spikes outline keeps its own alpha.
	/// </summary>
	public void setOutlineColor(Color bg){
		Color outlineColor = bg * 0.8f;
		playerOutline.GetComponent<SpriteRenderer>().color = outlineColor;
        float a = spikesOutline.GetComponent<SpriteRenderer>().color.a;
		spikesOutline.GetComponent<SpriteRenderer>().color = new Color(outlineColor.r, outlineColor.g, outlineColor.b, a);

	}
	/// <summary>
	/// Builds an integer from the decimal digits of the UTC day, then year, then month; for example
	/// day 5 and month 3 give 5, the four year digits, then 3. It resets the daily best and medal
	/// when this differs from the stored "last_daily_seed". This method only reads the seed;
	/// saveHighScoresForDaily writes it.
	/// </summary>
	void refreshDailyStats(){
		//check for new daily tournament
		int month,day,year;
		month = System.DateTime.UtcNow.Month;
		day = System.DateTime.UtcNow.Day;
		year = System.DateTime.UtcNow.Year;
		string seed = string.Empty;
		seed += day;
		seed += year;
		seed += month;

		int daily = Int32.Parse(seed);
		if (daily != EncryptedPlayerPrefs.GetInt ("last_daily_seed")) {
			playerHighScoreDailyTournament = 0;
			EncryptedPlayerPrefs.SetInt ("scoreDaily", 0);
			EncryptedPlayerPrefs.SetInt ("medal_earned", 0);
		}
	}



	void Start () {
		// Runs before "scoreDaily" is read further down, so a changed daily seed loads a best of
		// zero.
		refreshDailyStats ();

		dailyUnlockedThisRound = false;
		dailyScore = 0;

		phase = 1;

		earnedStar = false;

        optedOut = false;
        leftEye.SetActive(false);
		rightEye.SetActive(false);

		firstUpdate = true;

		playerRigidBody = gameObject.GetComponent<Rigidbody2D>();
		blackHole = false;

		trail = gameObject.GetComponent<TrailRenderer>();
		outlineSpinner.SetActive (false);
		magnetEnabled = false;

		Spike.spikesInScene = 0;

		framesSinceExplosion = -1;

        //initialize blast
        droppedFromBlast = true;

        megaJumping = false;
        blastedNoCollision = false;


		shieldEnabled = false;

		playerCollider = GetComponent<CircleCollider2D> ();

		audio = GameObject.Find ("AudioGameObject").GetComponent<AudioManager>();
		adManager = GameObject.Find ("AdManager").GetComponent<AdManager> ();
		playerExplosionPS = GameObject.Find ("PlayerExplosion").GetComponent<ParticleSystem> ();

		score 				= 0;
		jumpCombo = 1;
		numObstaclesDestroyed = 0;
		runPlayTime = 0;
		thunderbolt 		= 1;
		extraLifeInvincibilityTime = 0.0f;
		alreadyEarnedSecondLife = false;
		jumpModiferAtDeath = 0f;

        // Whatever this ApplyEffect writes to jumpModifier is replaced by the assignments that
        // follow. The component added here is also the one OnEarnedExtraLife later fetches without
        // a null check.
        gameObject.AddComponent<JumpPickup>().ApplyEffect();
		jumpModifier = 12f;

        jumpVel = 0.3f;
		if (GameManager.playingDaily) {
			jumpModifier = 32;
		}


		EventManager.Instance.AddListener<GameEventType.EarnedExtraLife> (OnEarnedExtraLife);
		EventManager.Instance.AddListener<GameEventType.PlayerDiedEvent> (OnPlayerDied);
		EventManager.Instance.AddListener<GameEventType.GameStartedEvent> (OnGameStarted);
		EventManager.Instance.AddListener<GameEventType.TappedToStart> (OnTapToStart);
		EventManager.Instance.AddListener<GameEventType.SeedRecievedFromServer>( OnSeedRecieved);

		playerSprite = GameObject.Find ("PlayerSprite").GetComponent<SpriteRenderer> ();
		playerSpriteGO.SetActive (false);

		//get particle systems
		ps = GameObject.Find ("InvinciblePS").GetComponent<ParticleSystem> ();
		ps.gameObject.SetActive (false);
		mushroomActive = false;


		lastDailySaveSeed = EncryptedPlayerPrefs.GetInt ("last_daily_seed", -1);

		beatPreviousHighScore = false;
		playerHighScore = EncryptedPlayerPrefs.GetInt("score", 0);
		// A normal-mode best at the gold threshold permanently unlocks daily play, and the unlock
		// is persisted.
		if (playerHighScore >= GOLD_THRESHOLD) {
			if (GameManager.dailyLocked) {
				GameManager.dailyLocked = false;
				EncryptedPlayerPrefs.SetInt ("dailyLocked", 0);
			}
		}
		playerHighScoreDailyTournament = EncryptedPlayerPrefs.GetInt ("scoreDaily", 0);
		beatHighScoreDaily = false;

		beatPreviousFarthestDistance = false;
		playerFarthestDistance = 		EncryptedPlayerPrefs.GetInt("distance", 0);

		hasAchievedHighestMultiplier = false;
		highestMultiplier = EncryptedPlayerPrefs.GetInt ("multiplier", 1);

		beatHighestPhase = false;
		highestPhase = EncryptedPlayerPrefs.GetInt ("phase", 1);
		totalMedalsEarned = EncryptedPlayerPrefs.GetInt ("total-medals-earned", 0);

		currentFarthestDistance = 0;
		EventManager.Instance.AddListener<GameEventType.FinishedComboEvent> (OnFinishedCombo ); 
		EventManager.Instance.AddListener<GameEventType.JumpStarted> (OnJumpStarted); 
        EventManager.Instance.AddListener<GameEventType.NewLevelReached>(OnNewPhase); 

		hasBeenPickedUp = false;
		comboMultiplier = 0;

		circlePath 			= GameObject.Find ("CirclePath").GetComponent<CirclePath> ();
		// Per-frame steps elsewhere are multiplied by deltaTime*60, so they match their nominal
		// amounts at this rate.
		Application.targetFrameRate = 60;

		playerAngleAccel = playerAngleVel = 0;
		playerAngle = 0.1f;

		playerAngleTotal = 0;
		cameraObj = GameObject.Find ("Main Camera").GetComponent<CameraLogic> ();
	
	}

	/// <summary>
	/// If the server seed differs from the stored one, the daily best, medal and beat flag are
	/// cleared so a new tournament starts from zero.
	/// </summary>
	void OnSeedRecieved(GameEventType.SeedRecievedFromServer e){
		if (PlayFabManager.Instance.getCachedSeed () != EncryptedPlayerPrefs.GetInt ("last_daily_seed")) {
			playerHighScoreDailyTournament = 0;
			EncryptedPlayerPrefs.SetInt ("scoreDaily", 0);

			beatHighScoreDaily = false;
			EncryptedPlayerPrefs.SetInt ("medal_earned", 0);
		}
	}

	void OnNewPhase(GameEventType.NewLevelReached e){
		// When the reported level exceeds the saved best, the current phase is persisted and
		// flagged as a new record.
		if (e.levelNumber > highestPhase) {
			highestPhase = phase;
			EncryptedPlayerPrefs.SetInt ("phase", highestPhase);
			beatHighestPhase = true;
		}
	}

	/// <summary>
	/// Shows the player and starts the spawn effect. The vertical stretch of 8 shrinks by 0.4 per
	/// frame, so it lasts about 20 frames. The alpha of -0.1 reaches 1 after about 0.55 unscaled
	/// seconds.
	/// </summary>
	void OnTapToStart(GameEventType.TappedToStart e){
		leftEye.SetActive (true);
		rightEye.SetActive (true);
		leftEye.GetComponent<EyeMovement> ().setLarge (false);
		rightEye.GetComponent<EyeMovement> ().setLarge (false);
		playerSpriteGO.SetActive (true);

		jumpVel = 0.3f;
		spawnStretchY = 8;
		playerAlpha = -0.1f;
		spawnParticles.Play();
	}




	/// <summary>
	/// Applies the same spawn visuals as OnTapToStart.
	/// </summary>
	void OnGameStarted(GameEventType.GameStartedEvent e){

		leftEye.SetActive (true);
		rightEye.SetActive (true);
		leftEye.GetComponent<EyeMovement> ().setLarge (false);
		rightEye.GetComponent<EyeMovement> ().setLarge (false);
		playerSpriteGO.SetActive (true);

		jumpVel = 0.3f;
		spawnStretchY = 8;
		playerAlpha = -0.1f;
		spawnParticles.Play();

	}

	/// <summary>
	/// Has an effect only in daily mode, and reuses an existing Blast component instead of adding a
	/// second one.
	/// </summary>
	public void addTinyBlast(){
		if (GameManager.playingDaily) {			
			Blast b = gameObject.GetComponent<Blast>();
			if (b) {
				b.ApplySmallBlast ();
			} else {
				gameObject.AddComponent<Blast> ().ApplySmallBlast ();
			}
		}

	}

	void OnJumpStarted(GameEventType.JumpStarted e){
		// Only bonus jumps score here.
		if (e.bonus) {
			increaseScore (BONUS_JUMP_POINTS);
		}
	}

	void OnFinishedCombo(GameEventType.FinishedComboEvent e){
	}


	/// <summary>
	/// Counts the destroyed obstacle in both modes, but in daily mode it returns before adding
	/// points, because daily score comes from distance travelled.
	/// </summary>
	public void increaseScore(int points){
		numObstaclesDestroyed++;
		if (GameManager.playingDaily) {
			return;
		}
		score += points;
		if (GameManager.playingDaily) {
			if (score > playerHighScoreDailyTournament && !beatHighScoreDaily) {
				beatHighScoreDaily = true;
				EventManager.Instance.TriggerEvent (new GameEventType.NewHighScoreReachedEvent ());
			}
		} else {
			// The new-high-score event fires once per run, the first time the score passes the
			// best loaded in Start.
			if (score > playerHighScore && !beatPreviousHighScore) {
				//pulse screen when you do a high score
				beatPreviousHighScore = true;
				EventManager.Instance.TriggerEvent (new GameEventType.NewHighScoreReachedEvent ());
			}
		}

	}

	public bool isPlaying(){
		return runPlayTime > 0 && !playerDied && Time.timeScale > 0 && !GameManager.inMainMenu ();
	}

	public bool isNewInvincible(){
		// True while rising (positive jumpVel) or while the mushroom effect is active.
		if (jumpVel > 0 || mushroomActive) {
			return true;
		} else {
			return false;
		}

	}

	void enableShield(bool enable){
	}

	void Update () {
		// Nothing updates, including runPlayTime, while the main menu is shown.
		if (GameManager.inMainMenu ()) {
			return;
		}

		if (framesSinceExplosion >= 0) {
			framesSinceExplosion++;
			if (framesSinceExplosion >=2) {
				framesSinceExplosion = -1;
			}
		}

		ALLOW_MULTPLE_INPUT = false;
		previousJumpVel = jumpVel;


		// Falling faster than 0.1 per step ends the jump combo.
		if (jumpVel < -0.1f) {
			jumpCombo = 1;
		}

		// Daily mode uses a lower threshold, so droppedFromBlast becomes true only after falling
		// further.
		float min = !GameManager.playingDaily ? 0f : -0.285f;
		if (jumpVel < min && !droppedFromBlast && !isBlasting) {
			droppedFromBlast = true;
		}

		// The angle increases clockwise, while Unity's z rotation is counterclockwise, so it is
		// negated to keep the sprite aligned with its place on the circle.
		transform.rotation = Quaternion.Euler (new Vector3 (0, 0, -playerAngle));
		if (transform.localScale.x != targetScale2) {
			transform.localScale = new Vector3 (targetScale2, targetScale2);
		}

		// Bounce squash and spawn stretch are added to the sprite's base scale of 1 on each axis.
		Vector3 playerScale = new Vector3 (1 + xScaleTest, 1 + yScaleTest + spawnStretchY);
		playerSprite.gameObject.transform.localScale = playerScale;

		if (spawnStretchY > 0) {
			spawnStretchY -= 0.4f;
		}

		if (playerAlpha < 1f) {
			// Uses unscaled time, so the fade-in completes even while Time.timeScale is 0.
			playerAlpha += 2*Time.unscaledDeltaTime;
			if (playerAlpha > 1f) {
				playerAlpha = 1f;
			}

			playerSprite.color = new Color (1, 1, 1, playerAlpha);
		}

		if (yScaleTest > 0) {
			yScaleTest -= bounce_retract_ammt*Time.unscaledDeltaTime*60;

			if (yScaleTest < 0) {
				yScaleTest = 0;
			}
		}

		if (xScaleTest > 0) {
			xScaleTest -= 0.01f*Time.unscaledDeltaTime*60;
			if (xScaleTest < 0) {
				xScaleTest = 0;
			}
		}
		lastActualPlayerVel = actualPlayerVel;
		lastJumpVel = jumpVel;

        if (extraLifeInvincibilityTime > 0f) {
            extraLifeInvincibilityTime -= Time.unscaledDeltaTime;
		}

		// Hides the invincibility particles once they have finished playing.
		if (ps.gameObject.activeInHierarchy && !ps.IsAlive ()) {
			ps.gameObject.SetActive (false);
		}



		if (!playerDied) {
			if (!pausePlayerMovement) {
				updatePlayerPositionWithRotation ();
			}
			// Uses scaled time, so time spent paused is not counted.
			runPlayTime += Time.deltaTime;
		}
			


	}

	private void AddJump(){
		// Reuses an existing JumpPickup if one is present.
		jumpStartedFromObstacle = true;
		JumpPickup jp = gameObject.GetComponent<JumpPickup> ();
		if (jp) {
			jp.ApplyEffect ();	
		} else {
			gameObject.AddComponent<JumpPickup> ().ApplyEffect ();
		}
	}

	void OnEarnedExtraLife(GameEventType.EarnedExtraLife e){
		// A run can be revived only once. The player resumes with the jump height saved at death,
		// an upward velocity of 0.6 and a mushroom effect.
		if (alreadyEarnedSecondLife) {
			return;
		}
		pausePlayerMovement = false;
		playerDied = false;
        alreadyEarnedSecondLife = true;
		extraLifeInvincibilityTime = 0.5f;
		
        gameObject.GetComponent<JumpPickup>().ApplyEffect();
        jumpModifier = jumpModiferAtDeath;
		jumpVel = 0.6f;
        playerSpriteGO.SetActive (true);
        playerSprite.enabled = true;
		leftEye.SetActive (true);
		rightEye.SetActive (true);
		MarioMushroom m = gameObject.GetComponent<MarioMushroom> ();
	
		if (m) {
			m.ApplyEffect ();	
		} else {
			gameObject.AddComponent<MarioMushroom> ().ApplyEffect ();
		}
	}
    /// <summary>
    /// Stores the highest tier whose threshold the daily best meets. It returns true only when that
    /// tier differs from the stored one; for example, a best of 160 stores SILVER and returns true
    /// if BRONZE was stored. Below 75 it writes nothing and returns false.
    /// </summary>
    public bool calculateMedal(){
		//award medals
		MedalType before = medalAchievedThisTournament ();
		if (playerHighScoreDailyTournament >= Player.GOLD_THRESHOLD) {
			EncryptedPlayerPrefs.SetInt ("medal_earned", (int)Player.MedalType.GOLD);
			return (MedalType.GOLD != before);

		} else if (playerHighScoreDailyTournament >= Player.SILVER_THRESHOLD) {
			EncryptedPlayerPrefs.SetInt ("medal_earned", (int)Player.MedalType.SILVER);
			return (MedalType.SILVER != before);

		} else if (playerHighScoreDailyTournament >= Player.BRONZE_THESHOLD) {
			EncryptedPlayerPrefs.SetInt ("medal_earned", (int)Player.MedalType.BRONZE);
			return (MedalType.BRONZE != before);
		}
        return false;

	}

	public void saveHighScoresForDaily(){
		
		// A seed change since the last save starts the tournament over before this run is
		// compared.
		if (DailyChallengeLevel.getCurrentSeed () != EncryptedPlayerPrefs.GetInt ("last_daily_seed")) {
			playerHighScoreDailyTournament = 0;
			EncryptedPlayerPrefs.SetInt ("scoreDaily", 0);

			EncryptedPlayerPrefs.SetInt ("medal_earned", 0);
		}

		//daily
		if (score > playerHighScoreDailyTournament) {
			EncryptedPlayerPrefs.SetInt ("scoreDaily", score);
			playerHighScoreDailyTournament = score;
			EncryptedPlayerPrefs.SetInt ("last_daily_seed", DailyChallengeLevel.getCurrentSeed ());
		}
		// Every daily run is reported, not just a new best.
		PlayFabManager.Instance.reportScoreForDaily (score, DailyChallengeLevel.getCurrentSeed ());

		// The medal total grows only when the stored tier changes.
		earnedStar = calculateMedal ();
		if (earnedStar) {			
			totalMedalsEarned ++;
			EncryptedPlayerPrefs.SetInt ("total-medals-earned", totalMedalsEarned);
		}

	}


    /// <summary>
    /// Saves and reports the best score and the longest distance when they are beaten; otherwise it
    /// reports this run's values.
    /// </summary>
    public void saveHighScores(){

        //regular score
        if (score > playerHighScore) {
            EncryptedPlayerPrefs.SetInt("score", score);
            playerHighScore = score;
			SocialManager.reportScore (playerHighScore);
        } else {
			SocialManager.reportScore (score);
		}

        //longest distance
        if (currentFarthestDistance > playerFarthestDistance)
        {
            EncryptedPlayerPrefs.SetInt("distance", currentFarthestDistance);
            playerFarthestDistance = currentFarthestDistance;
            SocialManager.CheckForDistanceAchievement(playerFarthestDistance);
			SocialManager.reportHighestLeap (playerFarthestDistance);
        } else {

			SocialManager.reportHighestLeap (currentFarthestDistance);
		}
    }
	public void finishPlayerDeathLogic(){


		//show the video ad before showing the results screen
		//when you press the video ad to revive, just cut to results
		bool optedForVideoAd = false;

		// The revival video is offered only if no revival was used this run, the tutorial is off
		// and the AdManager allows it.
		if(!alreadyEarnedSecondLife && !GameManager.tutorialModeOn() && adManager.shouldDisplayVideoOption()){
			optedForVideoAd = true;
		}
		if(!GameManager.tutorialModeOn()){
			if (GameManager.playingDaily) {
				saveHighScoresForDaily ();
			} else {
				saveHighScores();
			}
		}
		//add the play time too, super important!!
		//don't save the playtime if it will show the video ad, it'll be redudant
		if (!optedForVideoAd) {
			int prevPlaytime = EncryptedPlayerPrefs.GetInt ("playtime", 0);
			int actualPlatyime = prevPlaytime + (int)runPlayTime;
			EncryptedPlayerPrefs.SetInt ("playtime", actualPlatyime);
		}
		EventManager.Instance.TriggerEvent (new GameEventType.PlayerDiedEvent (optedForVideoAd, false, false));
	}

	/// <summary>
	/// Returns early while the player is already dead or while revival invincibility remains.
	/// Otherwise it stores jumpModifier for a later revival, plays explosion effects, hides the
	/// player and finishes the death.
	/// </summary>
	public void setPlayerDead(bool landedOnCenter = false){

		if (playerDied) {
            return;
        }

        if (!landedOnCenter) {
            if (extraLifeInvincibilityTime > 0) {
                return;
            }
        }

        if (extraLifeInvincibilityTime > 0) {
            return;
        }

		jumpModiferAtDeath = jumpModifier;
		outlineSpinner.SetActive (false);
        GameObject go = null;
		// The explosion sprite comes from a pool and is used only if one is available.
		if(PoolManager.spriteExplosionPool.TryGetNextObject(transform.position, Quaternion.identity, out go,false)) {
			if (go) {
				go.transform.position = transform.position;
				go.GetComponent<ExplosionSprite>().setScale (transform.localScale.x * bounciness);
				go.GetComponent<ExplosionSprite>().setColor (new Color (1, 1, 1, 0.75f));
			}	
		}




		ExplosionManager.createExplosion (transform.position, 5,false, false);
		playerExplosionPS.transform.position = this.transform.position;
		playerExplosionPS.Play ();


		playerDied = true;

		playerSprite.enabled = false;
		playerSpriteGO.SetActive (false);
		leftEye.SetActive (false);
		rightEye.SetActive (false);

		finishPlayerDeathLogic();
	}

	void OnPlayerDied(GameEventType.PlayerDiedEvent e){
		//if it's not dead, then it means they exited the app while playing
		if (e.choseSkull || !e.possibleRevival) {
			//happens when you quit and relaunch
            if (e.choseSkull) {
                optedOut = true;
            }
			AnalyticsManager.LogGameOverEvent ();
		}


	}


	/// <summary>
	/// Clearing playerTouching lets the next entry into a super-black obstacle count again, once
	/// its 0.5 second contact cooldown has passed.
	/// </summary>
	void OnTriggerExit2D(Collider2D other){
		if (other.gameObject.CompareTag ("Obstacle")) {
			Obstacle obs = other.gameObject.GetComponent<Obstacle> ();
			if (obs.isSuperBlack) {
				obs.playerTouching = false;
			}

		}

	}


	/// <summary>
	/// A black-part hit without a shield removes the thunderbolt effect. The camera shakes harder
	/// without the mushroom, and any downward jumpVel is zeroed unless mega-jumping or mushroom is
	/// active.
	/// </summary>
	private void survivableBlackCollision(bool hitWhitePart){
		if (!hitWhitePart && thunderbolt > 1.1f && !isShieldOn()) {

			ThunderboltEffect tb = GetComponent<ThunderboltEffect> ();
			if (tb) {
				tb.RemoveEffect ();
			}
		}
		if (!mushroomActive) {
			cameraObj.shakeCamera (3.5f, .925f, false);
		} else {
			cameraObj.shakeCamera (1.75f, .925f, false);
			EventManager.Instance.TriggerEvent (new GameEventType.HitObstacleEvent (false, false));
			yScaleTest = bounciness;
		}
		if (!megaJumping && !mushroomActive && jumpVel < 0) {
			jumpVel *= 0.0f;
		}
		EventManager.Instance.TriggerEvent( new GameEventType.HitObstacleEvent(true, false));
	}

	/// <summary>
	/// dir points from the obstacle to the player, and playerDir points from the player toward the
	/// circle's center. A positive dot product means the player is on the center side. For example,
	/// a player at (0,5) and an obstacle at (0,6) give (0,-1)·(0,-1) = 1, so it returns true.
	/// </summary>
	private bool collidedOnBottomHalf(Vector3 pos){
		Vector3 dir = (transform.position - pos).normalized;
		Vector3 playerDir = -transform.position.normalized;
		return Vector3.Dot (playerDir, dir) > 0;
	}

	/// <summary>
	/// Uses the distance from the tube's top point (1.90 along up) to its side point (0.54 along
	/// right) as a threshold. It returns true when the player is farther from the top point than
	/// that. For example, with unit scale at the origin the threshold is about 1.975, so a player
	/// at (0,-0.5), 2.4 away, gives true.
	/// </summary>
	private bool checkTubeCollision(Transform trans){
		Vector3 playerPos = transform.position;
		Vector3 topTube = trans.position + trans.up.normalized*1.90f*trans.localScale.y;
		Vector3 sideTube = trans.position + trans.right.normalized*0.54f*trans.localScale.x;


		float topTubeDist = (sideTube - topTube).magnitude;
		float playerDist1 = (topTube - playerPos).magnitude;

		//not on top of tube, then reverseDir and live
		if (playerDist1 > topTubeDist){
			return true;

		}
		return false;
	}

	/// <summary>
	/// Same test as checkTubeCollision, but it uses the sprite's bounds extents instead of fixed
	/// tube sizes.
	/// </summary>
	private bool checkCollisionOnWhite(Transform trans, Vector3 extents){
		Vector3 playerPos = transform.position;
		Vector3 topTube = trans.position + trans.up.normalized*extents.y*trans.localScale.y;
		Vector3 sideTube = trans.position + trans.right.normalized*extents.x*trans.localScale.x;


		float topTubeDist = (sideTube - topTube).magnitude;
		float playerDist1 = (topTube - playerPos).magnitude;

		//not on top of tube, then reverseDir and live
		if (playerDist1 > topTubeDist){
			return true;

		}
		return false;
	}

	public void normalizeTrail(){
		trail.startWidth = 0.5f;
		trail.endWidth = 0f;
		trail.time = 0.25f;
	}
	public bool isShieldOn(){
		// Any of these counts as protection: an active blast, the rise after a blast, the
		// mushroom, a blast without collision, or a mega jump.
		return isBlasting || !droppedFromBlast || mushroomActive || blastedNoCollision || megaJumping;
	}

	IEnumerator WaitToKillPlayer()
	{
		// It waits a frame and a fixed update, giving a later trigger with a normal obstacle or a
		// pickup the chance to clear pausePlayerMovement. The player dies only if movement is
		// still paused.
		yield return null; //wait for a frame

        //wait for fixed update as well
        yield return new WaitForFixedUpdate();

        if (pausePlayerMovement)
		{
			setPlayerDead(false);
		}
	}

	void OnTriggerEnter2D(Collider2D other){

		if (playerDied) {
			return;
		}

		// Collisions are ignored only during the first part of revival invincibility, while more
		// than one second remains.
		if (extraLifeInvincibilityTime > 1f) {
			return;
		}

        jumpStartedFromObstacle = false;

        if (other.gameObject.CompareTag ("Obstacle")) {

            
			Obstacle obs = other.gameObject.GetComponent<Obstacle> ();
			// Black obstacles that are already sucked in are ignored.
			if((obs.isSuperBlack || obs.allBlack) && obs.suckedIn){
				return;
			}
			if (!obs.isSuperBlack) {
				if (pausePlayerMovement == true) {
					pausePlayerMovement = false;
				}
			}

			// Mostly transparent obstacles cannot be hit.
			if (obs.alpha < 0.5f) {
				return;
			}

			//dying logic stuff

			bool shieldOn = isShieldOn();
            bool supBlack = obs.isSuperBlack;

			if (!isBlasting && droppedFromBlast) {
				normalizeTrail ();
				if (!supBlack) {
					blastedNoCollision = false;
				}
			}


			// A super-black obstacle counts once per touch, with a 0.5 second cooldown, and only
			// when revival invincibility has run out.
			if (supBlack) {
				if (!obs.playerTouching) {
					if (obs.timeSincePlayerContact > 0.5f && extraLifeInvincibilityTime <= 0) {
						obs.playerTouching = true;
						obs.timeSincePlayerContact = 0f;
						bool hitWhitePart = false;
						//collision with whitepart too
						if (GameManager.playingDaily) {
							Vector3 extents =	obs.GetComponent<SpriteRenderer> ().sprite.bounds.extents;
							hitWhitePart = checkCollisionOnWhite (obs.transform, extents);
						} else {
							if (obs.currentType == SpawnParam.ObstacleType.TUBE) {
								hitWhitePart = checkTubeCollision (obs.transform);
							} else {
								hitWhitePart = jumpVel > 0 || collidedOnBottomHalf (obs.transform.position);
							}
						}

						// An all-black obstacle has no white part to land on.
						if (obs.allBlack) {
                            hitWhitePart = false;
                        }

						// The hit is survivable if the player hit white, is shielded or has
						// thunderbolt above 1. Otherwise movement pauses and death is deferred to
						// WaitToKillPlayer.
						if((hitWhitePart || shieldOn || thunderbolt>1)){
							survivableBlackCollision (hitWhitePart);
						
							if (hitWhitePart) {
								if (obs.currentType == SpawnParam.ObstacleType.TUBE || GameManager.playingDaily) {
									// A non-blasting hit raises HitObstacleEvent and gives a jump
									// only when jumpModifier is 0 and no combo is running. In
									// normal mode a blasting hit adds to the combo instead.
									if ((!GameManager.playingDaily && isBlasting == false) || GameManager.playingDaily) {
										//only worry about normal jumps from small black
										if(GameManager.playingDaily || jumpVel <=0f){
											EventManager.Instance.TriggerEvent (new GameEventType.HitObstacleEvent (false, obs.isSpecial));
											if (jumpModifier == 0f && comboMultiplier == 0) {
												AddJump ();

											}
										}
										
									} else {
										comboMultiplier ++;
										EventManager.Instance.TriggerEvent (new GameEventType.AddedComboEvent (comboMultiplier, transform.position, 0));
									}
									if (!isBlasting && droppedFromBlast)
										yScaleTest = bounciness;
								}
							}
							obs.Explode (true);
						} else {
							//is in the middle of a black hole so don't reverse
							if (!pausePlayerMovement) {
								pausePlayerMovement = true;
								StartCoroutine (WaitToKillPlayer ());
							}
						}
					}
				}

				// Super-black contacts end here and skip the regular-obstacle handling below.
				return;
			} else {

                obs.Explode(true);

                cameraObj.shakeCamera(2f, 0.925f, false);
            }
			//end dying logic stuff

			if (GameManager.playingDaily || (!GameManager.playingDaily && isBlasting == false)) {
				EventManager.Instance.TriggerEvent (new GameEventType.HitObstacleEvent (false, obs.isSpecial));
				if (jumpModifier == 0f && comboMultiplier == 0) {
					AddJump ();


				}


			} else {
				comboMultiplier++;
				EventManager.Instance.TriggerEvent (new GameEventType.AddedComboEvent (comboMultiplier, transform.position, 0));
			}
			if (!isBlasting && droppedFromBlast) {
				yScaleTest = bounciness;
			}
		} else if (other.gameObject.CompareTag ("Pickup")) {

			Pickup pickup = other.gameObject.GetComponent<Pickup> ();
			// A pickup applies only once it reports ready, and it also releases paused movement.
			if (pickup.isReady ()) {
				pausePlayerMovement = false;
				pickup.ApplyPickup ();
				if (!isBlasting && droppedFromBlast) {
					yScaleTest = bounciness;
				}

			}
		}

	}

	public void addToCombo(){

	}

	private void completedCircle(){
	}

	private bool touchRightScreen() {
		return Input.touchCount > 0 && Input.GetTouch( 0 ).position.x > ( Screen.width * 0.5f );
	}

	private bool touchLeftScreen() {
		return Input.touchCount > 0 && Input.GetTouch( 0 ).position.x < ( Screen.width * 0.5f );
	}

	/// <summary>
	/// In the macOS editor the A and Q keys stand in for touches; on other platforms only the touch
	/// count matters.
	/// </summary>
	private bool notTouching(){
		if (Application.platform == RuntimePlatform.OSXEditor) {
			return !Input.GetKey (KeyCode.A) && !Input.GetKey (KeyCode.Q);
		}  else {
			return Input.touchCount == 0;
		}
	}

	/// <summary>
	/// Input sets angular acceleration, velocity is damped or accelerated, and the angle advances
	/// at a rate scaled down by the jump radius. The position is then placed on the circle of
	/// radius CirclePath radius plus jumpModifier.
	/// </summary>
	private void updatePlayerPositionWithRotation(){
		//handle accel (ugh ton of cases)
		if (!playerDied) {
			float prev = playerAngleAccel;
			if (isBlasting == false) {
				if (ALLOW_MULTPLE_INPUT) {
					if (Input.GetKey (KeyCode.Q) || touchRightScreen () == true) {
						playerAngleAccel = ANGLE_ACCEL;
					} else if (Input.GetKey (KeyCode.A) || touchLeftScreen () == true) {
						playerAngleAccel = -ANGLE_ACCEL;
					} else {
						playerAngleAccel = 0;
					}
				
				} else {
					// With single input, any touch or Q turns the player in one direction only.
					if (Input.GetKey (KeyCode.Q) || Input.touchCount > 0) {
						playerAngleAccel = ANGLE_ACCEL;
					} else {
						playerAngleAccel = 0;
					}
				}
				// Keeps angular velocity within plus or minus MAX_PLAYER_VEL.
				if (playerAngleVel >= MAX_PLAYER_VEL) {
					playerAngleVel = MAX_PLAYER_VEL;
				}
				if (playerAngleVel <= -MAX_PLAYER_VEL) {
					playerAngleVel = -MAX_PLAYER_VEL;
				}
			}
		}

		//handle vel
		if (isBlasting == false) {
			if (notTouching ()) {
				// Without input, velocity is damped by 0.88 per 60 fps frame, and Pow keeps that
				// rate the same at any frame rate; for example 5 becomes 4.4 after one frame.
				playerAngleVel *= Mathf.Pow(0.88f, Time.deltaTime * 60);
			} else {
				playerAngleVel += playerAngleAccel * Time.deltaTime * 60;
			}
		}

		//handle pos
		float actualRadius = circlePath.getRadius ();

		if (isBlasting == false) {
			// A negative jump height is clamped to zero except during a blast.
			if (jumpModifier < 0) {
				jumpModifier = 0;
			}
		} 
		actualRadius += jumpModifier;

		float actualDist = 2 * Mathf.PI * actualRadius;
		float baseDist = 2 * Mathf.PI * circlePath.getRadius ();
		// normFactor reduces to actualRadius divided by the base radius. For example, a base
		// radius of 10 with a jumpModifier of 10 gives 2, so the angle advances half as fast and
		// the speed along the path stays the same.
		float normFactor = actualDist / baseDist;

		actualPlayerVel = playerAngleVel * (1f / normFactor) * (Time.deltaTime * 60)*thunderbolt;
		if (!reverseDirection) {
			playerAngle += playerAngleVel * (1f / normFactor) * (Time.deltaTime * 60) * thunderbolt;
		} else {
			playerAngle -= playerAngleVel * (1f / normFactor) * (Time.deltaTime * 60) * thunderbolt;
		}

		if (GameManager.playingDaily) {
			playerAngleTotal += actualPlayerVel;

			// Degrees travelled are converted to points; for example 3.6 degrees adds 0.5. The
			// fractions build up in dailyScore, and score holds the truncated total.
			float val = actualPlayerVel*(SCORE_PER_LOOP/360f);
			dailyScore += val;
			score = (int)dailyScore;

			if (score > playerHighScoreDailyTournament && !beatHighScoreDaily) {
				beatHighScoreDaily = true;
				EventManager.Instance.TriggerEvent (new GameEventType.NewHighScoreReachedEvent ());
			}
		}

		// Only a forward wrap past 360 raises the multiplier in normal mode. A backward wrap below
		// 0 just renormalizes the angle.
		if (playerAngle > 360) {
			playerAngle -= 360f;
			if (!GameManager.playingDaily) {
				scoreMultiplier++;
				EventManager.Instance.TriggerEvent (new GameEventType.CompletedLoopEvent (scoreMultiplier));
				if (scoreMultiplier > highestMultiplier) {
					highestMultiplier = scoreMultiplier;
					hasAchievedHighestMultiplier = true;
					EncryptedPlayerPrefs.SetInt ("multiplier", scoreMultiplier);
				}
			}
		} else if (playerAngle < 0) {
			playerAngle += 360;
		}

		float xPos = Mathf.Sin (Mathf.Deg2Rad * playerAngle) * actualRadius;
		float yPos = Mathf.Cos (Mathf.Deg2Rad * playerAngle) * actualRadius;
		playerDistance = actualRadius;
		// The distance record is kept as a truncated integer radius.
		if ((int)actualRadius > currentFarthestDistance) {
			currentFarthestDistance = (int)actualRadius;

		}
		//only change even/false if it's currently greater than player's farthest distance and not beat set
		if (!GameManager.playingDaily && !beatPreviousFarthestDistance && currentFarthestDistance > playerFarthestDistance && playerFarthestDistance > 0) {
			beatPreviousFarthestDistance = true;
			EventManager.Instance.TriggerEvent (new GameEventType.BeatFarthestDistance ());
		}
		if (firstUpdate) {
			firstUpdate = false;
			transform.position = new Vector3 (xPos, yPos, 0f);

		} else {
			transform.position = new Vector3 (xPos, yPos, 0f);
		}
		actualPlayerPos = new Vector2 (xPos, yPos);
	}
}
