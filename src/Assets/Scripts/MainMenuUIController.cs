/*
 * Drives the main menu view: it wires its buttons to navigation, to delegate callbacks and to the
 * daily reward screen, shows badges derived from saved progress, and slides the button container
 * in and out. Show stores the completion, refreshes the badges and starts ShowAnimated. After the
 * slide, ShowAnimated fades in and loads the stats and starts the reward countdown before it
 * reports completion. Hide disables interaction and runs HideAnimated, which slides the container
 * down, deactivates the object and reports completion. Both animations use originalPosition,
 * captured in Awake, as the container's on-screen resting place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUIController : UIViewController
{
	/// <summary>
	/// Signature for the parameterless callbacks the owner assigns to react to the play, statue and
	/// bazooka buttons.
	/// </summary>
	public delegate void MenuButtonEvent();
	
	/// <summary>
	/// Owner-assigned callbacks, each checked for null before it is invoked, so leaving one unset
	/// makes its button do nothing.
	/// </summary>
	public MenuButtonEvent OnPlayButtonTouched;
	public MenuButtonEvent OnStatueButtonTouched;
	public MenuButtonEvent OnBazookaButtonTouched;
	
	public Text nextTimedRewardText;
	public Text statsTextLeft;
	public Text statsTextRight;
	public Button newRewardButton;
	public Button betaFeedbackButton;
	public Button bazookaButton;
	public Button statueButton;
	public Button playButton;
	public Button settingsButton;
	public Button censusButton;
	public GameObject buttonContainer;
	public GameObject bazookaSign;
	public GameObject statueSign;
	public GameObject playSign;
	public GameObject censusSign;
	public GameObject settingsSign;
	public GameObject bazookaBadge;
	public GameObject statueBadge;
	public GameObject censusBadge;
	
	/// <summary>
	/// When true, the settings button opens the secret menu instead of the settings view.
	/// </summary>
	bool showDebuggingView = false;
	
	CanvasGroup canvasGroup;
	/// <summary>
	/// Anchored position of the button container when it is on screen; ShowAnimated ends here and
	/// HideAnimated starts here.
	/// </summary>
	Vector3 originalPosition;
	
	void Awake ()
	{
		canvasGroup = GetComponent<CanvasGroup>();
		// Captured here, before any animation moves the container, so both animations share the
		// same resting position.
		originalPosition = buttonContainer.GetComponent<RectTransform>().anchoredPosition;
		
		betaFeedbackButton.onClick.AddListener(() => {
			SendBetaFeedbackEmail();
		});

	 
		// The bazooka, statue, play and settings buttons get listeners only when assigned; the
		// feedback, census and reward buttons are used without a check.
		if (bazookaButton != null) {
			bazookaButton.onClick.AddListener(() => {
				BazookaButtonTouched();
			});
		}
		
		if (statueButton != null) {
			statueButton.onClick.AddListener(() => {
				StatueButtonTouched();
			});
		}
		
		if (playButton != null) {
			playButton.onClick.AddListener(() => {
				PlayButtonTouched();
			});
		}
		
		if (settingsButton != null) {
			settingsButton.onClick.AddListener(() => {
				SettingsButtonTouched();
			});
		}
		
		censusButton.onClick.AddListener(() => {
			CensusButtonTouched();
		});
		
		newRewardButton.onClick.AddListener(() => {
			TimedRewardsButtonTouched();
		});

		bazookaSign.StartDefaultSwaying();
		playSign.StartDefaultSwaying();
		censusSign.StartDefaultSwaying();
		statueSign.StartDefaultSwaying();
		settingsSign.StartDefaultSwaying();
	}

	bool ShowsBazookaBadge(PurchaseHistory history) {
		return false;
	}

	/// <summary>
	/// True once any pedestrian with saved history is missing from the view history. The ||
	/// short-circuits, so after the first unseen pedestrian no further lookups run.
	/// </summary>
	bool ShowsCensusBadge(CensusViewHistory viewHistory) {
		var newPedestrians = false;

		var gameSave = PersistenceController.GameSave ();
		var savesWithHistory = gameSave.HistoryPedestrianSaves ();
		foreach(KeyValuePair<string, PedestrianSave> entry in savesWithHistory) {
			var pedoScriptName = entry.Key;

			newPedestrians = newPedestrians || (viewHistory.HasViewedPedestrian(pedoScriptName) == false);
		}

		return newPedestrians;
	}

	/// <summary>
	/// True when at least one statue item is unlocked in the inventory but not yet viewed; after
	/// the first hit the loop keeps iterating but skips the checks.
	/// </summary>
	bool ShowsStatueBadge(CensusViewHistory viewHistory, Inventory inventory) {
		var allItems = StatueItem.AllItems ();

		var hasNewUnlockedItem = false;

		foreach (var item in allItems) {
			if (hasNewUnlockedItem == false) {
				hasNewUnlockedItem = inventory.HasUnlockedItemWithTag (item.tag) && viewHistory.HasViewedStatueItem (item.tag) == false;
			}
		}

		var nextPackPrice = PrizePackManager.PriceForNextPrizePack ();

		return hasNewUnlockedItem;
	}

	bool FlashStatueButton(Inventory inventory, int priceForNextPrizePack) {
		return false;
	}
	
	/// <summary>
	/// Either offers the reward button now, or hides it and counts down to the next reward; the
	/// countdown calls back here when it ends, so the two states alternate.
	/// </summary>
	void UpdateTimedAward ()
	{
		if (DailyReward.RewardAvailable()) {
			newRewardButton.gameObject.SetActive(true);
			nextTimedRewardText.gameObject.SetActive(false);
		} else {
			newRewardButton.gameObject.SetActive(false);
			nextTimedRewardText.gameObject.SetActive(true);
			StartCoroutine(TimedRewardCountdown(DailyReward.TimeSpanUntilNextReward()));
		}
	}
	
	/// <summary>
	/// Example: a span of 1h 2m 5s displays "01:02:05", then one second is subtracted per second.
	/// Only the Hours, Minutes and Seconds components are shown, so whole days do not appear.
	/// </summary>
	IEnumerator TimedRewardCountdown (TimeSpan timeSpan)
	{
		var countingDown = true;
	
		while(countingDown) {
			var timeLeft = timeSpan.Hours.ToString("00") + ":" + timeSpan.Minutes.ToString("00") + ":" + timeSpan.Seconds.ToString("00");
			nextTimedRewardText.text = "Next Reward\n"+timeLeft;
			timeSpan = timeSpan.Subtract(TimeSpan.FromSeconds(1));
			// Stops once the span reaches zero or below: from 00:00:01 the text shows that value,
			// the span drops to zero, and the loop ends after its one-second wait.
			countingDown = timeSpan.TotalSeconds > 0;
			yield return new WaitForSeconds(1);
		}
		
		yield return new WaitForSeconds(1);
		// Re-checks availability, which either shows the reward button or starts a fresh
		// countdown.
		UpdateTimedAward();
	}

	/// <summary>
	/// Dims the four non-statue buttons to 30% opacity in tutorial mode and restores full opacity
	/// otherwise; each of those buttons needs its own CanvasGroup.
	/// </summary>
	public void SetStatueTutorialMode(bool statueTutorialMode) {
		
		var buttons = new Button[]{settingsButton, bazookaButton, playButton, censusButton};
		foreach (var button in buttons) {
			button.GetComponent<CanvasGroup>().alpha = statueTutorialMode ? 0.3f : 1;
		}
	}
	
	void TimedRewardsButtonTouched ()
	{
		sceneController.ShowDailyReward();
	}
	
	public void PlayButtonTouched ()
	{	
		if (OnPlayButtonTouched != null)
			OnPlayButtonTouched();
	}

	public void StatueButtonTouched ()
	{	
		if (OnStatueButtonTouched != null)
			OnStatueButtonTouched();
	}

	public void BazookaButtonTouched ()
	{	
		if (OnBazookaButtonTouched != null)
			OnBazookaButtonTouched();
	}

	void SendBetaFeedbackEmail() {
		EmailHelper.OpenBetaFeedback();
	}
	
	public void SettingsButtonTouched ()
	{
		if (showDebuggingView == true) {
			var secretMenuViewController = ViewControllerManager.instance.SecretMenuViewController();
			sceneController.PushViewController (secretMenuViewController);
		} else {
			var settingsViewController = ViewControllerManager.instance.SettingsViewController();
			sceneController.PushViewController (settingsViewController);
		}
	}
	
	public void CensusButtonTouched ()
	{
		var censusVC = ViewControllerManager.instance.CensusViewController();
		sceneController.PushViewController (censusVC);
	}
	
	/// <summary>
	/// The completion is stored before the coroutine starts because ShowAnimated finishes by
	/// calling OnShowAnimationCompleted. The stats text starts transparent here and fades in only
	/// after the slide.
	/// </summary>
	public override void Show (bool animated, ViewControllerAnimationCompletion completion)
	{
		ShowAnimationCompletion = completion;

		gameObject.SetActive(true);

		UpdateBadges ();
		
		canvasGroup.interactable = true;
		canvasGroup.alpha = 1;
		
		statsTextLeft.gameObject.SetAlpha (0);
		statsTextRight.gameObject.SetAlpha (0);
		
		float duration = animated ? 0.2f : 0.0f;
		StartCoroutine(ShowAnimated(duration));
	}

	/// <summary>
	/// Reads the purchase history, inventory and census view history once, then turns each badge on
	/// or off from its matching check.
	/// </summary>
	void UpdateBadges() {
		var purchaseHistory = PersistenceController.PurchaseHistory();
		var inventory = PersistenceController.Inventory ();
		var viewHistory = PersistenceController.LoadCensusViewHistory ();

		bazookaBadge.SetActive (ShowsBazookaBadge (purchaseHistory));
		censusBadge.SetActive (ShowsCensusBadge (viewHistory));
		statueBadge.SetActive (ShowsStatueBadge(viewHistory, inventory));
	}
	
	public override void Hide (bool animated, ViewControllerAnimationCompletion completion)
	{
		HideAnimationCompletion = completion;
	
		// Interaction is disabled at once so that taps during the slide-out are ignored.
		canvasGroup.interactable = false;
		
		float duration = animated ? 0.2f : 0.0f;
		StartCoroutine(HideAnimated(duration));
	}
	
	public IEnumerator HideAnimated (float duration)
	{
		if (betaFeedbackButton != null) {
			betaFeedbackButton.gameObject.SetActive(false);
		}

		// The target sits half the container's height below the anchor; for a container 400 units
		// tall, y becomes -200.
		Vector3 finalPosition = originalPosition;
		finalPosition.y = -buttonContainer.GetComponent<RectTransform>().rect.height/2;
		
		float startTime = Time.time;
		// A zero duration starts progress at 1, so the loop is skipped and the object is hidden
		// immediately.
		float progress = duration == 0 ? 1 : 0;
		
		while(progress < 1) {
			// Progress can pass 1 on the last frame; Vector3.Lerp clamps its parameter, so the
			// container lands exactly on finalPosition.
			progress = (Time.time-startTime)/duration;
			Vector3 position = Vector3.Lerp(originalPosition, finalPosition, progress);
			buttonContainer.GetComponent<RectTransform>().anchoredPosition = position;
			yield return null;
		}
		
		gameObject.SetActive(false);
		OnHideAnimationCompleted();
	}
	
	public IEnumerator ShowAnimated (float duration)
	{
		// Places the container at the same off-screen offset where HideAnimated ends, then slides
		// it back up to originalPosition.
		Vector3 startPosition = originalPosition;
		startPosition.y = -buttonContainer.GetComponent<RectTransform>().rect.height/2;
		buttonContainer.GetComponent<RectTransform>().anchoredPosition = startPosition;
		
		float startTime = Time.time;
		float progress = (Time.time-startTime)/duration;
		
		while(progress < 1) {
			progress = (Time.time-startTime)/duration;
			Vector3 position = Vector3.Lerp(startPosition, originalPosition, progress);
			buttonContainer.GetComponent<RectTransform>().anchoredPosition = position;
			yield return null;
		}
		
		// Animated shows fade the stats in over half a second; instant shows set them fully
		// opaque.
		if (duration != 0) {
			statsTextLeft.gameObject.FadeAnimated (0, 1, 0.5f);
			statsTextRight.gameObject.FadeAnimated (0, 1, 0.5f);
		} else {
			statsTextLeft.gameObject.SetAlpha (1);
			statsTextRight.gameObject.SetAlpha (1);
		}
		
		// Stats and the reward state are refreshed each time the menu finishes appearing, before
		// completion is reported.
		LoadStats ();
		UpdateTimedAward();
		OnShowAnimationCompleted();
	}
	
	/// <summary>
	/// "N0" formats with group separators and no decimals: under a culture using commas, a high
	/// score of 12345 shows as "12,345", and 66.7 percent shows as "67%".
	/// </summary>
	void LoadStats ()
	{
		statsTextRight.text =  "High Score\n"+PersistenceController.GameSave().highScore().ToString("N0");

		var foundPedos = PersistenceController.GameSave().HistoryPedestrianSaves().Count;
		var totalPedos = Pedestrian.AllPedos().Count;

		var itemsUnlockedCount = PersistenceController.Inventory().unlocks.Count;
		var allItemsCount = StatueItem.AllItems().Count;

		var percentComplete = StatsCalculator.PercentComplete ();
		
		statsTextLeft.text = "Completion\n" + percentComplete.ToString("N0")+"%";
	}
}
