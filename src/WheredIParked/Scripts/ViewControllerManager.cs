/*
 * Central factory for the game's UI screens. Awake stores this component in the static instance
 * field and keeps its GameObject across scene loads. Each factory method instantiates a fresh copy
 * of its prefab and returns the controller component from that copy's root. Callers own what they
 * get back: nothing here tracks, parents or destroys the screens it creates.
 */
using UnityEngine;

public class ViewControllerManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null until the first manager wakes, and a later manager's Awake
    /// overwrites it.
    /// </summary>
    public static ViewControllerManager instance;
    /// <summary>
    /// Public prefab fields serialized by Unity; each one feeds exactly one factory method below.
    /// </summary>
    public GameObject statueItemPickerCanvasFab;
    public GameObject prizePackCanvasFab;
    public GameObject gamePlayUICanvasFab;
    public GameObject pauseScreenUICanvasFab;
    public GameObject gameOverUICanvasFab;
    public GameObject gameSessionsSummaryCanvasFab;
    public GameObject bazookaStoreCanvasFab;
    public GameObject statueTutorialCanvasFab;
    public GameObject bazookaTutorialCanvasFab;
    public GameObject inGameTutorialCanvasFab;
    public GameObject censusCanvasFab;
    public GameObject secretMenuCanvasFab;
    public GameObject powerUpCanvasFab;
    public GameObject settingsCanvasFab;
    public GameObject creditsCanvasFab;
    public GameObject conesReminderCanvasFab;
    public GameObject dailyRewardsCanvasFab;
    public GameObject reviveCanvasFab;



    void Awake()
    {
        instance = this;
        // Only the manager persists across loads. Screens it instantiates have no parent, so they
        // land in the active scene and are destroyed when that scene unloads, unless something
        // else keeps them.
        DontDestroyOnLoad(this.gameObject);
    }


    public PrizePackUIController PrizePackViewController()
    {
        // GetComponent looks only on the clone's root. If the prefab root lacks the controller,
        // the call returns null while the clone still sits in the scene.
        return Instantiate(prizePackCanvasFab).GetComponent<PrizePackUIController>();
    }
    public StatueItemPickerViewController StatueItemPickerViewController()
    {
        return Instantiate(statueItemPickerCanvasFab).GetComponent<StatueItemPickerViewController>();
    }

    public SecretMenuViewController SecretMenuViewController()
    {
        return Instantiate(secretMenuCanvasFab).GetComponent<SecretMenuViewController>();
    }

    public GameplayUIController GameplayUIController()
    {
        // Each call makes a new instance, so calling twice gives two separate screens.
        return Instantiate(gamePlayUICanvasFab).GetComponent<GameplayUIController>();
    }

    public PauseViewController PauseViewController()
    {
        return Instantiate(pauseScreenUICanvasFab).GetComponent<PauseViewController>();
    }

    public GameOverUIController GameOverViewController()
    {
        return Instantiate(gameOverUICanvasFab).GetComponent<GameOverUIController>();
    }

    public GameSessionSummaryViewController GameSessionSummaryController()
    {
        return Instantiate(gameSessionsSummaryCanvasFab).GetComponent<GameSessionSummaryViewController>();
    }

    public StatueTutorialViewController StatueTutorialController()
    {
        return Instantiate(statueTutorialCanvasFab).GetComponent<StatueTutorialViewController>();
    }

    public InGameTutorialViewController InGameTutorialController()
    {
        return Instantiate(inGameTutorialCanvasFab).GetComponent<InGameTutorialViewController>();
    }

    public CensusViewController CensusViewController()
    {
        return Instantiate(censusCanvasFab).GetComponent<CensusViewController>();
    }

    public PowerUpUIController PowerUpViewController()
    {
        return Instantiate(powerUpCanvasFab).GetComponent<PowerUpUIController>();
    }

    public BazookaUIController BazookaStoreViewController()
    {
        return Instantiate(bazookaStoreCanvasFab).GetComponent<BazookaUIController>();
    }

    public BazookaTutorialUIController BazookaTutorialUIController() {
        return Instantiate(bazookaTutorialCanvasFab).GetComponent<BazookaTutorialUIController>();
    }

    public SettingsViewController SettingsViewController() {
        return Instantiate(settingsCanvasFab).GetComponent<SettingsViewController>();
    }

    public CreditsUIController CreditsUIViewController() {
        return Instantiate(creditsCanvasFab).GetComponent<CreditsUIController>();
    }

    /// <summary>
    /// Instantiating runs the cones reminder's Awake at once, which caches its CanvasGroup. Its
    /// Start, which records the hand position and begins the swipe loop, runs later.
    /// </summary>
    public TrafficConesReminderViewController ConesReminderViewController() {
        return Instantiate(conesReminderCanvasFab).GetComponent<TrafficConesReminderViewController>();
    }

    public DailyRewardViewController DailyRewardsViewController() {
        return Instantiate(dailyRewardsCanvasFab).GetComponent<DailyRewardViewController>();
    }

    public ReviveCanvasViewController ReviveViewController() {
        return Instantiate(reviveCanvasFab).GetComponent<ReviveCanvasViewController>();
    }

}
