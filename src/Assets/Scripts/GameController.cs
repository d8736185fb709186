/*
 * Runs one round of a Unity arcade game in which the player saves pedestrians from traffic, and
 * tracks the round's health, score, multiplier, warning state and power-up modes. Start finds the
 * world, player and a new traffic controller, then calls StartGame, which resets the round and
 * starts coroutines for spawning pedestrians, levelling and hints. Static events from pedestrians,
 * cars, power-ups and the tutorial are subscribed in OnEnable; their handlers update the session
 * lists and counters and raise this class's own delegate events for the UI. Update drains health
 * from the time since the last save; a death during warning mode leads to a revive offer or to
 * gameOver. gameOver persists the session, achievements, inventory and rentals, raises OnGameOver,
 * and then CleanUp destroys the round's objects and this controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameController : MonoBehaviour {
	public GameControllerDelegate OnGameOver;
	public GameControllerHealthChanged OnHealthChanged;
	public GameControllerWarningModeChanged OnWarningModeChanged;
	public GameControllerScoreChanged OnScoreChanged;
	public GameControllerScoreIncremented OnScoreIncremented;
	public GameControllerMultiplierChanged OnMultiplierChanged;
	public GameControllerOnPedosForCurrentMultiplierChanged OnPedosForCurrentMultiplierChanged;
	public GameControllerBonusAchieved OnBonusAchieved;
	/// <summary>
	/// Multiplied by 0.945 on each level-up that happens before 9 * levelTime seconds of play, and
	/// applied to any pedestrian spawn delay above 1 second.
	/// </summary>
	private float delayFactor = 1.0f;
	public GameObject trafficControllerFab;
	public GameplayUIController gameplayUIController;

	/// <summary>
	/// Game time, in seconds since gameStartTime, of the last save or timer reset; Update measures
	/// health from it.
	/// </summary>
	private float savedTime;
	/// <summary>
	/// Seconds the player may go without a save before warning mode starts; UpdateLifetime derives
	/// it from savedCount.
	/// </summary>
	private float lifeTime;
	private bool warningMode;
	/// <summary>
	/// False only while the in-game tutorial is still due and not finished; SetWarningMode then
	/// forces warning off.
	/// </summary>
	private bool warningModeAllowed = true;

	/// <summary>
	/// Seconds each level lasts before levelTimer calls levelUp again; only used when leveling is
	/// true.
	/// </summary>
	public int levelTime;
	public bool leveling;

	public float speedLevelOne;
	public float speedLevelTwo;
	public float speedLevelThree;
	public float speedLevelFour;
	public float speedLevelFive;
	public float speedLevelSix;
	public float speedLevelSeven;
	public float speedLevelEight;
	public float speedLevelNine;
	public float carspawnLevelOne;
	public float carspawnLevelTwo;
	public float carspawnLevelThree;
	public float carspawnLevelFour;
	public float carspawnLevelFive;
	public float carspawnLevelSix;
	public float carspawnLevelSeven;
	public float carspawnLevelEight;
	public float carspawnLevelNine;
	public float pedoSpeedLevelOne;
	public float pedoSpeedLevelTwo;
	public float pedoSpeedLevelThree;
	public float pedoSpeedLevelFour;
	public float pedoSpeedLevelFive;
	public float pedoSpeedLevelSix;
	public float pedoSpeedLevelSeven;
	public float pedoSpeedLevelEight;
	public float pedoSpeedLevelNine;
	public float pedoSpawnLevelOne;
	public float pedoSpawnLevelTwo;
	public float pedoSpawnLevelThree;
	public float pedoSpawnLevelFour;
	public float pedoSpawnLevelFive;
	public float pedoSpawnLevelSix;
	public float pedoSpawnLevelSeven;
	public float pedoSpawnLevelEight;
	public float pedoSpawnLevelNine;

	/// <summary>
	/// Selects which of the nine speed and spawn settings levelUp applies; after level 9 it is
	/// picked at random.
	/// </summary>
	private int currentLevel;
	/// <summary>
	/// Counts every level reached and is never randomized, unlike currentLevel.
	/// </summary>
	private int realLevel;
	/// <summary>
	/// Set once level 9 has been applied, after which levelUp chooses levels 2 to 9 at random.
	/// </summary>
	private bool looped;

	//Crowd Movement
	public float stopDistance;
	public float pedestrianSpawnDelay;
	public float pedestrianSpeed;

	//Game Stats
	private int deadCount;
	private int savedCount;
	private int saveStreak;
	private int sessionRecoveries;
	private int score;
	private float health;
	private float currentScoreMultiplier;

	/// <summary>
	/// Kills needed in one round before the in-game tutorial is shown, when it has not been
	/// completed.
	/// </summary>
	private int numDeathsRequiredForInGameTutorial = 5;

	//Events
	private List<VehicleDestroy> sessionVehicleDestroys;
	private List<PedestrianSave> sessionPedestrianSaves;
	private List<PedestrianKill> sessionPedestrianKills;
	/// <summary>
	/// Holds the latest save for each pedestrian tag in this round; with the history dictionary it
	/// tells whether a tag was ever saved.
	/// </summary>
	private Dictionary<string, PedestrianSave> sessionPedestrianSaveDictionary;
	private Dictionary<string, PedestrianSave> historyPedestrianSaveDictionary;
	private List<PowerUp> sessionPowerUps;

	/// <summary>
	/// Spawned pedestrian objects; entries turn null once Unity destroys them, so
	/// CleanUpActivePedestrians prunes them before use.
	/// </summary>
	private List<GameObject> activePedestrians;
	private WorldGenerator worldGen;
	private PlayerController playerController;
	private TrafficController trafficController;
	private float gameStartTime;
	private bool gameActive;
	private bool pedestriansActive;
	private bool paused;

	private float timeScaleBeforePause;
	private float timeScaleBeforeInGameTutorial;
	private Weather previousWeather;
	private bool hellMode;
	private bool drunkMode;
	private GameObject gamePedos;
	/// <summary>
	/// Zero only before the first spawn; afterwards holds the last direction, 1 or -1, used to bias
	/// the next one.
	/// </summary>
	private int lastPedoDirection;
	private DateTime? lastUsedTrafficCones;
	private List<ShownHint> currentGameShownHints;
	/// <summary>
	/// Revives left in the round; StartGame sets it to 1 and ContinueGame uses it up.
	/// </summary>
	private int numContinues;

	private bool shouldShowInGameTutorial;
	private bool hasFinishedShowingInGameTutorial;

	void Awake () {
		// Restores the normal clock, since a previous round may have left it paused, frozen for
		// the revive screen or slowed by warning mode.
		Time.timeScale = 1;
		// Parent object for every spawned pedestrian, so CleanUp can remove them all by destroying
		// it.
		gamePedos = new GameObject("GamePedos");
	}

	/// <summary>
	/// Resets shared scene objects for a fresh round: reloads the marquee text, turns the player
	/// back to zero rotation and clears blood splatters.
	/// </summary>
	public static void ResetGameSpace() {
		MarqueeTextController marqueeController = GameObject.FindGameObjectWithTag ("MarqueeText").GetComponent<MarqueeTextController> ();
		marqueeController.Reload ();
		PlayerController controller = GameObject.FindGameObjectWithTag("CrossGuard").GetComponent<PlayerController>();
		controller.transform.rotation = Quaternion.Euler (new Vector3(0,0,0));
		BloodSplatterManager.instance.CleanUp();
	}

	// Use this for initialization
	void Start () {
		
		// Runs before StartGame so lifeTime is set before Update first compares against it.
		UpdateLifetime();

		GameObject world = GameObject.FindGameObjectWithTag("World");
		worldGen = world.GetComponent<WorldGenerator>();

		playerController = GameObject.FindGameObjectWithTag("CrossGuard").GetComponent<PlayerController>();
		// The traffic controller must exist before StartGame, which calls StartTrafficForGameplay
		// on it.
		trafficController = Instantiate(trafficControllerFab).GetComponent<TrafficController>();

		StartGame();
	}

	/// <summary>
	/// The subscribed events are static, so each subscription has to be removed in OnDisable or the
	/// handlers would keep running for a disabled controller.
	/// </summary>
	void OnEnable() {
		StartObservingEvents();
	}

	void OnDisable() {
		StopObservingEvents();
	}

	private void StartObservingEvents() {
		PedestrianController.OnPedestrianSaved += PedestrianSaved;
		PedestrianController.OnPedestrianDied += PedestrianDied;
		CarController.OnCarExploded += CarExploded;
		PowerUpController.OnPowerUpStarted += OnPowerUpStarted;
		PowerUpController.OnPowerUpEnded += OnPowerUpEnded;
		PowerUpController.OnScorePickUpCollected += OnScorePickupCollected;

		PlayerController.PlayerDidUseTrafficCones += OnPlayerUsedTrafficCones;

		InGameTutorialViewController.OnInGameTutorialStarted += OnInGameTutorialStarted;
		InGameTutorialViewController.OnInGameTutorialFinished += OnInGameTutorialEnded;
	}

	private void StopObservingEvents() {
		PedestrianController.OnPedestrianSaved -= PedestrianSaved;
		PedestrianController.OnPedestrianDied -= PedestrianDied;
		CarController.OnCarExploded -= CarExploded;
		PowerUpController.OnPowerUpStarted -= OnPowerUpStarted;
		PowerUpController.OnPowerUpEnded -= OnPowerUpEnded;
		PowerUpController.OnScorePickUpCollected -= OnScorePickupCollected;

		PlayerController.PlayerDidUseTrafficCones -= OnPlayerUsedTrafficCones;

		InGameTutorialViewController.OnInGameTutorialStarted -= OnInGameTutorialStarted;
		InGameTutorialViewController.OnInGameTutorialFinished -= OnInGameTutorialEnded;
	}

	public void Pause() {
		paused = true;
		// Kept so Unpause restores warning-mode slowdown (0.7) rather than always resetting to 1.
		timeScaleBeforePause = Time.timeScale;
		StartCoroutine(SlowDown());
	}

	/// <summary>
	/// Drops the clock almost to a stop first; WaitForSeconds uses scaled time, so 0.005 seconds at
	/// scale 0.01 takes about half a real second before time freezes, unless Unpause came first.
	/// </summary>
	IEnumerator SlowDown() {
		Time.timeScale = 0.01f;
		yield return new WaitForSeconds(0.005f);
		if (paused) Time.timeScale = 0;
	}

	public void Unpause() {
		paused = false;
		Time.timeScale = timeScaleBeforePause;
	}

	public bool IsPaused() {
		return paused;
	}

	public void StartGame() {
		// Read first, because warning-mode permission at the end of this method depends on it.
		shouldShowInGameTutorial = !PersistenceController.HasCompletedInGameTutorial();
		gameActive = true;
		gameStartTime = Time.time;
		currentGameShownHints = new List<ShownHint> ();

		GameSave save = PersistenceController.GameSave();
		// Counted before this round is saved, so the first ever round passes 0.
		int numberOfPreviousPlays = save.gameSessions.Count; //do this here before we start recording the number of plays for this game
		PedoSpawnController.instance.UpdatePedoProbabilities(numberOfPreviousPlays);

		historyPedestrianSaveDictionary = save.HistoryPedestrianSaves();
		sessionPedestrianSaveDictionary = new Dictionary<string, PedestrianSave>();

		sessionVehicleDestroys = new List<VehicleDestroy>();
		sessionPowerUps = new List<PowerUp>();

		//Enable bazooka if it should be. Slightly different from the inventory bazooka which is dependent
		//on owning it or renting it
		PurchaseHistory purchases = PersistenceController.PurchaseHistory();
		// Bazooka is enabled if owned or rented, else if today's daily reward needs it, else as a
		// free trial when the player wants one and has never used it.
		bool bazookaEnabled = purchases.OwnsBazooka() || purchases.RentingBazooka();

		if (!bazookaEnabled) {
			bazookaEnabled = DailyReward.BazookaRequiredForCurrentReward();
		}

		if (!bazookaEnabled && PersistenceController.WantsFreeTaste() && !save.HasUsedBazooka()) {
			bazookaEnabled = true;
		}

		playerController.SetBazookaEnabled(bazookaEnabled);

		if (bazookaEnabled && !PersistenceController.HasCompletedBazookaTutorial()) {
			gameplayUIController.ShowBazookaTutorial();
		}

		playerController.SetMovementEnabled(true);
		GetComponent<PowerUpController>().SpawnPowerUpAfterDelay();
		GetComponent<PowerUpController>().SpawnPickUpAfterDelay();

		// Broadcasts the current health value so listeners start in sync.
		SetHealth (health);
		setDeadCount (0);
		setSavedCount (0);
		saveStreak = 0;
		SetScore (0);
		numContinues = 1;

		sessionPedestrianSaves = new List<PedestrianSave>();
		sessionPedestrianKills = new List<PedestrianKill>();
		activePedestrians = new List<GameObject> ();

		SetWarningMode (false);
		trafficController.StartTrafficForGameplay();
		// Computed with an empty save list, giving the multiplier a round starts with.
		currentScoreMultiplier = ScoreCalculator.ScoreMultiplierForSaved (sessionPedestrianSaves, GameTime ());

		// Guard so a second spawn loop is never started while one is running; RestartGame clears
		// the flag after stopping all coroutines.
		if (!pedestriansActive) {
			StartCoroutine(startPedestrians());
		}

		if (leveling) {
			currentLevel = 1;
			realLevel = 1;
			looped = false;
			// Applies level 1 and starts the levelTimer chain, which calls levelUp again every
			// levelTime seconds.
			levelUp ();
		}

		Instantiate (PrefabFetcher.instance.biplane).GetComponent<PlaneController> ().ShowFromRight ();

		lastUsedTrafficCones = PersistenceController.LastUsedTrafficCones();
		StartCoroutine(CheckForTrafficConesHint ());

		// Must run after shouldShowInGameTutorial is set above.
		UpdateWarningModeAllowed();
	}

	public void RestartGame() {
		// Stops the spawn, level, hint and animation coroutines of the old round before StartGame
		// starts new ones.
		StopAllCoroutines ();
		pedestriansActive = false;
		savedTime = 0;
		StartGame ();
		UpdateLifetime ();
		trafficController.StartTrafficForGameplay();
		// Pedestrians from the old round are found by tag, since activePedestrians was replaced by
		// StartGame.
		GameObject[] pedestrians = GameObject.FindGameObjectsWithTag("Pedestrian");
		foreach (GameObject pedestrian in pedestrians) {
			Destroy (pedestrian);	
		}
	}

	private void OnInGameTutorialStarted(InGameTutorialViewController controller) {
		// Freezes the game while the tutorial is open and keeps the old scale to restore
		// afterwards.
		timeScaleBeforeInGameTutorial = Time.timeScale;
		Time.timeScale = 0.0f;
	}

	private void OnInGameTutorialEnded(InGameTutorialViewController controller) {
		shouldShowInGameTutorial = false;
		hasFinishedShowingInGameTutorial = true;
		Time.timeScale = timeScaleBeforeInGameTutorial;
		// Gives the player a full lifeTime again after the tutorial, and UpdateWarningModeAllowed
		// lets warning mode start from now on.
		ResetTimer();
		UpdateWarningModeAllowed();
	}

	private float GameTime() {
		// Time.time is scaled, so this clock slows in warning mode and stops while time is frozen.
		return Time.time - gameStartTime;
	}

	// Update is called once per frame
	void Update () {
		if (!gameActive || paused) {
			return;
		}
		// Once more than lifeTime seconds pass without a save, warning mode starts; hell mode
		// never triggers it.
		if (GameTime() - savedTime > lifeTime && (!hellMode)) {
			SetWarningMode(true);
		}

		// Health falls linearly from 1 at the last save; with lifeTime 12 and 6 seconds elapsed it
		// is 0.5, and it goes below 0 once the time is exceeded.
		float healthDelta = 1.0f - (GameTime() - savedTime) / lifeTime;
		if (hellMode) {
			healthDelta = 1.0f;
		}
		SetHealth(healthDelta);
	}

	public void SetHealth(float health) {
		this.health = health;
		if (OnHealthChanged != null) {
			OnHealthChanged.Invoke(this, health);
		}
	}

	/// <summary>
	/// The sound and OnMultiplierChanged fire only when the value actually changes; the sound only
	/// when the new multiplier is above 1.
	/// </summary>
	public void SetScoreMultiplier(float updatedMultiplier) {
		float previousMultiplier = currentScoreMultiplier;
		currentScoreMultiplier = updatedMultiplier;
		if (updatedMultiplier != previousMultiplier) {
			if (updatedMultiplier > 1.0f) {
				SoundEffectsController.instance.PlayLevelUpSound ();
			}
			if (OnMultiplierChanged != null) {
				OnMultiplierChanged.Invoke (this, currentScoreMultiplier);
			}
		}
	}

	/// <summary>
	/// Checks every 2 seconds of scaled time, so no checks happen while time is frozen; paused or
	/// finished rounds are skipped.
	/// </summary>
	private IEnumerator CheckForTrafficConesHint() {
		while (true) {
			yield return new WaitForSeconds(2.0f);
			if (!gameActive || IsPaused ()) {
				continue;
			}
			if (ShouldShowTrafficConeHint ()) {
				ShowTrafficConesHint ();
			}
		}
	}

	/// <summary>
	/// Never shows the cones hint while the in-game tutorial is pending or after it has been shown,
	/// and at most once per round.
	/// </summary>
	private bool ShouldShowTrafficConeHint() {
		if (shouldShowInGameTutorial || hasFinishedShowingInGameTutorial) {
			return false;
		}
		bool timeToShowHint = false;
		double timeSinceLastTrafficCones = 0;
		List<ShownHint> previousTrafficConeHints = ShownHint.ShownHintsWithTag (PersistenceController.ShownHints(), Hint.MidGameTrafficConesHintTag, ShownHint.HintContextMidGame);
		DateTime? lastShownHint = ShownHint.LastDateShownHint (currentGameShownHints, Hint.MidGameTrafficConesHintTag, ShownHint.HintContextMidGame);
		if (lastShownHint.HasValue) { //if we just showed a hint in this game session, don't show another
			timeToShowHint = false;
		}
		else if (lastUsedTrafficCones.HasValue) {
			// Players who have used cones before get the hint after 10 seconds of play if they had
			// fewer than 3 earlier hints and last used cones over 200 seconds ago, or if that use
			// was over 432000 seconds ago.
			bool enoughTimeInSession = GameTime () > 10f;
			timeSinceLastTrafficCones = (DateTime.Now - lastUsedTrafficCones.Value).TotalSeconds;
			bool playerDoesntNeedHelp = previousTrafficConeHints.Count < 3 && timeSinceLastTrafficCones > 200f;
			bool sufficientlyLongSinceLastHint = timeSinceLastTrafficCones > 432000f; //5 days
			if (enoughTimeInSession) {
				if (playerDoesntNeedHelp || sufficientlyLongSinceLastHint) {
					timeToShowHint = true;
				}
			}
		}
		else {
			bool enoughTimeInSession = GameTime () > 10f;
			// A player who has never used cones is shown the hint once, after 10 seconds of play.
			timeSinceLastTrafficCones = GameTime(); //just return the number of seconds we've been playing, call it "timeSinceLastTrafficCones"
			if (enoughTimeInSession && !lastShownHint.HasValue) { //only show the message once, otherwise show instead of using cone
				timeToShowHint = true;
			}
		}

		return timeToShowHint;
	}

	public void ShowTrafficConesHint() {
		Hint conesHint = Hint.MidGameTrafficConesHint();
		// Recorded in currentGameShownHints so ShouldShowTrafficConeHint skips later checks this
		// round and gameOver persists it.
		ShownHint shownConesHint = new ShownHint (conesHint, ShownHint.HintContextMidGame);
		currentGameShownHints.Add (shownConesHint);

		gameplayUIController.AttemptShowInGameHint(shownConesHint);
	}

	/// <summary>
	/// Each levelUp starts a new timer, so the chain continues until the coroutines are stopped.
	/// </summary>
	IEnumerator levelTimer() {
		yield return new WaitForSeconds(levelTime);

		currentLevel = currentLevel + 1;
		realLevel = realLevel + 1;
		levelUp ();
	}

	private void UpdateWarningModeAllowed() {
		// Warning mode is blocked only while the tutorial is due and not yet finished.
		warningModeAllowed = !shouldShowInGameTutorial || hasFinishedShowingInGameTutorial;
	}

	/// <summary>
	/// Desaturation, time scale and the event change only on a real transition, so Update may call
	/// this every frame at no extra cost.
	/// </summary>
	public void SetWarningMode(bool warning) {
		if (!warningModeAllowed) {
			warning = false;
		}
		bool previousWarningMode = warningMode;

		warningMode = warning;

		if (previousWarningMode == warning) {
			return;
		}

		if (warning) {
			SetDesaturated(true);
			// Warning mode slows the whole game, including GameTime, to 70 percent.
			Time.timeScale = 0.7f;
		}
		else {
			SetDesaturated(false);
			Time.timeScale = 1.0f;
		}

		if (OnWarningModeChanged != null) {
			OnWarningModeChanged.Invoke(this, warning);
		}
	}

	/// <summary>
	/// On both entering and leaving hell mode, every live pedestrian is exploded and the list
	/// emptied, so no pedestrian spans the two modes.
	/// </summary>
	public void SetHellMode(bool hellMode) {
		this.hellMode = hellMode;
		CleanUpActivePedestrians();
		foreach (GameObject pedoGameObject in activePedestrians) {
			PedestrianController pedController = pedoGameObject.GetComponent<PedestrianController> ();
			pedController.Explode (false);
		}
		activePedestrians = new List<GameObject>();
		playerController.gameObject.GetComponent<PlayerAppearanceController>().SetShowAsAngel (hellMode);
	}

	public void SetAlienAbduction() {
		StartCoroutine (PerformAbductionAfterDelay (1f, 2f));
	}

	/// <summary>
	/// Plays the ship sound, waits delay seconds, spawns the UFO and waits for its animation, then
	/// abducts every live pedestrian except the JoeHuman tag and all cars, awards 1000 points and
	/// resets the timer.
	/// </summary>
	IEnumerator PerformAbductionAfterDelay(float delay, float abductionAnimationDelay) {
		SoundEffectsController.instance.PlaySpaceShipAppear();
		yield return new WaitForSeconds(delay);
		UFOController UFOController = Instantiate (PrefabFetcher.instance.UFO).GetComponent<UFOController> ();
		UFOController.AnimateToAbductionPosition(abductionAnimationDelay);
		yield return new WaitForSeconds(abductionAnimationDelay);
		CleanUpActivePedestrians();
		foreach (GameObject pedoGameObject in activePedestrians) {
			PedestrianController pedController = pedoGameObject.GetComponent<PedestrianController> ();
			if (pedController.GetPedestrian().tag != "JoeHuman") {
				pedController.Abduct ();
			}
		}
		trafficController.AbductAllCars ();
		IncrementScore (1000, playerController.transform.position);
		SoundEffectsController.instance.PlaySpaceShipAbduction();
		ResetTimer ();
	}

	/// <summary>
	/// Saturation 0.2 gives the faded look of warning mode; 1.0 restores normal colour.
	/// </summary>
	private void SetDesaturated(bool desaturated) {
		if (desaturated) {
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves> ().saturation = 0.2f;
		}
		else {
			Camera.main.GetComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves> ().saturation = 1.0f;
		}
	}
	
	/// <summary>
	/// Restarts the no-save countdown; leaving warning mode this way counts as a recovery, and five
	/// recoveries earn an achievement.
	/// </summary>
	public void ResetTimer() {
		savedTime = GameTime();
		if (warningMode) {
			sessionRecoveries++;
			SetWarningMode(false);
			playerController.CelebrateRecovery();
		}
	}

	private void levelUp() {

		// After level 9, each level is drawn at random; Random.Range with ints excludes the top
		// value, giving 2 to 9.
		if (looped == true) {
			currentLevel = UnityEngine.Random.Range (2, 10);
		}

		// Started before applying settings, so the next level-up comes levelTime seconds from now.
		StartCoroutine (levelTimer());
		
		switch (currentLevel) {
		case 1:
			trafficController.trafficSpeedUpdate(speedLevelOne);
			trafficController.carSpawnUpdate(carspawnLevelOne);
			pedestrianSpeed = pedoSpeedLevelOne;
			pedestrianSpawnDelay = pedoSpawnLevelOne;
			break;
		case 2:
			trafficController.trafficSpeedUpdate(speedLevelTwo);
			trafficController.carSpawnUpdate(carspawnLevelTwo);
			pedestrianSpeed = pedoSpeedLevelTwo;
			pedestrianSpawnDelay = pedoSpawnLevelTwo;
			break;
		case 3:
			trafficController.trafficSpeedUpdate(speedLevelThree);
			trafficController.carSpawnUpdate(carspawnLevelThree);
			pedestrianSpeed = pedoSpeedLevelThree;
			pedestrianSpawnDelay = pedoSpawnLevelThree;
			break;
		case 4:
			trafficController.trafficSpeedUpdate(speedLevelFour);
			trafficController.carSpawnUpdate(carspawnLevelFour);
			pedestrianSpeed = pedoSpeedLevelFour;
			pedestrianSpawnDelay = pedoSpawnLevelFour;
			break;
		case 5:
			trafficController.trafficSpeedUpdate(speedLevelFive);
			trafficController.carSpawnUpdate(carspawnLevelFive);
			pedestrianSpeed = pedoSpeedLevelFive;
			pedestrianSpawnDelay = pedoSpawnLevelFive;
			break;
		case 6:
			trafficController.trafficSpeedUpdate(speedLevelSix);
			trafficController.carSpawnUpdate(carspawnLevelSix);
			pedestrianSpeed = pedoSpeedLevelSix;
			pedestrianSpawnDelay = pedoSpawnLevelSix;
			break;
		case 7:
			trafficController.trafficSpeedUpdate(speedLevelSeven);
			trafficController.carSpawnUpdate(carspawnLevelSeven);
			pedestrianSpeed = pedoSpeedLevelSeven;
			pedestrianSpawnDelay = pedoSpawnLevelSeven;
			break;
		case 8:
			trafficController.trafficSpeedUpdate(speedLevelEight);
			trafficController.carSpawnUpdate(carspawnLevelEight);
			pedestrianSpeed = pedoSpeedLevelEight;
			pedestrianSpawnDelay = pedoSpawnLevelEight;
			break;
		case 9:
			trafficController.trafficSpeedUpdate(speedLevelNine);
			trafficController.carSpawnUpdate(carspawnLevelNine);
			pedestrianSpeed = pedoSpeedLevelNine;
			pedestrianSpawnDelay = pedoSpawnLevelNine;
			break;
		}
		// Spawns speed up only during the first nine levels' worth of time; with levelTime 30 that
		// is 270 seconds, and after three level-ups the factor is 0.945^3, about 0.84.
		if (GameTime() < 9*levelTime) {
			delayFactor = delayFactor * 0.945f;
		}
		// Delays of 1 second or less are left as set; a delay of 2.0 with factor 0.84 becomes
		// about 1.69.
		if (pedestrianSpawnDelay > 1) {
			pedestrianSpawnDelay = pedestrianSpawnDelay * delayFactor;
		}
		if (currentLevel == 9 && looped == false) {
			looped = true;
		}
	}
	

	/// <summary>
	/// 0 to 5 saves allow 12 seconds, 6 to 10 allow 9, then the time falls linearly; 30 saves give
	/// Lerp(9, 3, 19/39), about 6.1 seconds, and Lerp clamps at 3 from 50 saves on.
	/// </summary>
	private void UpdateLifetime() {
		if (savedCount < 6) {
			lifeTime = 12;
		} else if (savedCount < 11) {
			lifeTime = 9;
		} else {
			lifeTime = Mathf.Lerp (9, 3, (savedCount - 11) / 39f);
		}
		Debug.Log ("savedCount is " + savedCount + " and lifeTime is " + lifeTime + " and time is " + GameTime() );
	}

	float HellModeSpawnDelay() {
		return 0.3f;
	}
	
	/// <summary>
	/// Waits 1 second, then spawns one pedestrian per delay until pedestriansActive is cleared or
	/// the coroutine is stopped.
	/// </summary>
	IEnumerator startPedestrians() {
		pedestriansActive = true;
		
		yield return new WaitForSeconds(1f);
		
		float rushProbability = 0.025f;
		while (pedestriansActive) {
			// About 2.5 percent of spawns are rushes, never in hell mode; a rush always uses
			// direction 1.
			bool inRush = UnityEngine.Random.value < rushProbability && !hellMode;
			int direction = 1;
			// The first spawn picks either direction evenly; after that the opposite direction of
			// the last spawn is chosen 70 percent of the time.
			if (lastPedoDirection == 0) {
				direction = -1 + 2 * UnityEngine.Random.Range(0, 2);
			}
			else if (lastPedoDirection == 1) {
				float rand = UnityEngine.Random.value;
				direction = rand > 0.7f ? 1 : -1;
			}
			else {
				float rand = UnityEngine.Random.value;
				direction = rand > 0.7f ? -1 : 1;
			}

			if (inRush) {
				direction = 1;
			}
			lastPedoDirection = direction;
			addPedestrianInDirection(direction, inRush);
			// Hell mode ignores the level's spawn delay and spawns every 0.3 seconds.
			float delay = hellMode ? HellModeSpawnDelay() : pedestrianSpawnDelay;
			yield return new WaitForSeconds(delay);
		}
	}

	private void OnPowerUpStarted(PowerUp powerUp) {
		if (powerUp == PowerUp.hell) {
			// Both hell and abduction reset the timer first, so an active warning ends before the
			// mode starts.
			ResetTimer();
			SetHellMode(true);
		}
		else if (powerUp == PowerUp.drunk) {
			SetDrunkMode(true);
		}
		else if (powerUp == PowerUp.airStrike) {
			StartCoroutine(StartAirstrike(1.0f));
		}
		else if (powerUp == PowerUp.abduction) {
			ResetTimer();
			SetAlienAbduction();
		}
		// Every started power-up is recorded, including ones not handled above, for the
		// drunk-twice achievement.
		sessionPowerUps.Add(powerUp);
	}

	private void OnPowerUpEnded(PowerUp powerUp) {
		if (powerUp == PowerUp.hell) {
			ResetTimer();
			SetHellMode(false);
		}
		else if (powerUp == PowerUp.drunk) {
			SetDrunkMode(false);
		}
	}

	private void OnPlayerUsedTrafficCones() {
		lastUsedTrafficCones = DateTime.Now;
	}

	/// <summary>
	/// Pickup points go through IncrementScore, so the UI gets the position for its floating score.
	/// </summary>
	private void OnScorePickupCollected(ScorePickUp pickUp, Vector3 pickUpPosition) {
		IncrementScore(pickUp.amount, pickUpPosition);
	}

	IEnumerator StartAirstrike( float delay) {
		SoundEffectsController.instance.PlayAirstrikeFlyover();
		yield return new WaitForSeconds(delay);
		Instantiate (PrefabFetcher.instance.nukePlane);
	}
	
	/// <summary>
	/// Direction -1 starts 5 units in from the left bound at depth 4, direction 1 starts 5 in from
	/// the right bound at depth 2, and rushes use depth 5 on either side.
	/// </summary>
	private void addPedestrianInDirection(int direction, bool inRush) {
		float yOffset;
		float xStartPosition;
		float yOffsetMin = 4.0f;
		float yOffsetMax = 2.0f;
		float yOffsetRush = 5.0f;
		if (direction == -1) {
			xStartPosition = worldGen.getLeftBound() + 5;
			yOffset = inRush ? yOffsetRush : yOffsetMin;
		} else {
			xStartPosition = worldGen.getRightBound() - 5;
			yOffset = inRush ? yOffsetRush : yOffsetMax;
		}
		Vector3 startPosition = new Vector3 (xStartPosition, 0, yOffset);

		// Speed is recomputed from savedCount at every spawn, replacing whatever levelUp set: 15
		// saves give Lerp(2, 4, 0.5) = 3, and from 30 saves it stays 4.
		pedestrianSpeed = Mathf.Lerp (2.0f, 4.0f, savedCount / 30.0f);
		// Rush pedestrians move 1.5 times faster; in hell mode the velocity is then tripled.
		float pedoSpeed = inRush ? pedestrianSpeed * 1.5f : pedestrianSpeed;
		Vector3 velocity = new Vector3(direction*pedoSpeed, 0, 0);
		Pedestrian pedestrian = PedoSpawnController.instance.SpawnPedo(GameTime(), null, null, hellMode);
		GameObject pedoPrefab = PrefabFetcher.instance.PrefabForTag(pedestrian.tag);

		GameObject pedo = Instantiate(pedoPrefab);
		pedo.transform.SetParent (gamePedos.transform);
		pedo.transform.position = startPosition;
		pedo.tag = "Pedestrian";

		PedestrianController pedoController = pedo.GetComponent<PedestrianController>();
		pedoController.SetVelocity(velocity);
		pedoController.SetPedestrian(pedestrian);
		if (hellMode) {
			pedoController.SetVelocity (velocity * 3);
		}

		bool alreadySavedPedoOnce = hasSavedPedestrian (pedestrian);
		activePedestrians.Add(pedo);
	}

	/// <summary>
	/// True when the tag was saved in this round or in any persisted session.
	/// </summary>
	private bool hasSavedPedestrian(Pedestrian pedo) {
		return sessionPedestrianSaveDictionary.ContainsKey(pedo.tag) || historyPedestrianSaveDictionary.ContainsKey(pedo.tag);
	}
	
	/// <summary>
	/// Records the kill and scores it, shows the tutorial after enough kills, and ends or pauses
	/// the round for a revive when this kill happens during warning mode.
	/// </summary>
	public void PedestrianDied(Pedestrian pedestrian, PedestrianController pedoController) {
		Camera.main.GetComponent<CameraShake> ().DoLargeShake ();
		PedestrianKill pedestrianKill = new PedestrianKill ();
		pedestrianKill.pedestrianTag = pedestrian.tag;
		pedestrianKill.dateTime = DateTimeExtension.FormattedString (DateTime.Now);
		sessionPedestrianKills.Add (pedestrianKill);
		saveStreak = 0;
		addToDeadCount(1);
		int scoreDelta = ScoreCalculator.ScoreDeltaForDead (pedestrian, sessionPedestrianSaves, GameTime (), hellMode);
		Vector3 scorePosition = playerController.transform.position;
		// Without a pedestrian controller, the floating score appears at the player instead.
		if (pedoController != null) {
			scorePosition = pedoController.transform.position;
		}
		IncrementScore (scoreDelta, scorePosition);

		if (shouldShowInGameTutorial && sessionPedestrianKills.Count >= numDeathsRequiredForInGameTutorial) {
			gameplayUIController.ShowInGameTutorial();
		}

		// Time.timeScale > 0 keeps a second kill from triggering again while the revive screen or
		// tutorial has time frozen.
		if (warningMode && !hellMode && gameActive && Time.timeScale > 0) {
			GameOverOrContinue ();
		}
	}
	
	/// <summary>
	/// The save is recorded before scoring, so ScoreCalculator sees it; ResetTimer comes last, so
	/// the bonus is still computed with the warning mode in force at the time of the save.
	/// </summary>
	public void PedestrianSaved(Pedestrian pedestrian, PedestrianController pedoController) {
		PedestrianSave pedestrianSave = new PedestrianSave();
		pedestrianSave.pedestrianTag = pedestrian.tag;
		pedestrianSave.dateTime = DateTimeExtension.FormattedString(DateTime.Now);
		sessionPedestrianSaves.Add(pedestrianSave);
		// Keyed by tag, so repeated saves of the same type keep only the latest entry.
		sessionPedestrianSaveDictionary[pedestrianSave.pedestrianTag] = pedestrianSave;
		addToSavedCount(1);
		saveStreak++;
		int scoreDelta = ScoreCalculator.ScoreDeltaForSaved (pedestrian, sessionPedestrianSaves, GameTime (), hellMode);

		Vector3 scorePosition = playerController.transform.position;
		if (pedoController != null) {
			scorePosition = pedoController.transform.position;
		}
		IncrementScore (scoreDelta, scorePosition);

		DisableGlowOnActivePedestrians (pedestrian);
		Bonus bonus = ScoreCalculator.BonusForSaved (pedestrian, sessionPedestrianSaves, GameTime (), warningMode, saveStreak, hellMode);


		if (bonus != null) {
			if (OnBonusAchieved != null) {
				OnBonusAchieved(this, bonus);
			}
			// Bonus points go straight to the score without OnScoreIncremented, so no floating
			// score is shown for them.
			SetScore(score + bonus.points);
		}

		SetScoreMultiplier (ScoreCalculator.ScoreMultiplierForSaved (sessionPedestrianSaves, GameTime ()));
		UpdateCurrentMultiplierPedos ();

		ResetTimer();

		if (SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityVibrate)) {
			Handheld.Vibrate();
		}
	}

	/// <summary>
	/// Saves made toward the next multiplier level; with 12 saves and a level size of 5 this gives
	/// 2.
	/// </summary>
	public int GetCurrentMultiplierPedos() {
		return sessionPedestrianSaves.Count % ScoreCalculator.pedosPerMultiplierLevel;
	}

	void UpdateCurrentMultiplierPedos() {
		int numPedosForCurrentMultiplier = GetCurrentMultiplierPedos ();
		if (OnPedosForCurrentMultiplierChanged != null) {
			OnPedosForCurrentMultiplierChanged(this, numPedosForCurrentMultiplier);
		}
	}
	
	void addToDeadCount(int dead) {
		setDeadCount(deadCount + dead);
	}
	
	void addToSavedCount(int saved) {
		setSavedCount(savedCount + saved);
		// Saving more pedestrians shortens the time allowed between saves.
		UpdateLifetime ();
	}
	
	void setDeadCount(int dead) {
		deadCount = dead;
	}
	
	void setSavedCount(int saved) {
		savedCount = saved;
	}

	/// <summary>
	/// Updates the total through SetScore and also reports the delta and its world position to
	/// listeners.
	/// </summary>
	private void IncrementScore(int scoreDelta, Vector3 scorePosition) {
		SetScore (score + scoreDelta);
		if (OnScoreIncremented != null) {
			OnScoreIncremented(this, scoreDelta, scorePosition);
		}
	}

	private void SetScore(int newScore) {
		score = newScore;
		if (OnScoreChanged != null) {
			OnScoreChanged(this, newScore);
		}
	}

	private void CarExploded(CarController car) {
		VehicleDestroy vehicleDestroy = new VehicleDestroy ();
		vehicleDestroy.vehicleTag = car.GetVehicle ().tag;
		vehicleDestroy.dateTime = DateTimeExtension.FormattedString(DateTime.Now);
		sessionVehicleDestroys.Add (vehicleDestroy);
	}

	private void DisableGlowOnActivePedestrians(Pedestrian savedPedestrian) {
		CleanUpActivePedestrians ();
	}
	
	/// <summary>
	/// Returns the first save of each tag that the history lacks, in the order saved, for the
	/// game-over screen.
	/// </summary>
	private List<PedestrianSave> NewPedestrianSaves() {
		List<PedestrianSave> newPedestrianSaves = new List<PedestrianSave>();
		foreach (PedestrianSave pedestrianSave in sessionPedestrianSaves) {
			if (!historyPedestrianSaveDictionary.ContainsKey(pedestrianSave.pedestrianTag) && !newPedestrianSaves.Exists(save => save.pedestrianTag == pedestrianSave.pedestrianTag)) {
				newPedestrianSaves.Add(pedestrianSave);
			}
		}
		return newPedestrianSaves;
	}

	/// <summary>
	/// Destroyed Unity objects compare equal to null, so this drops pedestrians already destroyed.
	/// </summary>
	private void CleanUpActivePedestrians() {
		List<GameObject> updatedArray = new List<GameObject>();
		for (int i = 0; i < activePedestrians.Count; i++) {
			GameObject pedo = activePedestrians[i];
			if (pedo != null) {
				updatedArray.Add(pedo);
			}
		}
		activePedestrians = updatedArray;
	}

	/// <summary>
	/// The first failure freezes time and offers a revive; once numContinues reaches 0 the round
	/// ends.
	/// </summary>
	private void GameOverOrContinue() {
		if (numContinues > 0) {
			Time.timeScale = 0;
			gameplayUIController.ShowRevive();
		}
		else {
			gameOver();
		}
	}

	/// <summary>
	/// Resets the timer, which leaves warning mode and restores the 1.0 scale through
	/// SetWarningMode.
	/// </summary>
	public void ContinueGame() {
		Time.timeScale = 1;
		ResetTimer();
		numContinues--;
	}

	public void FinishGameOver() {
		Time.timeScale = 1;
		gameOver();
	}

	/// <summary>
	/// Ends the round in order: stops input and drunk mode, animates, persists hints, session,
	/// achievements, inventory and rentals, raises OnGameOver, and finally CleanUp destroys this
	/// controller.
	/// </summary>
	private void gameOver() {
		playerController.SetMovementEnabled(false);
		if (drunkMode) {
			SetDrunkMode(false);
		}
		gameActive = false;
		
		if (!SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityBirdsEyeView)) {
			ZoomInOnPlayer ();
		}

		FrameRateManager.instance.SetTargetFrameRate (FrameRateManager.TargetMenuFrameRate, 0.5f);
		PlayerGameOverAnimation ();
		if (lastUsedTrafficCones.HasValue) {
			PersistenceController.SetLastUsedTrafficCones((DateTime)lastUsedTrafficCones);
		}
		if (currentGameShownHints != null && currentGameShownHints.Count > 0) {
			PersistenceController.SaveAdditionalShownHints(currentGameShownHints);
		}
		// Runs before PersistenceController.Save because it adds this round's counts to the
		// persisted totals itself.
		List<Achievement> achievementsEarned = AchievementsEarned(score, sessionPedestrianSaves, sessionPedestrianKills,  sessionVehicleDestroys, sessionPowerUps, sessionRecoveries, currentScoreMultiplier);
		GameSession gameSession = new GameSession();
		gameSession.numberSaved = savedCount;
		gameSession.numberDied = deadCount;
		gameSession.score = score;
		gameSession.vehiclesDestroyed = sessionVehicleDestroys.Count;
		gameSession.sessionLength = GameTime();
		gameSession.dateTime = DateTimeExtension.FormattedString(DateTime.Now);
		gameSession.usedBazooka = playerController.GetBazookaEnabled();
		
		//save stuff to game save
		PersistenceController.Save(gameSession, sessionPedestrianSaves, sessionPedestrianKills, sessionVehicleDestroys);
		
		Inventory inventory = PersistenceController.Inventory();
		
		List<AchievementEarn> achievementEarns = new List<AchievementEarn>();
		
		// Each new achievement unlocks its statue item in the inventory, saved by SaveInventory
		// below.
		List<ItemUnlock> itemUnlocks = inventory.unlocks; //add the achievement statue to inventory
		string dateString = DateTimeExtension.FormattedString(DateTime.Now);
		foreach (Achievement achievement in achievementsEarned) {
			AchievementEarn achievementEarn = new AchievementEarn();
			achievementEarn.tag = achievement.tag;
			achievementEarn.date = dateString;
			achievementEarns.Add(achievementEarn);

			ItemUnlock itemUnlock = new ItemUnlock();
			itemUnlock.tag = achievement.GetStatueItem().tag;
			itemUnlocks.Add(itemUnlock);
		}
		inventory.unlocks = itemUnlocks;
		if (achievementEarns.Count > 0) {
			PersistenceController.SaveAdditionalAchievementsEarned(achievementEarns);
		}
		
		PersistenceController.SaveInventory();
		
		PurchaseHistory purchaseHistory = PersistenceController.PurchaseHistory();
		purchaseHistory.UpdateRentalsAfterGameSession(Purchase.Bazooka);
		PersistenceController.SavePurchaseHistory();
		
		List<PedestrianSave> newSavedPedestrians = NewPedestrianSaves();
		// Called after the save, since it takes the stored cumulative score and subtracts this
		// session's score to get the score before the round.
		List<RankUp> rankUps = RankUpsEarned(PersistenceController.GameSave(), gameSession);

		if (OnGameOver != null) {
			OnGameOver(this, gameSession, rankUps, sessionPedestrianSaves, newSavedPedestrians, achievementsEarned);
		}

		DailyReward.MarkCurrentRewardAsUsed();

		AnalyticsManager.FinishedGame (gameSession, achievementsEarned);

		CleanUp ();
	}

	public void ZoomInOnPlayer() {
		GameObject playerObject = playerController.gameObject;
		// Moves the camera 3.5 units toward the player along its view line, then 2.5 down and 3
		// forward in z, tilting it 40 degrees down over 1.5 seconds.
		Vector3 cameraDirection = (playerObject.transform.position - Camera.main.transform.position).normalized;
		Vector3 finalCameraPosition = playerObject.transform.position - cameraDirection * 3.5f;
		finalCameraPosition.y -= 2.5f;
		finalCameraPosition.z += 3.0f;
		iTween.MoveTo (Camera.main.gameObject, iTween.Hash( "position", finalCameraPosition, "time", 1.5f, "easetype", "easeOutExpo"));
		iTween.RotateTo (Camera.main.gameObject, iTween.Hash ("x", Camera.main.gameObject.transform.eulerAngles.x - 40.0f, "time", 1.5f, "easetype", "easeOutCubic"));
	}

	private void PlayerGameOverAnimation() {
		GameObject playerObject = playerController.gameObject;
		// Spins the player while it hops up 2 units and bounces back down, finishing after 1.25
		// seconds.
		iTween.RotateBy(playerObject, iTween.Hash("y", 2.5f, "time", 1.5f, "delay", 0, "easeType", "easeInOutCubic"));
		iTween.MoveBy(playerObject, iTween.Hash("y", 2, "time", .5f, "delay", .25f, "easeType", "easeOutCubic"));
		iTween.MoveBy(playerObject, iTween.Hash("y", -2, "time", .5f, "delay", .75f, "easeType", "easeOutBounce"));
	}

	/// <summary>
	/// Checks thresholds on this round and on persisted totals plus this round, then returns only
	/// achievements whose tags were not earned before; every threshold is inclusive.
	/// </summary>
	static private List<Achievement> AchievementsEarned(float  score, List<PedestrianSave> sessionPedestrianSaves, List<PedestrianKill> sessionPedestrianKills, List<VehicleDestroy> vehicleDestroys, List<PowerUp> sessionPowerUps, int sessionRecoveries, float scoreMultiplier) {
		List<Achievement> achievementsEarned = new List<Achievement>();

		GameSave save = PersistenceController.GameSave();
		int allTimeDestroyedCars = save.vehicleDestroys.Count + vehicleDestroys.Count;

		if (allTimeDestroyedCars >= 100) {
			achievementsEarned.Add(Achievement.Destroy100Cars());
		}

		if (allTimeDestroyedCars >= 1000) {
			achievementsEarned.Add(Achievement.Destroy1000Cars());
		}

		int numSaved = sessionPedestrianSaves.Count;

		if (numSaved >= 30) {
			achievementsEarned.Add(Achievement.Save30PeopleOnRun());
		}
			
		if (numSaved >= 60) {
			achievementsEarned.Add(Achievement.Save60PeopleOnRun());
		}

		int lifetimeSaved = save.pedestrianSaves.Count + sessionPedestrianSaves.Count;
		if (lifetimeSaved >= 250) {
			achievementsEarned.Add(Achievement.Save250LifetimePeople());
		}

		if (lifetimeSaved >= 500) {
			achievementsEarned.Add(Achievement.Save500LifetimePeople());
		}

		int numDied = sessionPedestrianKills.Count;
		if (numSaved == 0) {
			achievementsEarned.Add(Achievement.SaveNobody());
		}

		int lifetimeDied = numDied + save.pedestrianKill.Count;
		if (lifetimeDied >= 250) {
			achievementsEarned.Add(Achievement.PedoSquished250());
		}
			
		if (lifetimeDied >= 500) {
			achievementsEarned.Add(Achievement.PedoSquished500());
		}

		//calculate lifetime score
		float lifetimeScore = score;
		foreach (GameSession session in save.gameSessions) {
			lifetimeScore += session.score;
		}

		if (scoreMultiplier >= 64.0f) {
			achievementsEarned.Add(Achievement.Multiplier64());
		}

		if (scoreMultiplier >= 120.0f) {
			achievementsEarned.Add(Achievement.Multiplier120());
		}

		if (score >= 10000.0f) {
			achievementsEarned.Add(Achievement.Score10000());
		}
			
		if (score >= 50000.0f) {
			achievementsEarned.Add(Achievement.Score50000());
		}

		int numDemonSquished = 0;
		foreach (PedestrianKill pedestrianKill in sessionPedestrianKills) {
			if (pedestrianKill.pedestrianTag == "Satan") {
				numDemonSquished++;
			}
		}

		if (numDemonSquished >= 30) {
			achievementsEarned.Add(Achievement.Squish30DemonsInOneRun());
		}

		int numDrunkPowerUps = 0;
		foreach (PowerUp powerUp in sessionPowerUps) {
			if (powerUp == PowerUp.drunk) {
				numDrunkPowerUps++;
			}
		}

		if (numDrunkPowerUps >= 2) {
			achievementsEarned.Add(Achievement.DrunkTwice());
		}

		if (sessionRecoveries >= 5) {
			achievementsEarned.Add(Achievement.Recover5Times());
		}

		// Copies the history so adding this round's saves does not change the persisted
		// dictionary.
		Dictionary<string, PedestrianSave> historyPedestrianSaveDictionary = new Dictionary<string, PedestrianSave>(save.HistoryPedestrianSaves());
		foreach (PedestrianSave pedestrianSave in sessionPedestrianSaves) {
			historyPedestrianSaveDictionary[pedestrianSave.pedestrianTag] = pedestrianSave;
		}
		List<Pedestrian> allPedos = Pedestrian.AllPedos();
		int numEverSavedOfAllTypes = 0;
		foreach (Pedestrian pedo in allPedos) {
			if (historyPedestrianSaveDictionary.ContainsKey(pedo.tag)) {
				numEverSavedOfAllTypes++;
			}
		}

		// Compared as a double, so with 7 pedestrian types 4 saved types reach half.
		if (numEverSavedOfAllTypes >= allPedos.Count / 2.0) {
			achievementsEarned.Add(Achievement.SaveHalfTown());
		}

		if (numEverSavedOfAllTypes == allPedos.Count) {
			achievementsEarned.Add(Achievement.SaveWholeTown());
		}

		List<AchievementEarn> previousAchievementEarns = PersistenceController.AchievementsEarned();
		Dictionary<string, bool> previousEarnedAchievementDictionary = new Dictionary<string, bool>();
		foreach (AchievementEarn earn in previousAchievementEarns) {
			previousEarnedAchievementDictionary[earn.tag] = true;
		}
		List<Achievement> achievementsNotYetEarned = new List<Achievement> ();
		foreach (Achievement achievement in achievementsEarned) {
			if (!previousEarnedAchievementDictionary.ContainsKey(achievement.tag)) {
				achievementsNotYetEarned.Add(achievement);
			}
		}
		return achievementsNotYetEarned;
	}
	
	/// <summary>
	/// previousRank goes up by one for each RankUp added, and each RankUp gets the cumulative score
	/// and the score before this round.
	/// </summary>
	public List<RankUp> RankUpsEarned(GameSave save, GameSession session) {
		List<RankUp> rankUps = new List<RankUp>();
		float cumulativeScore = save.cumulativeScore;

		int previousRank = PersistenceController.CurrentRank();
		float previousScore = cumulativeScore - session.score;
		bool rankedUp = PrizePackManager.CanRankUp(cumulativeScore, previousRank);
		bool stillRankingUp = false;
		while (rankedUp) {
			rankUps.Add(PrizePackManager.GetRankUp(cumulativeScore, previousScore, cumulativeScore, previousRank));
			previousRank += 1;
			rankedUp = PrizePackManager.CanRankUp(cumulativeScore, previousRank) && stillRankingUp;
		}
		return rankUps;
	}
	
	public void CleanUp() {
		// Restores the normal clock and removes event subscriptions before destroying objects, so
		// no handler runs on them.
		Time.timeScale = 1;
		StopObservingEvents();
		trafficController.StopTrafficForGameplay ();
		SetDesaturated (false);

		if (trafficController != null) {
			Destroy (trafficController.gameObject);
		}
		foreach (GameObject pedo in activePedestrians) {
			Destroy (pedo);
		}
		
		GetComponent<PowerUpController> ().CleanUp ();
		Destroy (gamePedos);

		Destroy(gameObject);
	}

	/// <summary>
	/// The vortex image effect is on only in drunk mode; entering it also starts the sway animation
	/// and resets the timer.
	/// </summary>
	private void SetDrunkMode(bool drunkMode) {
		this.drunkMode = drunkMode;
		Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Vortex> ().enabled = drunkMode;
		if (drunkMode) {
			StartCoroutine(AnimateDrunkMode ());
			ResetTimer ();
		}
	}

	IEnumerator AnimateDrunkMode() {
		// Picks a random range for the sway angle and an initial speed of 40 to 80 degrees per
		// second.
		float minAngle = UnityEngine.Random.Range(-80, -20);
		float maxAngle = UnityEngine.Random.Range(20, 80);
		float v = UnityEngine.Random.Range(40.0f, 80.0f);
		UnityStandardAssets.ImageEffects.Vortex vortex = Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Vortex> ();
		while (drunkMode) {
			vortex.angle += v*Time.deltaTime;
			// On passing a limit in the direction of travel, the speed is reversed and scaled by
			// 0.5 to 2, then clamped to 200 degrees per second; 60 becomes a value between -120
			// and -30.
			if (v > 0 && vortex.angle > maxAngle || v < 0 && vortex.angle < minAngle) {
				v *= UnityEngine.Random.Range(-0.5f, -2);
				v = Mathf.Clamp(v, -200, 200);
			}
			vortex.angle = Mathf.Clamp(vortex.angle, minAngle, maxAngle);
			// Runs once per frame and stops on the first frame after drunk mode ends.
			yield return null;
		}
	}

	/// <summary>
	/// Signature of OnGameOver, carrying the finished session, rank-ups, all saves this round,
	/// first-time saves and newly earned achievements.
	/// </summary>
	public delegate void GameControllerDelegate(GameController gameController, GameSession session, List<RankUp> rankUps, List<PedestrianSave> sessionPedestriansSaved, List<PedestrianSave> newPedestriansSaved, List<Achievement> achievementsEarned);
	public delegate void GameControllerHealthChanged(GameController controller, float health);
	public delegate void GameControllerWarningModeChanged(GameController controller, bool warningMode);
	public delegate void GameControllerScoreChanged(GameController controller, int score);
	public delegate void GameControllerScoreIncremented(GameController controller, int scoreDelta, Vector3 scorePosition);
	public delegate void GameControllerMultiplierChanged(GameController controller, float multiplier);
	public delegate void GameControllerOnPedosForCurrentMultiplierChanged(GameController controller, int pedosForCurrentMultiplier);
	public delegate void GameControllerBonusAchieved(GameController controller, Bonus bonus);
}
