/*
 * Runs the in-game HUD. Start either launches the intro tutorial or instantiates a game
 * controller, then subscribes to its events so health, score, multiplier and star progress reach
 * HUD components on this same object. Level-up and bonus popups and the timed hint text share the
 * showingPopup and showingHint flags: coroutines retry every half second until their slot is free,
 * and popups waiting behind a visible one are shown in arrival order. Overlays (pause, in-game
 * tutorial, traffic-cones reminder, revive, bazooka tutorial, power-up banner) come from
 * ViewControllerManager, and some of them dim this canvas to 0.2 while shown. On game over it
 * builds the session summary, tears the game down and pushes the summary through sceneController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;

/// <summary>
/// Besides overriding Show, Hide and HidesCoinsView, it relies on the base class for
/// PresentViewController, DismissViewControllers, child view controllers and sceneController.
/// </summary>
public class GameplayUIController : UIViewController {
    /// <summary>
    /// Cached in Start. It stays null if Start returned early in loading mode, so the dimming fades
    /// need Start to have run first.
    /// </summary>
    private CanvasGroup canvasGroup;
    public Button pauseButton;
    public Text multiplierText;
    public GameObject multiplierContainer;
    public GameObject lastChance;
    /// <summary>
    /// Instantiated by StartNewGame and StartTutorial. Each prefab must carry a GameController or
    /// TutorialController component respectively.
    /// </summary>
    public GameObject gameControllerFab;
    public GameObject tuturialControllerFab;
    public GameObject levelUpTextFab;
    public GameObject bonusTextFab;
    public Text hintText;
    public PedoStarContainerUIController pedoStarContainerController;

    private GameController gameController;
    private TutorialController tutorialController;
    private PauseViewController pauseViewController;
    private BazookaTutorialUIController bazookaTutorialUIController;
    private InGameTutorialViewController inGameTutorialController;
    private TrafficConesReminderViewController trafficConesReminderViewController;
    private ReviveCanvasViewController reviveViewController;

    /// <summary>
    /// Set through SetLoadingMode before Start runs, this makes Start return at once: no game or
    /// tutorial is created and the pause button gets no listener.
    /// </summary>
    private bool loadingMode = false;
    /// <summary>
    /// Blocks the traffic-cones reminder and animated hints while the bazooka tutorial is on
    /// screen.
    /// </summary>
    private bool showingBazookaTutorial;
    private bool showingTrafficConesReminder;
    /// <summary>
    /// showingPopup and showingHint keep popups and hint text from overlapping each other.
    /// </summary>
    private bool showingPopup;
    private bool showingHint;
    /// <summary>
    /// FIFO of popups waiting while another popup is visible. ClearQueuedPopups drains it one entry
    /// per finished popup.
    /// </summary>
    private List<GameplayPopupAnimationController> popupQueue = new List<GameplayPopupAnimationController>();

    void Awake() {
        // Kept hidden until ShowHintTextForDuration activates it.
        hintText.gameObject.SetActive(false);
    }

	// Use this for initialization
	void Start () {
        if (loadingMode) {
            return;
        }
        canvasGroup = GetComponent<CanvasGroup>();
		pauseButton.onClick.AddListener(() => PauseButtonTouched());
        // A first run goes to the tutorial. OnTutorialFinished then records completion and calls
        // StartNewGame.
        if (!PersistenceController.HasCompletedIntroTutorial()) {
            StartTutorial();
        } else {
            StartNewGame();
        }
        // Shows the multiplier for an empty save list and zero count, so the HUD has a value
        // before the game raises OnMultiplierChanged.
        float multiplier = ScoreCalculator.ScoreMultiplierForSaved(new List<PedestrianSave>(), 0);
        UpdateMultiplierText(multiplier);
        // Starts with the multiplier container visible and the last-chance badge hidden, with no
        // animation.
        ShowLastChance(false, false);
        pedoStarContainerController.SetEmpty();
	}

    public void SetLoadingMode() {
        loadingMode = true;
    }

    /// <summary>
    /// Fills stars 0 through 4 at quarter-second steps, plays the full-stars animation, waits 2
    /// seconds, then starts a fresh copy of itself. It therefore repeats until the object's
    /// coroutines stop.
    /// </summary>
    IEnumerator TestStars() {
        yield return new WaitForSeconds(0);
        for (int i = 0; i < 5; i++) {
            OnPedosForCurrentMultiplierChanged(null, i);
            yield return new WaitForSeconds(0.25f);
        }
        pedoStarContainerController.PlayFullStarsAnimation();
        yield return new WaitForSeconds(2);
        StartCoroutine(TestStars());
    }

    /// <summary>
    /// The events are static, so subscribing here and unsubscribing in OnDisable stops a disabled
    /// or destroyed HUD from still receiving power-up, tutorial and traffic-cone callbacks.
    /// </summary>
    void OnEnable() {
        PowerUpController.OnPowerUpStarted += OnPowerUpStarted;
        InGameTutorialViewController.OnInGameTutorialStarted += OnInGameTutorialStarted;
        InGameTutorialViewController.OnInGameTutorialFinished += OnInGameTutorialEnded;
        PlayerController.PlayerDidUseTrafficCones += PlayerDidUseTrafficCones;
    }

    void OnDisable() {
        PowerUpController.OnPowerUpStarted -= OnPowerUpStarted;
        InGameTutorialViewController.OnInGameTutorialStarted -= OnInGameTutorialStarted;
        InGameTutorialViewController.OnInGameTutorialFinished -= OnInGameTutorialEnded;
        PlayerController.PlayerDidUseTrafficCones -= PlayerDidUseTrafficCones;
    }

    /// <summary>
    /// The badge and the multiplier container are mutually exclusive. When animated, whichever one
    /// just became visible scales from 0.2 up to its own scale over 0.5 s with an elastic ease,
    /// because From() makes the given value the start point.
    /// </summary>
    private void ShowLastChance(bool show, bool animated) {
        lastChance.SetActive(show);
        multiplierContainer.SetActive(!show);
        if (animated && show) {
            lastChance.transform.DOScale(new Vector3(0.2f, 0.2f, 0.2f), 0.5f).From().SetEase(Ease.OutElastic);
        } else if (animated && !show) {
            multiplierContainer.transform.DOScale(new Vector3(.2f, .2f, .2f), .5f).From().SetEase(Ease.OutElastic);
        }
    }

    public override bool HidesCoinsView() {
        return true;
    }

    /// <summary>
    /// Only this path shows a start-of-game hint. StartTutorial skips it.
    /// </summary>
    public void StartNewGame() {
        SetGameController(Instantiate(gameControllerFab).GetComponent<GameController>());
        MusicManager.instance.PlayGameMusic(true);
        ShowHintIfNecessary();
    }

    public void StartTutorial() {
        MusicManager.instance.PlayGameMusic(true);
        SetTutorialController(Instantiate(tuturialControllerFab).GetComponent<TutorialController>());
    }

    /// <summary>
    /// The first car explosion after this call completes the tutorial through OnCarExploded. The
    /// hint text is hidden so it does not overlap the tutorial panel.
    /// </summary>
    public void ShowBazookaTutorial() {
        showingBazookaTutorial = true;
        bazookaTutorialUIController = ViewControllerManager.instance.BazookaTutorialUIController();
        bazookaTutorialUIController.Show(true, null);
        CarController.OnCarExploded += OnCarExploded;
        hintText.gameObject.SetActive(false);
    }

    /// <summary>
    /// The guard keeps a second call from presenting another tutorial while the field is set.
    /// </summary>
    public void ShowInGameTutorial() {
        if (inGameTutorialController != null) {
            return;
        }
        // SetUpdate(UpdateType.Late, true) makes the fade independent of Time.timeScale, so it
        // still runs while the game is paused.
        canvasGroup.DOFade(0.2f, 0.3f).SetUpdate(UpdateType.Late, true).timeScale = 1.0f;
        inGameTutorialController = ViewControllerManager.instance.InGameTutorialController();
        PresentViewController(inGameTutorialController);
    }

    /// <summary>
    /// Both the time-out and the cancel callbacks end the game through CancelRevive. Only a
    /// completed revive continues the game.
    /// </summary>
    public void ShowRevive() {
        reviveViewController = ViewControllerManager.instance.ReviveViewController();
        reviveViewController.Show(true, null);
        reviveViewController.OnReviveViewControllerTimeRanOut = (a) => { CancelRevive(); };
        reviveViewController.OnReviveViewControllerCancelled = (a) => { CancelRevive(); };
        reviveViewController.OnReviveViewControllerRevived = (a) => { UseRevive(); };
    }

    /// <summary>
    /// ContinueGame runs right away. It does not wait for the hide animation, whose completion
    /// destroys the view and clears the field.
    /// </summary>
    void UseRevive() {
        reviveViewController.Hide(true, () => {
            Destroy(reviveViewController.gameObject);
            reviveViewController = null;
        });
        gameController.ContinueGame();
    }

    void CancelRevive() {
        reviveViewController.Hide(true, () => {
            Destroy(reviveViewController.gameObject);
            reviveViewController = null;
        });
        gameController.FinishGameOver();
    }

    /// <summary>
    /// Subscribed in OnEnable but does nothing. The dimming happens in ShowInGameTutorial instead.
    /// </summary>
    void OnInGameTutorialStarted(InGameTutorialViewController controller) {
        
    }

    /// <summary>
    /// Restores full opacity and dismisses every presented view controller, the tutorial included.
    /// </summary>
    void OnInGameTutorialEnded(InGameTutorialViewController controller) {
        canvasGroup.DOFade(1.0f, 0.3f).SetUpdate(UpdateType.Late, true).timeScale = 1.0f;
        DismissViewControllers();
    }

    public void OnCarExploded(CarController car) {
        bazookaTutorialUIController.ShowCompletionText();
        // The 4-second delay leaves the completion text on screen before the tutorial is torn
        // down.
        StartCoroutine(FinishBazookaTutorial(4.0f));
    }

    /// <summary>
    /// Completion is persisted only after the delay. The handler stays subscribed until the end of
    /// this method.
    /// </summary>
    IEnumerator FinishBazookaTutorial(float delay) {
        yield return new WaitForSeconds(delay);
        showingBazookaTutorial = false;
        PersistenceController.SetHasCompletedBazookaTutorial(true);
        // EndGame may already have destroyed and cleared this controller if the game ended during
        // the delay.
        if (bazookaTutorialUIController != null && bazookaTutorialUIController.gameObject != null) {
            Destroy(bazookaTutorialUIController.gameObject);
        }
        CarController.OnCarExploded -= OnCarExploded;
    }

    /// <summary>
    /// Stores a back-reference on the game controller and wires every HUD handler to it.
    /// </summary>
    public void SetGameController(GameController game) {
        gameController = game;
        gameController.gameplayUIController = this;
        gameController.OnHealthChanged += OnHealthChanged;
        gameController.OnWarningModeChanged += OnWarningModeChanged;
        gameController.OnScoreChanged += OnScoreChanged;
        gameController.OnScoreIncremented += OnScoreIncremented;
        gameController.OnBonusAchieved += OnBonusAchieved;
        gameController.OnGameOver += OnGameOver;
        // Subscribed after this class's own handler, so the multicast delegate calls OnGameOver
        // here before the scene controller's.
        gameController.OnGameOver += sceneController.OnGameOver;
        gameController.OnMultiplierChanged += OnScoreMultiplierChanged;
        gameController.OnPedosForCurrentMultiplierChanged += OnPedosForCurrentMultiplierChanged;
    }

    public void SetTutorialController(TutorialController tutorial) {
        // Turns off UI raycasts, such as the pause button, for the whole tutorial.
        // OnTutorialFinished turns them back on.
        GetComponent<GraphicRaycaster>().enabled = false;
        tutorialController = tutorial;
        tutorialController.OnTutorialFinish += OnTutorialFinished;
        tutorialController.SetGamePlayUIController(this);
    }

    /// <summary>
    /// The animated flag is ignored: the view always fades in. The completion is stored before the
    /// fade starts, and OnShowAnimationCompleted runs once the fade finishes.
    /// </summary>
    public override void Show(bool animated, UIViewController.ViewControllerAnimationCompletion completion) {
        ShowAnimationCompletion = completion;
        CanvasGroup group = GetComponent<CanvasGroup>();
        group.interactable = true;
        gameObject.FadeAnimated(0.0f, 1.0f, 0.2f, 0.0f, () => {
            group.interactable = true;
            OnShowAnimationCompleted();
        });
    }

    /// <summary>
    /// The chosen hint depends on games played, sessions since the last hint and the last hint's
    /// text. A shown hint resets the session counter. With no hint the counter grows, for example
    /// from 2 to 3, which feeds the next choice.
    /// </summary>
    void ShowHintIfNecessary() {
        int sessions = PersistenceController.SessionsSinceLastShownHint();
        int gamesPlayed = PersistenceController.GamesPlayed();
        string lastHint = PersistenceController.LastShownHint();
        string lightningHint = Hint.GetHint(gamesPlayed, sessions, lastHint);
        if (lightningHint != null) {
            ShowHintTextForDuration(lightningHint, 3.0f);
            PersistenceController.SetLastShownHint(lightningHint);
            PersistenceController.ResetSessionsSinceLastShownHint();
        } else {
            PersistenceController.IncrementSessionsSinceLastShownHint();
        }
    }

    /// <summary>
    /// The fade-out's delay counts from this call, not from the end of the fade-in. With duration 3
    /// and default fades, the text starts fading at 3 s and is hidden at 3.5 s, which is also when
    /// showingHint clears.
    /// </summary>
    private void ShowHintTextForDuration(string hint, float duration, float fadeInDuration=0.5f, float fadeOutDuration=0.5f) {
        showingHint = true;
        hintText.gameObject.SetActive(true);
        hintText.DOFade(1, 0.0f).From();
        hintText.DOFade(0, fadeInDuration).From();
        hintText.DOFade(0, fadeOutDuration).SetDelay(duration).OnComplete(() => {
            if (hintText.gameObject != null) {
                hintText.gameObject.SetActive(false);
            }
            showingHint = false;
        });
        hintText.text = hint;
    }

    /// <summary>
    /// The game stays paused, and the canvas dimmed, until PlayerDidUseTrafficCones reports that
    /// the player used the cones.
    /// </summary>
    private void ShowTrafficConesHint() {
        gameController.Pause();
        showingTrafficConesReminder = true;
        canvasGroup.DOFade(0.2f, 0.3f).SetUpdate(UpdateType.Late, true).timeScale = 1.0f;
        trafficConesReminderViewController = ViewControllerManager.instance.ConesReminderViewController();
        PresentViewController(trafficConesReminderViewController);
    }

    /// <summary>
    /// A traffic-cones hint is dropped, not retried, during the bazooka tutorial. Every other hint
    /// goes through the retrying coroutine.
    /// </summary>
    public void AttemptShowInGameHint(ShownHint hint) {
        if (hint.tag == Hint.MidGameTrafficConesHintTag) {
            if (!showingBazookaTutorial) {
                ShowTrafficConesHint();
            }
        } else {
            StartCoroutine(AttemptShowHintOrPopup(hint, null));
        }
    }

    public void ShowAnimatedInGameHint(ShownHint hint) {
        ShowHintTextForDuration(hint.hintText, 2, fadeInDuration: 0.2f, fadeOutDuration: 0.2f);
    }

    /// <summary>
    /// Polls every 0.5 s. A popup waits only for the hint text, because ShowPopup queues it behind
    /// a visible popup. A hint waits for popups, hints and the bazooka tutorial. The wait after a
    /// success means the coroutine ends half a second later.
    /// </summary>
    IEnumerator AttemptShowHintOrPopup(ShownHint hint, GameplayPopupAnimationController popup) {
        bool success = false;
        while (!success) {
            if (popup != null && !showingHint) {
                ShowPopup(popup);
                success = true;
            } else if (hint != null && !showingPopup && !showingHint && !showingBazookaTutorial) {
                ShowAnimatedInGameHint(hint);
                success = true;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// The popup stays inactive until the coroutine hands it to ShowPopup.
    /// </summary>
    private void AttemptShowPopup(GameplayPopupAnimationController popup) {
        popup.gameObject.SetActive(false);
        StartCoroutine(AttemptShowHintOrPopup(null, popup));
    }

    /// <summary>
    /// The animated flag is ignored: hiding is immediate. Alpha goes to 0, input is blocked, and
    /// the completion runs at once through OnHideAnimationCompleted.
    /// </summary>
    public override void Hide(bool animated, UIViewController.ViewControllerAnimationCompletion completion) {
        HideAnimationCompletion = completion;
        CanvasGroup group = GetComponent<CanvasGroup>();
        group.interactable = false;
        group.alpha = 0;
        OnHideAnimationCompleted();
    }

    /// <summary>
    /// Acts only while the reminder is up. Later cone uses pass through without unpausing or
    /// dismissing anything.
    /// </summary>
    private void PlayerDidUseTrafficCones() {
        if (showingTrafficConesReminder) {
            showingTrafficConesReminder = false;
            gameController.Unpause();
            canvasGroup.DOFade(1.0f, 0.3f).SetUpdate(UpdateType.Late, true).timeScale = 1.0f;
            DismissViewControllers();
        }
    }

	/// <summary>
	/// Does nothing during the tutorial, when there is no game controller, or while the game is
	/// already paused.
	/// </summary>
	private void PauseButtonTouched() {
        if (gameController != null && !gameController.IsPaused()) {
            ShowPause();
        }
	}

    /// <summary>
    /// The game is paused before the pause view appears. The resume, home and bazooka listeners are
    /// added to that view's buttons on each call.
    /// </summary>
    private void ShowPause() {
        gameController.Pause();
        pauseViewController = ViewControllerManager.instance.PauseViewController();
        PresentViewController(pauseViewController);
        pauseViewController.resumeButton.onClick.AddListener(() => PauseScreenResumeButtonTouched());
        pauseViewController.homeButton.onClick.AddListener(() => PauseScreenReturnHomeButtonTouched());
        pauseViewController.bazookaButton.onClick.AddListener(() => ShowBazookaController());
    }

    /// <summary>
    /// Ownership outranks renting: a player who both owns and rents sees the bought mode, and
    /// neither case gives basic. The store is pushed on the scene controller above the pause
    /// screen.
    /// </summary>
    void ShowBazookaController() {
        BazookaUIController controller = ViewControllerManager.instance.BazookaStoreViewController();
        BazookaUIController.ViewMode mode = BazookaUIController.ViewMode.basic;
        PurchaseHistory history = PersistenceController.PurchaseHistory();
        if (history.OwnsBazooka()) {
            mode = BazookaUIController.ViewMode.bought;
        } else if (history.RentingBazooka()) {
            mode = BazookaUIController.ViewMode.rented;
        }
        controller.SetViewMode(mode);
        sceneController.PushViewController(controller);
    }

    private void HidePause() {
        DismissViewControllers();
    }

    /// <summary>
    /// Scales the health value by 100 for the bar, so 0.45 becomes 45.
    /// </summary>
    void OnHealthChanged(GameController controller, float health) {
        this.GetComponent<HealthBarController>().percentFull = 100 * health;
    }

    /// <summary>
    /// Entering warning mode swaps the multiplier for the last-chance badge. Leaving it swaps back,
    /// both animated, and the health bar switches style to match.
    /// </summary>
    void OnWarningModeChanged(GameController controller, bool warningMode) {
        ShowLastChance(warningMode, animated: true);
        this.GetComponent<HealthBarController>().SetWarningMode(warningMode);
    }

    void OnScoreChanged(GameController controller, int score) {
        this.GetComponent<ScoreUIController>().SetScore(score);
    }

    void OnScoreIncremented(GameController controller, int scoreDelta, Vector3 scorePosition) {
        this.GetComponent<ScoreUIController>().AddIncrementAnimation(scoreDelta, scorePosition);
    }

    /// <summary>
    /// Passing false to SetParent keeps the prefab's local layout under this canvas. The popup
    /// component is added at runtime and fetched back so it can be queued.
    /// </summary>
    void OnScoreMultiplierChanged(GameController controller, float multiplier) {
        GameObject levelUpGameObject = Instantiate(levelUpTextFab);
        levelUpGameObject.transform.SetParent(transform, false);
        levelUpGameObject.AddComponent<GameplayPopupAnimationController>();
        GameplayPopupAnimationController popup = levelUpGameObject.GetComponent<GameplayPopupAnimationController>();
        LevelUpTextController text = levelUpGameObject.GetComponent<LevelUpTextController>();
        text.SetMultiplier(multiplier);
        UpdateMultiplierText(multiplier);
        AttemptShowPopup(popup);
        pedoStarContainerController.PlayFullStarsAnimation();
    }

    /// <summary>
    /// Uses the float's default formatting, so 1.5 gives "1.5x Bonus".
    /// </summary>
    void UpdateMultiplierText(float multiplier) {
        multiplierText.text = multiplier.ToString() + "x Bonus";
    }

    /// <summary>
    /// While a popup is visible the new one goes, inactive, to the end of the queue. Each
    /// completion destroys the finished popup, clears the flag, and then pulls the next queued one.
    /// </summary>
    void ShowPopup(GameplayPopupAnimationController popup) {
        if (showingPopup) {
            popupQueue.Add(popup);
            popup.gameObject.SetActive(false);
            return;
        }
        popup.gameObject.SetActive(true);
        showingPopup = true;
        popup.Show(null, null, () => {
            if (popup.gameObject != null) {
                Destroy(popup.gameObject);
            }
            showingPopup = false;
            ClearQueuedPopups();
        });
    }

    /// <summary>
    /// Shows only the queue's first entry. Because ShowPopup calls back here when that entry
    /// finishes, the chain walks the whole queue in order.
    /// </summary>
    void ClearQueuedPopups() {
        if (popupQueue != null && popupQueue.Count > 0) {
            GameplayPopupAnimationController popup = popupQueue[0];
            popupQueue.RemoveAt(0);
            ShowPopup(popup);
        }
    }

    void OnBonusAchieved(GameController controller, Bonus bonus) {
        ShowBonus(bonus);
    }

    /// <summary>
    /// The bonus text is configured before parenting. displayDuration is set to 0 on its popup
    /// before it is queued like the level-up popups.
    /// </summary>
    void ShowBonus(Bonus bonus) {
        GameObject bonusGameObject = Instantiate(bonusTextFab);
        BonusTextController text = bonusGameObject.GetComponent<BonusTextController>();
        text.SetBonus(bonus);
        text.gameObject.transform.SetParent(transform, false);
        text.gameObject.AddComponent<GameplayPopupAnimationController>();
        GameplayPopupAnimationController popup = text.gameObject.GetComponent<GameplayPopupAnimationController>();
        popup.displayDuration = 0;
        AttemptShowPopup(popup);
    }

    /// <summary>
    /// Restores input, persists tutorial completion and disposes of the tutorial before starting a
    /// real game.
    /// </summary>
    void OnTutorialFinished(TutorialController controller) {
        GetComponent<GraphicRaycaster>().enabled = true;
        PersistenceController.SetHasCompletedIntroTutorial(true);
        tutorialController.Cleanup();
        Destroy(tutorialController.gameObject);
        StartNewGame();
    }

    /// <summary>
    /// Input is blocked so nothing on the HUD can be touched behind the summary.
    /// </summary>
    void OnGameOver(GameController controller, GameSession session, List<RankUp> rankUps, List<PedestrianSave> sessionPedoSaves, List<PedestrianSave> newPedoSaves, List<Achievement> achievements) {
        GetComponent<GraphicRaycaster>().enabled = false;
        float score = PersistenceController.GameSave().highScore();
        GameSessionSummaryViewController gameSessionController = ViewControllerManager.instance.GameSessionSummaryController();
        RankUp currentRankUp = null;
        int currentRank = PersistenceController.CurrentRank();
        // At rank 1 there is no rank-up to show. Otherwise the last persisted RankUp is taken as
        // the current one.
        if (currentRank > 1) {
            var ranks = PersistenceController.RankUps();
            currentRankUp = ranks[ranks.Count - 1];
        }
        // The end-game video plays only when that rank-up is the maximum rank and the video has
        // not been shown yet.
        bool endGameVideo = currentRankUp != null && currentRankUp.rank == PrizePackManager.MaxRank() && !PersistenceController.HasShownEndGameVideo();
        float nextRankScore = PrizePackManager.RequiredScoreForRank(currentRank + 1);
        bool isMaxRank = currentRank == PrizePackManager.MaxRank();
        // The summary gets both the new cumulative score and the last one it displayed. The
        // displayed value is saved only afterwards, so the next summary starts from today's total.
        gameSessionController.SetGameSession(session, PersistenceController.GameSave().cumulativeScore,
                PersistenceController.LastDisplayedCumulativeScore(), currentRankUp, rankUps, nextRankScore, isMaxRank, endGameVideo);
        gameSessionController.SetPedoSaves(sessionPedoSaves, newPedoSaves);
        gameSessionController.SetAchievements(achievements);
        PersistenceController.SetLastDisplayedCumulativeScore(PersistenceController.GameSave().cumulativeScore);
        MusicManager.instance.FadeOut(MusicManager.instance.gameMusicAudioSource, 0.5f);
        MusicManager.instance.PlayEndGameVictory();
        // The game controller is destroyed before the summary is pushed.
        EndGame();
        sceneController.PushViewController(gameSessionController);
    }

    private void PauseScreenResumeButtonTouched() {
        gameController.Unpause();
        HidePause();
    }

    private void PauseScreenReturnHomeButtonTouched() {
        MusicManager.instance.PlayMenuMusic(true);
        ReturnHome();
    }

    private void OnGameOverBazookaButtonTouched(GameOverUIController controller) {
    }

    /// <summary>
    /// Skipped while the level-up animation plays, so a reset count for the new multiplier does not
    /// cut it short.
    /// </summary>
    private void OnPedosForCurrentMultiplierChanged(GameController gameController, int pedosForCurrentMultiplier) {
        if (!pedoStarContainerController.isPlayingLevelUpAnimation()) {
            pedoStarContainerController.SetNumStarsFull(pedosForCurrentMultiplier, animated:true);
        }
    }

    /// <summary>
    /// Resyncs the stars with the game controller's current count once the level-up animation ends,
    /// covering updates skipped above.
    /// </summary>
    private void OnPedoStarLevelUpAnimationCompletion(PedoStarContainerUIController c) {
        pedoStarContainerController.SetNumStarsFull(gameController.GetCurrentMultiplierPedos(), animated:true);
    }

    /// <summary>
    /// Tears down the old game and any presented views before starting a new one.
    /// </summary>
    private void OnGameOverPlayButtonTouched(GameOverUIController controller) {
        EndGame();
        HidePause();
        StartNewGame();
    }

    private void OnGameOverHomeButtonTouched(GameOverUIController controller) {
        ReturnHome();
    }

    /// <summary>
    /// Tolerates being called when no game or bazooka tutorial exists. The bazooka tutorial's
    /// explosion handler is removed together with its view.
    /// </summary>
    private void EndGame() {
        if (gameController != null) {
            gameController.CleanUp();
            Destroy(gameController.gameObject);
        }
        if (bazookaTutorialUIController != null) {
            Destroy(bazookaTutorialUIController.gameObject);
            bazookaTutorialUIController = null;
            CarController.OnCarExploded -= OnCarExploded;
        }
    }

    /// <summary>
    /// Restores the menu frame rate, tears down the game and overlays, then lets the scene
    /// controller leave gameplay.
    /// </summary>
    void ReturnHome() {
        FrameRateManager.instance.SetTargetFrameRate(FrameRateManager.TargetMenuFrameRate);
        EndGame();
        HidePause();
        sceneController.DidQuitGame();
    }

    /// <summary>
    /// Each power-up shows its own banner as a child view controller. After 1 s the banner is
    /// hidden, and its completion removes and destroys it.
    /// </summary>
    void OnPowerUpStarted(PowerUp powerUp) {
        PowerUpUIController controller = ViewControllerManager.instance.PowerUpViewController();
        controller.SetPowerUp(powerUp);
        AddChildViewController(controller);
        controller.Show(true, null);
        StartCoroutine(RemovePowerUpUI(controller, 1.0f));
    }

    IEnumerator RemovePowerUpUI(PowerUpUIController controller, float delay) {
        yield return new WaitForSeconds(delay);
        controller.Hide(true, () => { 
            RemoveChildViewController(controller);
            Destroy(controller.gameObject);
        });
    }


}
