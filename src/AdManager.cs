/*
 * Decides when interstitial and rewarded video ads are shown, and sends each request to Mintegral
 * or Heyzap. It also reads NoodleNewsClient for creatives and granted items. Awake keeps one
 * persistent instance that listens to game events. Start runs once, guarded by the static
 * firstStart flag: it checks for a Chinese system language, starts the SDKs for users who have not
 * bought the game, and reads all pending support responses. SDK callbacks only raise audio
 * pause/resume flags, which Update applies on the next frame. A player death runs a chain of
 * checks that arms a short timer, and Update shows the interstitial when that timer runs out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AdManager : MonoBehaviour
{
	[Header("Remote Settings")]
	public bool use_zplay = false;
	public bool require_Chinese = false;
	
	/// <summary>
	/// Set in Start from the system language. useMintegral returns it unchanged, so Mintegral is
	/// used only when this is true.
	/// </summary>
	bool IsChinese;

	/// <summary>
	/// Seconds since the last load request, counted in unscaled time by Update and capped near 30.
	/// The Request methods only issue a request above 15 seconds and then reset it to 0. Because it
	/// starts at 0, no request goes out in the first 15 seconds.
	/// </summary>
	float timePassedSinceLastInterstitialLoadAttempt;
	float timePassedSinceLastRewardedLoadAttempt;

	/*---- #23421 ---- */
	const string MintegralAppKey="YOUR_MINTEGRAL_APP_KEY";
	
	const string MintegralAppID_iOS="YOUR_MINTEGRAL_APP_ID_IOS";
	const string MintegralAppID_Android="YOUR_MINTEGRAL_APP_ID_ANDROID";
	
	const string MintegralUnitAdId_VideoInterstitial_iOS="YOUR_MINTEGRAL_INTERSTITIAL_UNIT_ID_IOS";
	const string MintegralUnitAdId_VideoInterstitial_Android="YOUR_MINTEGRAL_INTERSTITIAL_UNIT_ID_ANDROID";
	const string MintegralUnitAdId_RewardedVideo_iOS="YOUR_MINTEGRAL_REWARDED_UNIT_ID_IOS";
	const string MintegralUnitAdId_RewardedVideo_Android="YOUR_MINTEGRAL_REWARDED_UNIT_ID_ANDROID";
	
	/// <summary>
	/// Filled in by initMintegral. They stay null until then, so no Mintegral call should happen
	/// before that point.
	/// </summary>
	static string MintegralAdUnit_RewardedVideo;
	static string MintegralAdUnit_VideoInterstitial;
	/*---- #23421 ----*/


	private static AdManager instanceRef;
	private const bool TEST_CREATIVES = false;
	private const bool TEST_OPT_IN_VIDEO_ADS = false;
	public const bool ALWAYS_SHOW_OPT_IN = false;
	public const bool TEST_NO_VIDEO = false;
	/// <summary>
	/// Static, so it survives a destroyed duplicate instance. It keeps initHeyZap from starting
	/// twice and lets isVideoAvailable skip Fetch before Heyzap has started.
	/// </summary>
	private static bool heyZapInit = false;

	/// <summary>
	/// Set at the end of the first Start, so any later Start call returns at once and nothing is
	/// initialized twice.
	/// </summary>
	private static bool firstStart = false;
	private static bool afterfirstrewardAds = false;
	private static float sessionGameplayTimeSeconds;
	private bool alreadyPlayedVideo = false;
	private AudioManager audioManager;
	private static bool shouldPauseAudio = false;
	/// <summary>
	/// Starts true, so the first Update calls resumeMusic once.
	/// </summary>
	private static bool shouldResumeAudio = true;
	/// <summary>
	/// Reset in OnGameStarted. It is set by opting in, opting out or a death that allows revival.
	/// While set, it blocks both the video option and the forced ad for the rest of the run.
	/// </summary>
	private bool presentedOptInDialogThisRun;

	private static bool seenCreativeThisSession;
	/// <summary>
	/// Countdown in scaled time. It gives a 3 second first delay, and after that the creative check
	/// repeats every 0.5 s while in the main menu.
	/// </summary>
	private static float timeBeforeNoodleCreative = 3f;
	/// <summary>
	/// Seconds left before the forced interstitial. A value of -1 (or any value at or below 0)
	/// means no ad is armed.
	/// </summary>
	private float timeUntilForcedAd = -1f;

	private const float MINUTES_BETWEEN_ADS = 1f; // at least 1 minute needs to elapse since last ad
	private const int TOTAL_MINUTES_BEFORE_ADS_FRESH_INSTALL = 3;
	private const int TOTAL_MINUTES_BEFORE_OPT_IN_FRESH_INSTALL = 2;
	/// <summary>
	/// Loaded from the stored wall-clock timestamp in initAdLogic, advanced in scaled time by
	/// Update, and set to zero by resetAdTimer.
	/// </summary>
	private static float minutesPlayedSinceLastAd;
	/// <summary>
	/// Set to 2 when a forced ad is armed and to 0 at game start and on death.
	/// </summary>
	public static float GameOverMenuDelaySeconds;

	private const string SCORE_BASELINE = "score_baseline";
	private const string SCORE_BASELINE_DAILY = "score_baseline_daily";
	private const int SCORE_BASELINE_HARD_MIN = 25;
	private const int SCORE_BASELINE_DEFUALT = 50;

	/// <summary>
	/// Score a run must beat before the video option is offered. Kept separately for daily and
	/// normal play and saved in PlayerPrefs.
	/// </summary>
	private static int score_baseline = SCORE_BASELINE_DEFUALT;
	private static int score_baseline_daily = SCORE_BASELINE_DEFUALT;

	// used for ads logic
	private Player player;
	
	private static Heyzap.HZInterstitialAd.AdDisplayListener interstitialListener;
	
	private static WillShowCreative willShowCreativeHandler;
	private static DidDismissCreative didDismissCreativeHandler;
	
	/*----------------- #23421 Beginning of Mintegral Callbacks  ------------------------ */
	// interstitial video callbacks

	void onInterstitialVideoLoadSuccessEvent(string adUnitId)
	{

	}

	void onInterstitialVideoLoadedEvent(string adUnitId)
	{
	}

	/// <summary>
	/// A load failure asks for a new load, still subject to the 15 second gate, and lets the music
	/// resume.
	/// </summary>
	void onInterstitialVideoFailedEvent(string errorMsg)
	{
		RequestMintegralVideoIfAppropiate ();
		shouldResumeAudio = true;
	}

	void onInterstitialVideoShownEvent(string errorMsg)
	{
		shouldPauseAudio = true;
	}

	void onInterstitialVideoShownFailedEvent(string adUnitId)
	{
		RequestMintegralVideoIfAppropiate ();
		shouldResumeAudio = true;
	}

	void onInterstitialVideoClickedEvent(string adUnitId)
	{

	}


	/// <summary>
	/// The timer is reset here directly, because OnAdShown ignores AdShown(true) events.
	/// </summary>
	void onInterstitialVideoDismissedEvent(string errorMsg)
	{
		Debug.Log ("Mintegral ad closed"); 
		resetAdTimer ();
		RequestMintegralVideoIfAppropiate ();
		EventManager.Instance.TriggerEvent(new GameEventType.AdShown(true));
		shouldResumeAudio = true;
	}
	
	/*-------------------------rewarded video callbacks----------------------------------- */
	void onRewardedVideoLoadSuccessEvent(string adUnitId)
	{
	}

	void onRewardedVideoLoadedEvent(string adUnitId)
	{
	}


	void onRewardedVideoFailedEvent(string errorMsg)
	{
		RequestMintegralRewardedVideoIfAppropiate ();
	}

	
	void onRewardedVideoShownFailedEvent(string adUnitId)
	{
		RequestMintegralRewardedVideoIfAppropiate ();
		FailedReward (true);
	}

	
	void onRewardedVideoShownEvent()
	{
		shouldPauseAudio = true;
	}

	void onRewardedVideoClickedEvent(string errorMsg)
	{

	}


	/// <summary>
	/// A new rewarded load is requested first. Whether the reward is given then depends only on the
	/// converted flag.
	/// </summary>
	void onRewardedVideoClosedEvent(MintegralManager.MTGRewardData rewardData)
	{
		RequestMintegralRewardedVideoIfAppropiate();
		shouldResumeAudio = true;

		if (rewardData.converted) {
			GiveReward ();
		} else {
			FailedReward ();
		}
	}

	/*----------------- #23421 End of Mintegral Callbacks  ------------------------ */
	
	void RequestMintegralVideoIfAppropiate()
	{
		if (Purchaser.hasBoughtGame())
			return;

		// Example: a failure 10 s after the last request does nothing, but one at 16 s sends a
		// request and restarts the count.
		if (timePassedSinceLastInterstitialLoadAttempt > 15) {
			timePassedSinceLastInterstitialLoadAttempt = 0;

				Mintegral.requestInterstitialVideoAd(MintegralAdUnit_VideoInterstitial);

		}
	}

	void RequestMintegralRewardedVideoIfAppropiate()
	{
		if (Purchaser.hasBoughtGame())
			return;

		if (timePassedSinceLastRewardedLoadAttempt > 15) {
			timePassedSinceLastRewardedLoadAttempt = 0;

				Mintegral.requestRewardedVideo(MintegralAdUnit_RewardedVideo);

		}
	}

	bool useMintegral()
	{
		if(IsChinese)
			return true;
		
		return false;
	}

	/// <summary>
	/// Each unit id is set twice and the Android values are written last, so those are the ones
	/// kept. The handlers are added with +=, so this method must run only once; Start's firstStart
	/// guard ensures that. Timing state is set by initAdLogic before the ad units are loaded.
	/// </summary>
	void initMintegral()
	{

		Debug.Log ("init mintegral"); 

		string mintegralAppId = MintegralAppID_iOS;
		MintegralAdUnit_RewardedVideo = MintegralUnitAdId_RewardedVideo_iOS;
		MintegralAdUnit_VideoInterstitial = MintegralUnitAdId_VideoInterstitial_iOS;

		mintegralAppId = MintegralAppID_Android;
		MintegralAdUnit_RewardedVideo = MintegralUnitAdId_RewardedVideo_Android;
		MintegralAdUnit_VideoInterstitial = MintegralUnitAdId_VideoInterstitial_Android;

		Mintegral.initMTGSDK(mintegralAppId, MintegralAppKey);


		//interstitial video callbacks
		MintegralManager.onInterstitialVideoLoadSuccessEvent += onInterstitialVideoLoadSuccessEvent;
		MintegralManager.onInterstitialVideoLoadedEvent += onInterstitialVideoLoadedEvent;
		MintegralManager.onInterstitialVideoFailedEvent += onInterstitialVideoFailedEvent;
		MintegralManager.onInterstitialVideoShownEvent += onInterstitialVideoShownEvent;
		MintegralManager.onInterstitialVideoShownFailedEvent += onInterstitialVideoShownFailedEvent;
		MintegralManager.onInterstitialVideoClickedEvent += onInterstitialVideoClickedEvent;
		MintegralManager.onInterstitialVideoDismissedEvent += onInterstitialVideoDismissedEvent;
		
		// rewarded video callbacks
		MintegralManager.onRewardedVideoLoadSuccessEvent += onRewardedVideoLoadSuccessEvent;
		MintegralManager.onRewardedVideoLoadedEvent += onRewardedVideoLoadedEvent;
		MintegralManager.onRewardedVideoFailedEvent += onRewardedVideoFailedEvent;
		MintegralManager.onRewardedVideoShownFailedEvent += onRewardedVideoShownFailedEvent;
		MintegralManager.onRewardedVideoShownEvent += onRewardedVideoShownEvent;
		MintegralManager.onRewardedVideoClickedEvent += onRewardedVideoClickedEvent;
		MintegralManager.onRewardedVideoClosedEvent += onRewardedVideoClosedEvent;

		initAdLogic();

		string[] rewardedAdUnits = new string[] { MintegralAdUnit_RewardedVideo };
		Mintegral.loadRewardedVideoPluginsForAdUnits(rewardedAdUnits);

		MTGInterstitialVideoInfo interstitialInfo = new MTGInterstitialVideoInfo();
		interstitialInfo.adUnitId = MintegralAdUnit_VideoInterstitial;
		MTGInterstitialVideoInfo[] interstitialAdUnits = new MTGInterstitialVideoInfo[] { interstitialInfo };
		Mintegral.loadInterstitialVideoPluginsForAdUnits(interstitialAdUnits);

	}

	/// <summary>
	/// Mintegral is preferred when it applies. If its video is not ready, a load is requested and
	/// the answer comes from Heyzap's availability instead.
	/// </summary>
	bool InterstitialAvailable()
	{
		if (useMintegral() ) {
			if(Mintegral.isVideoReadyToPlay (MintegralAdUnit_VideoInterstitial) )
			{
				return true;

			}
			
			RequestMintegralVideoIfAppropiate ();
		}
		
		return Heyzap.HZInterstitialAd.IsAvailable();		
	}


	/// <summary>
	/// Minutes since a fixed UTC epoch, as a float. Storing this value lets the time since the last
	/// ad survive an app restart.
	/// </summary>
	private static float DateTimeStampMinutes() {
		return (float) (DateTime.UtcNow - new DateTime(2017, 1, 1)).TotalMinutes;
	}

	void Update() {
		// Counts in unscaled time, so the ad still fires while Time.timeScale is 0.
		if (timeUntilForcedAd>0) {
			timeUntilForcedAd -= Time.unscaledDeltaTime;
			if (timeUntilForcedAd<=0) {
				timeUntilForcedAd = -1;
				ShowInterstitial();
			}
		}


		timeBeforeNoodleCreative -= Time.deltaTime;

		if (timePassedSinceLastInterstitialLoadAttempt<30) {
			timePassedSinceLastInterstitialLoadAttempt+= Time.unscaledDeltaTime;
		}

		if (timePassedSinceLastRewardedLoadAttempt<30) {
			timePassedSinceLastRewardedLoadAttempt+= Time.unscaledDeltaTime;
		}

		minutesPlayedSinceLastAd += Time.deltaTime / 60f;

		// Creative checks happen only in the main menu with no run in progress. Session gameplay
		// seconds grow only while the player is playing.
		if (!player.isPlaying() &&
		    GameManager.inMainMenu() &&
		    timeBeforeNoodleCreative <= 0) {
			timeBeforeNoodleCreative = 0.5f;

			showNoodleCreativeIfAppropiate ();
		} else if (player.isPlaying()) {
			sessionGameplayTimeSeconds += Time.deltaTime;
		}

		// Pause is applied before resume, so if both flags are set in the same frame the music
		// ends up resumed.
		if(shouldPauseAudio)
		{
			audioManager.pauseMusic();
			shouldPauseAudio = false;
		}

		if(shouldResumeAudio)
		{
			audioManager.resumeMusic();
			shouldResumeAudio = false;
		}

	}

	void initRewardedVideoCallbacks() {

		// A completed result calls GiveReward, an incomplete one calls FailedReward, and "failed"
		// calls FailedReward(true) to mark an SDK failure. "show" raises AdShown(true), which
		// OnAdShown does not treat as an interstitial.
		Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag) {
			if ( adState.Equals("incentivized_result_complete") ) {
				GiveReward();
			}
			if ( adState.Equals("incentivized_result_incomplete") ) {
				FailedReward();
			}
			if(adState.Equals("show")) {
				EventManager.Instance.TriggerEvent(new GameEventType.AdShown(true));
			}
			if (adState.Equals("hide")) {
			}
			if (adState.Equals("failed")) {
				FailedReward(true);
			}
			if (adState.Equals("available")) {
				//No Action Required, Play An Incentivized Ad
				Debug.Log("Rewarded Video Is Available");
			}
			if (adState.Equals("fetch_failed")) {
				//No Action Required, Run A Game Loop
				Debug.Log("Rewarded Video Fetch Failed");
			}
			if(adState.Equals("audio_starting")) {
				shouldPauseAudio = true;
				
			}
			if(adState.Equals("audio_finished")) {
				shouldResumeAudio = true;		
			}
			

		};
		
		Heyzap.HZIncentivizedAd.SetDisplayListener(listener);
	
	}

	void initInterstitialCallbacks() {

		// "show" raises AdShown(false), and OnAdShown reacts to that by resetting the ad timer.
		Heyzap.HZInterstitialAd.AdDisplayListener listener = delegate(string adState, string adTag ) {
			if (adState.Equals("show")) {
				EventManager.Instance.TriggerEvent(new GameEventType.AdShown(false));
			}
			if (adState.Equals("hide")) {
			}
			if (adState.Equals("failed")) {
				// no-op
			}
			if (adState.Equals("available")) {
				//No Action Required, Play An Interstitial Ad
				Debug.Log("Static Ad Is Available");
			}
			if (adState.Equals("fetch_failed")) {
				//No Action Required, Run A Game Loop
				Debug.Log("Static Ad Failed To Fetch");
			}
			if(adState.Equals("audio_starting")) {
				shouldPauseAudio = true;
				
			}
			if(adState.Equals("audio_finished")) {
				shouldResumeAudio = true;		
			}
		};
		
		Heyzap.HZInterstitialAd.SetDisplayListener(listener);
	}
	
	/// <summary>
	/// The anonymous handlers cannot be removed later, so this runs once from Start. The loop reads
	/// responses until the id is negative. Each response is split on commas, any matching entry
	/// grants the item, and each response is acknowledged so the next call returns the next one.
	/// </summary>
	void cookNoodles() {
		NoodleNewsClient.OnWillShowCreative += delegate(bool shouldMuteAudio) {
			if (shouldMuteAudio) {
				shouldPauseAudio = true;
			}
		};

		NoodleNewsClient.OnDidDismissCreative += delegate(bool positiveActionTaken) {
			shouldResumeAudio = true;
		};
	

		int cookResponseId = -1;

		// fetching cooks
		do {
			cookResponseId = NoodleNewsClient.GetSupportResponseId();
			if (cookResponseId >= 0) {
				string responseContent = NoodleNewsClient.GetSupportResponseContent(cookResponseId);
				if (responseContent.Length > 0) {
					// parse response as comma-delimited list
					string[] components = responseContent.Split(',');
					foreach (string s in components) {
						if (s == "com.zalmevel.leapon.removeads") {
							Purchaser.GrantItem(false);
						}
					}
				}
				NoodleNewsClient.AcknowledgeSupportResponse(cookResponseId);
			}
		} while (cookResponseId >= 0);
	}

	/// <summary>
	/// Safe to call more than once: later calls return early. The display listeners are set before
	/// the flag is raised.
	/// </summary>
	public void initHeyZap() {
		if (heyZapInit)
			return;

		Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
		initInterstitialCallbacks();
		initRewardedVideoCallbacks();
		heyZapInit = true;

		initAdLogic();
	}

	/// <summary>
	/// Example: a stored value of 1000 and a current value of 1003.5 give 3.5 minutes, which passes
	/// the 1 minute gap. With no stored value, the current time is saved and the count starts at
	/// zero.
	/// </summary>
	void initAdLogic() {
		float timestampLastAd = PlayerPrefs.GetFloat("timestamp-last-ad", 0f);
		if (timestampLastAd>0) {
			minutesPlayedSinceLastAd = DateTimeStampMinutes() - timestampLastAd;
		} else {
			minutesPlayedSinceLastAd = 0;
			PlayerPrefs.SetFloat("timestamp-last-ad", AdManager.DateTimeStampMinutes());
		}

		// A clock set backwards would give a negative gap, so it is clamped to zero.
		if (minutesPlayedSinceLastAd<0) {
			//device clock has changed and may/may not be corrupted, default to zero for safety
			minutesPlayedSinceLastAd = 0;
		}
	}
	
	void OnAdShown(GameEventType.AdShown e) {
		if (!e.isRewardVideo) {
			resetAdTimer();
		}
	}

	/// <summary>
	/// A duplicate calls subscribeEvents on the existing instance and then destroys itself at once,
	/// so only one AdManager stays across scenes.
	/// </summary>
	void Awake() {
		Debug.Log ("[AdManager] Awake ");

		if (instanceRef == null) {
			instanceRef = this;
			DontDestroyOnLoad(gameObject);
			subscribeEvents();
        } else {
			instanceRef.subscribeEvents();
			DestroyImmediate (gameObject);
		}

	}

	private void subscribeEvents() {
		EventManager.Instance.AddListener<GameEventType.GameStartedEvent>(OnGameStarted);
		EventManager.Instance.AddListener<GameEventType.PlayerDiedEvent>(OnPlayerDied);
		EventManager.Instance.AddListener<GameEventType.QuitGame>(OnQuit);
		EventManager.Instance.AddListener<GameEventType.ReviewDialogTriggeredAttempt>(OnReviewDialogTriggeredAttempt);
		EventManager.Instance.AddListener<GameEventType.AdShown>(OnAdShown);
		EventManager.Instance.AddListener<GameEventType.OptedIn>(OnOptedIn);
		EventManager.Instance.AddListener<GameEventType.OptedOut>(OnOptedOut);

	}

	/// <summary>
	/// The Player and AudioManager are looked up again on every game start, and the saved baselines
	/// are reloaded. Missing Mintegral videos are then requested ahead of time.
	/// </summary>
	private void OnGameStarted(GameEventType.GameStartedEvent e) {
		player = GameObject.Find("Player").GetComponent<Player>();
		timeBeforeNoodleCreative = 0.5f;	// skip noodle intro
		presentedOptInDialogThisRun = false;

		GameOverMenuDelaySeconds = 0f;
		
		audioManager = GameObject.Find("AudioGameObject").GetComponent<AudioManager>();

		score_baseline = PlayerPrefs.GetInt(SCORE_BASELINE, SCORE_BASELINE_DEFUALT);
		score_baseline_daily = PlayerPrefs.GetInt(SCORE_BASELINE_DAILY, SCORE_BASELINE_DEFUALT);

		alreadyPlayedVideo = false;

		timeUntilForcedAd = -1;
		if (!Purchaser.hasBoughtGame()) {
			if ( useMintegral() && !Mintegral.isVideoReadyToPlay(MintegralAdUnit_RewardedVideo)) {
				RequestMintegralRewardedVideoIfAppropiate ();
			}

			if ( useMintegral() && !Mintegral.isVideoReadyToPlay(MintegralAdUnit_VideoInterstitial)) {
				RequestMintegralVideoIfAppropiate ();
			}
		}
	}

	void Start() {
		Debug.Log ("[AdManager] start ");
		if (firstStart) {
			return;
		}

		player = GameObject.Find("Player").GetComponent<Player>();
		audioManager = GameObject.Find("AudioGameObject").GetComponent<AudioManager>();
		
		use_zplay = false;
		
		Debug.Log ("[AdManager.start] use_zplay value is" + use_zplay);
		
		// Read from RemoteSettings and logged. The ad choices in this code depend on IsChinese.
		require_Chinese=RemoteSettings.GetBool("require_Chinese");		//for setting require_Chinese remotely
		Debug.Log ("[AdManager.start] require_Chinese value is" + require_Chinese);
		
		if(Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
		{
			IsChinese = true;
		}
		else
		{
			IsChinese = false;
		}
		
		if (!Purchaser.hasBoughtGame()) {
			
			if(useMintegral())
			{
				initMintegral();

			}

			initHeyZap();
		
			Heyzap.HZIncentivizedAd.Fetch();
		}

		firstStart = true;
		seenCreativeThisSession = false;
		cookNoodles();
	}

	private void OnReviewDialogTriggeredAttempt(GameEventType.ReviewDialogTriggeredAttempt e) {
		// Only the first review dialog resets the session gameplay seconds, so the 45 second gate
		// for forced ads starts over.
		if (e.wasFirstTime) {
			sessionGameplayTimeSeconds = 0;
		}
	}

	private void OnQuit(GameEventType.QuitGame e) {

		showNoodleCreativeIfAppropiate();
	}

	public void OnApplicationPause(bool paused) {
		// Called when the app resumes; a new NoodleNewsClient session is started then.
		if (!paused) {
			NoodleNewsClient.StartSession("google");
		}
	}

	public void showNoodleCreative() {
		if (NoodleNewsClient.HasPendingCreative()) {
			seenCreativeThisSession = true;
			NoodleNewsClient.ShowCreative();
		}
	}

	private void resetAdTimer() {
		PlayerPrefs.SetFloat("timestamp-last-ad", DateTimeStampMinutes());
		minutesPlayedSinceLastAd = 0;
	}

	/// <summary>
	/// Resets the ad timer in both branches. Paid users get an EarnedExtraLife event and free users
	/// get a VideoSuccess event.
	/// </summary>
	public void GiveReward() {
		resetAdTimer();

		if (!audioManager) {
			audioManager = GameObject.Find("AudioGameObject").GetComponent<AudioManager>();
		} 

		if (Purchaser.hasBoughtGame()) {		// paid users get un-lockable revives (free users videos are from clicking video 'Buy' button)
			EventManager.Instance.TriggerEvent(new GameEventType.EarnedExtraLife());
		} else {
			EventManager.Instance.TriggerEvent(new GameEventType.VideoSuccess());
		}
	}

	public void FailedReward(bool SDKFailure = false) {
		// Paid users never see a failure event.
		if (Purchaser.hasBoughtGame())		// should not fire for paid users
			return;

		EventManager.Instance.TriggerEvent(new GameEventType.VideoFailure(SDKFailure));
	}

	/// <summary>
	/// Any player past the first session passes at once, and rewarded checks also pass after more
	/// than 3 runs. Otherwise the stored "playtime" value, plus the current run's seconds for
	/// rewarded checks, is divided by 60. Example: 100 + 40 = 140, and 140/60 ≈ 2.33 &gt; 2 passes
	/// for rewarded video, but a forced ad needs more than 3, so the value must be above 180.
	/// </summary>
	bool hasPlayedEnoughForAds(bool forRewardVideo=false) {
		if (AnalyticsManager.NumSessionsAllTime>1) {
			return true;
		}
		if (forRewardVideo && AnalyticsManager.NumRunsAllTime>3) {
			return true;
		}

		int runningPlayTimeMinutes = EncryptedPlayerPrefs.GetInt("playtime", 0);
		if (forRewardVideo) {
			runningPlayTimeMinutes += player.getCurrentRunTimeSeconds();
		}
		float minutesPlayed = runningPlayTimeMinutes/60f;

		if (forRewardVideo) {
			return minutesPlayed > TOTAL_MINUTES_BEFORE_OPT_IN_FRESH_INSTALL;
		}
		return minutesPlayed > TOTAL_MINUTES_BEFORE_ADS_FRESH_INSTALL;
	}

	/// <summary>
	/// Each failing check lowers the bar by about 10% and saves it, never going below 25. Example:
	/// a baseline of 50 with a score of 40 returns false and sets the baseline to 45.
	/// </summary>
	bool isPlayerScoreGoodEnough() {
		if (GameManager.playingDaily) {
			if (player.getScore()>score_baseline_daily) {
				return true;
			}

			// lower the bar so different people should get the option over time
			score_baseline_daily -= (Mathf.RoundToInt(score_baseline_daily*0.1f));
			if (score_baseline_daily<SCORE_BASELINE_HARD_MIN) {
				score_baseline_daily = SCORE_BASELINE_HARD_MIN;
			}

			PlayerPrefs.SetInt(SCORE_BASELINE_DAILY, score_baseline_daily);

			return false;
		} else {
			if (player.getScore()>score_baseline) {
				return true;
			}

			// lower the bar so different people should get the option over time
			score_baseline -= (Mathf.RoundToInt(score_baseline*0.1f));
			if (score_baseline<SCORE_BASELINE_HARD_MIN) {
				score_baseline = SCORE_BASELINE_HARD_MIN;
			}

			PlayerPrefs.SetInt(SCORE_BASELINE, score_baseline);

			return false;
		}
	}

	private bool playerBeatHighScore() {
		Player player = GameObject.Find("Player").GetComponent<Player>();
		if (!GameManager.playingDaily)	
			return player.achievedHighScore();
		else
			return player.achievedHighScoreDaily() || player.earnedStarThisRound();
	}

	private bool hasBeenPromptedToReviewGame() {
		int promptedToReview = PlayerPrefs.GetInt("seenRateDialog", 0);
		if (promptedToReview>0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shows a creative at most once per session, only to free players who have played enough and
	/// have already seen the rate dialog.
	/// </summary>
	private void showNoodleCreativeIfAppropiate() {
		if (seenCreativeThisSession)
			return;

		if (Purchaser.hasBoughtGame())
			return;

		if (!hasPlayedEnoughForAds())
			return;

		if (!hasBeenPromptedToReviewGame())
			return;

		showNoodleCreative();
	}

	private void ShowInterstitial() {
		Debug.Log ("show interstitial called");
		
		// Mintegral is used when it applies and is ready; in every other case the Heyzap
		// interstitial is shown.
		if(useMintegral() && Mintegral.isVideoReadyToPlay(MintegralAdUnit_VideoInterstitial)) {
			Debug.Log ("[AdManager-showInterstitial] show Mintegral Ads; use_zplay is " + use_zplay + " and require_Chinese is " + require_Chinese );
			Mintegral.showInterstitialVideoAd(MintegralAdUnit_VideoInterstitial);

		}
		else {
			Heyzap.HZInterstitialAd.Show();
		}
	}

	/// <summary>
	/// Every check must pass: not in the tutorial, not a buyer, an ad available, enough install
	/// playtime, at least 1 minute since the last ad, at least 45 s of session play, and no opt-in
	/// offer this run. The 2 s menu delay is longer than the 1.25 s before the ad fires.
	/// </summary>
	private void showForcedAdIfAppropiate() {
		if (GameManager.tutorialModeOn())
			return;

		if (Purchaser.hasBoughtGame())
			return;

		if (!InterstitialAvailable())		// Interstitial
			return;

		if (!hasPlayedEnoughForAds())
			return;

		if (minutesPlayedSinceLastAd<MINUTES_BETWEEN_ADS)
			return;

		if (sessionGameplayTimeSeconds<45)
			return;

		if (presentedOptInDialogThisRun)
			return;

		// all conditions met, show ad
		GameOverMenuDelaySeconds = 2.0f;
		timeUntilForcedAd = 1.25f;
	}

	/// <summary>
	/// Also works as a prefetch: it asks for a load from any SDK whose video is not ready before
	/// answering. Buyers always get true.
	/// </summary>
	public bool isVideoAvailable() {
		if (Debug.isDebugBuild && TEST_CREATIVES && !TEST_NO_VIDEO)
			return true;

		if (Purchaser.hasBoughtGame())		// purchase (extra life/revive) for users who bought
			return true;
		
		// Mintegral
		if (useMintegral() && !Mintegral.isVideoReadyToPlay(MintegralAdUnit_RewardedVideo)) {
			RequestMintegralRewardedVideoIfAppropiate ();
			
		}
		
		if (heyZapInit && !Heyzap.HZIncentivizedAd.IsAvailable()) {
			Heyzap.HZIncentivizedAd.Fetch();
		}
		
		if ( useMintegral() && Mintegral.isVideoReadyToPlay(MintegralAdUnit_RewardedVideo)) {
			return true;
		}
		
		return Heyzap.HZIncentivizedAd.IsAvailable();
	}
		


	/// <summary>
	/// Order matters: isPlayerScoreGoodEnough lowers the saved baseline each time it fails, so it
	/// is only reached after the cheaper checks pass. In the editor, ad availability is ignored.
	/// </summary>
	public bool shouldDisplayVideoOption() {
		if (Debug.isDebugBuild && ALWAYS_SHOW_OPT_IN)	// this should require debug.isdebugbuild for defaults on
			return true;

		if (presentedOptInDialogThisRun)
			return false;

		if (!hasPlayedEnoughForAds(true))
			return false;

		if (!isPlayerScoreGoodEnough())
			return false;

		// show for non-paying users if we don't have an ad available at the moment
		if (!Application.isEditor && !isVideoAvailable ()) {
			return false;
		}

		return true;
	}
	
	void ShowMintegralRewardedVideo()
	{
		Mintegral.showRewardedVideo (MintegralAdUnit_RewardedVideo, string.Empty, string.Empty );
	}
	
	/// <summary>
	/// Only the first call in a run tries to show a video, and the flag is set even when neither
	/// SDK has one ready. In the editor, later calls give the reward directly.
	/// </summary>
	public void startVideo() {
		if (Purchaser.hasBoughtGame()) {
			GiveReward();
			return;
		}

		if (!alreadyPlayedVideo) {
			alreadyPlayedVideo = true;
			
			if (useMintegral() && Mintegral.isVideoReadyToPlay(MintegralAdUnit_RewardedVideo)) {
				
				Debug.Log("[AdManager-startVideo] show Mintegral Ads; use_zplay is " + use_zplay + " and require_Chinese is " + require_Chinese );
				ShowMintegralRewardedVideo ();
			}else if (Heyzap.HZIncentivizedAd.IsAvailable()) {
				Debug.Log("[AdManager - startVideo] show HZap Ads");
				Debug.Log("[AdManager - startVideo] use_zplay value is " + use_zplay);
				Heyzap.HZIncentivizedAd.Show();
				
			}
		} else if (Application.isEditor) {
			GiveReward(); // so that the animation feedback shows up
		}
	}

	private void OnOptedIn(GameEventType.OptedIn e) {
		presentedOptInDialogThisRun = true;
	}

	private void OnOptedOut(GameEventType.OptedOut e) {
		presentedOptInDialogThisRun = true;
	}

	/// <summary>
	/// Choosing the skull sets the baseline to this run's score, so a later run must beat it. A
	/// death with no possible revival may arm the forced ad.
	/// </summary>
	private void OnPlayerDied(GameEventType.PlayerDiedEvent e) {
		GameOverMenuDelaySeconds = 0f;

		if (e.possibleRevival) {
			presentedOptInDialogThisRun = true;
		}

		if (e.choseSkull) {
			if (GameManager.playingDaily) {
				score_baseline_daily = player.getScore();
				PlayerPrefs.SetInt(SCORE_BASELINE_DAILY, score_baseline_daily);
			} else {
				score_baseline = player.getScore();
				PlayerPrefs.SetInt(SCORE_BASELINE, score_baseline);
			}
		} else if (!e.possibleRevival) {
			showForcedAdIfAppropiate();
		}
	}
}
