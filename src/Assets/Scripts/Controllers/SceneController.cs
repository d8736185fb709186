/*
 * Drives the app's menu flow. A coroutine creates the UI, pedestrian and vehicle prefabs for a few
 * frames and destroys them, starts the menu background and weather, and then plays a camera and
 * title intro before showing the main menu. Screens are kept in a list used as a stack. Pushing
 * hides the current top and disables its raycaster so only the newest screen takes input; popping
 * destroys the top and shows the one below again. Menu buttons, the statue tutorial, the start of
 * gameplay and the end-of-session routing all go through that stack. A shared
 * showingStatueTutorial flag blocks the play and bazooka buttons while the tutorial is active.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.CrashLog;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Scene controller and coordinator for the application.
/// 
/// Manages the stack of UIViewControllers displayed on the app.
/// 
/// Controls the current camera angle.
/// 
/// Handles transitions between camera angles and UI (i.e. camera fades, menu fades).
/// 
/// </summary>
public class SceneController : UIViewController {

	/// <summary>
	/// Shown while Preload runs and hidden just before OnFinishLoading.
	/// </summary>
	public GameObject loadingCanvas;
	public GameObject mainMenuCanvasFab;
	public GameObject statueUpgradesCanvasFab;
	public GameObject bazookaControllerFab;
	public GameObject gameOverCanvasPrefab;
	public GameObject statueItemsPrefab;
	public GameObject backgroundCarnagePrefab;
	public GameObject titleSubLogo;

	private GameObject titleLogo;
	private CameraController cameraController;
	private MainMenuUIController mainMenuUIController;
	private StatueTutorialViewController statueTutorialViewController;
	private BackgroundCarnageController backgroundCarnageController;
	private DailyRewardViewController dailyRewardsViewController;

	/// <summary>
	/// Screens in push order, with the top at the end. It is created on the first
	/// PushViewController and replaced by a new empty list in PopAllViewControllers.
	/// </summary>
	private List<UIViewController> viewControllers;

	/// <summary>
	/// Set by ShowStatueTutorial and cleared by DismissStatueTutorial; the button handlers check it
	/// before acting.
	/// </summary>
	private bool showingStatueTutorial = false;

	private void Awake ()
	{
		CrashReporting.Init("YOUR_CRASH_REPORTING_PROJECT_ID", string.Empty, string.Empty);
	}

	#region Loading state

	/// <summary>
	/// Started from Start. It instantiates a main menu, the gameplay UI and one instance of every
	/// pedestrian and vehicle type in loading mode, keeps them for three frames and then destroys
	/// them, so this first creation happens while the loading canvas covers the screen.
	/// </summary>
	IEnumerator Preload ()
	{
		PersistenceController.UpdateInstallDate ();

		loadingCanvas.SetActive(true);

		List<GameObject> loadedObjects = new List<GameObject>();

		// Load menu UI and gameplay UI
		MainMenuUIController mainMenu = Instantiate (mainMenuCanvasFab).GetComponent<MainMenuUIController> ();
		GameplayUIController gamePlay = ViewControllerManager.instance.GameplayUIController ();
		gamePlay.SetLoadingMode (); 
		loadedObjects.Add (mainMenu.gameObject); 
		loadedObjects.Add (gamePlay.gameObject);
		foreach (Pedestrian pedo in Pedestrian.AllPedos ()) {
			PedestrianController pedController = Instantiate (PrefabFetcher.instance.PrefabForTag (pedo.tag)).GetComponent<PedestrianController> ();
			pedController.SetLoadingMode ();
			loadedObjects.Add (pedController.gameObject);
		}
		foreach (Vehicle vehicle in Vehicle.AllVehicles ()) {
			CarController carController = Instantiate (PrefabFetcher.instance.PrefabForTag (vehicle.tag)).GetComponent<CarController> ();
			carController.SetLoadingMode ();
			loadedObjects.Add (carController.gameObject);
		}
		int waitFrames = 3;
		for (int frame = 0; frame < waitFrames; frame++) {
			yield return null;
		}

		// Destroy 
		foreach (GameObject gameObject in loadedObjects) {
			Destroy (gameObject);
		}
		loadedObjects = null;

		// Wait a frame
		yield return null;

		// Start menu carnage
		backgroundCarnageController = Instantiate (backgroundCarnagePrefab).GetComponent<BackgroundCarnageController> ();
		backgroundCarnageController.StartCarnage ();

		// Read before IncrementLaunchCount, so the first launch sees 0 and gets daytime weather,
		// and every later launch cycles the weather instead.
		int launchCount = PersistenceController.LaunchCount ();

		// Switch the weather to sunny for the launch sequence.
		//	(we cycle it on game end after this launch)
		if (launchCount == 0) {
			WeatherManager.instance.SetWeather (Weather.DayTime ());
		} else {
			WeatherManager.instance.CycleWeather ();
		}
		SoundEffectsController.UpdateVolume ();

		PersistenceController.IncrementLaunchCount ();

		// Music!
		MusicManager.instance.PlayMenuMusic (false);

		// Keeps the device screen from dimming while the app runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		FrameRateManager.instance.SetTargetFrameRate (FrameRateManager.TargetMenuFrameRate);

		PersistenceController.Preload ();

		// Ten more frames pass after PersistenceController.Preload before the loading canvas is
		// hidden.
		for (int frame = 0; frame < 10; frame++) {
			yield return null;
		}

		loadingCanvas.SetActive (false);

		OnFinishLoading ();
	}

	#endregion

	#region Menu / lights / loading state 

	// Use this for initialization
	void Start ()
	{
		StartCoroutine(Preload());
	}

	/// <summary>
	/// Must run before PlayIntro, because PlayIntro reads titleLogo's position and the camera's
	/// CameraController.
	/// </summary>
	private void OnFinishLoading() 
	{
		titleLogo = GameObject.FindGameObjectWithTag ("TitleLogo");

		// Start the menu camera 
		cameraController = Camera.main.GetComponent<CameraController> ();
		cameraController.ShowCamera (CameraAngle.Statue);

		PlayIntro (true);
	}

	/// <summary>
	/// Lifts the camera 30 units and the title 25.5 units (30 × 0.85), and pushes the title 50
	/// units along z. The title slides back in z by 0.7 s and returns to its start together with
	/// the camera from 1.85 s. The camera tween ends at about 2.95 s and calls
	/// OnIntroAnimationCompletion by name, so renaming that method or DestroyFade breaks the intro.
	/// </summary>
	private void PlayIntro (bool animated)
	{
		if (animated == false) {
			OnIntroAnimationCompletion ();
			return;
		}

		// The untouched positions, captured before the offsets are applied, are the final targets
		// of the camera and title tweens.
		Vector3 cameraPosition = Camera.main.transform.position;
		Vector3 titleLogoPosition = titleLogo.transform.position;

		// Destination animation values:
		float cameraDropToPosition = 30f;
		float titleDropToPosition = 50f;

		Vector3 cameraDropAmount = Camera.main.transform.position;
		cameraDropAmount += new Vector3 (0, cameraDropToPosition, 0);
		Camera.main.transform.position = cameraDropAmount;

		Vector3 titleDropAmount = titleLogo.transform.position;
		titleDropAmount.y += cameraDropToPosition * 0.85f;
		titleDropAmount.z += titleDropToPosition;
		titleLogo.transform.position = titleDropAmount;
		// Keeps the raised y but undoes the z offset, so the first title tween only moves along z.
		Vector3 titleMenuPosition = new Vector3 (titleDropAmount.x, titleDropAmount.y, titleDropAmount.z - titleDropToPosition);

		// Animation
		iTween.CameraFadeAdd ();
		// Fades from fully covered to clear over 0.75 s after a 0.25 s delay, then DestroyFade
		// removes the fade overlay.
		iTween.CameraFadeFrom (iTween.Hash (
			"amount", 1.0f, 
			"time", 0.75f, 
			"delay", 0.25f,
			"oncomplete", "DestroyFade",
			"oncompletetarget", this.gameObject
		));
		iTween.MoveTo (titleLogo, iTween.Hash (
			"position", titleMenuPosition,
			"time", 1,
			"delay", 0.70f,
			"easetype", "easeOutExpo")); 

		iTween.MoveTo (titleLogo, iTween.Hash (
			"position", titleLogoPosition,
			"time", 1.1f,
			"delay", 1.85f,
			"easetype", "easeInOutCubic"));

		iTween.MoveTo (Camera.main.gameObject, iTween.Hash (
			"position", cameraPosition, 
			"time", 1.1f,
			"delay", 1.85f,
			"oncomplete", "OnIntroAnimationCompletion",
			"oncompletetarget", this.gameObject,
			"easetype", "easeInOutCubic"
		));

		// Three relative moves: an instant −100 in z, +100 at 0.8 s back to the start, then +20 at
		// 2 s, so the sub-logo ends 20 units further along z.
		iTween.MoveBy (titleSubLogo, iTween.Hash (
			"z", -100,
			"time", 0,
			"delay", 0f,
			"easetype", "easeOutExpo"));

		iTween.MoveBy (titleSubLogo, iTween.Hash (
			"z", 100,
			"time", 0.7f,
			"delay", 0.8f,
			"easetype", "easeOutExpo"));

		iTween.MoveBy (titleSubLogo, iTween.Hash (
			"z", 20,
			"time", 1.0f,
			"delay", 2f,
			"easetype", "easeOutExpo"));

		// At night only the renderer is turned off; the tweens above still run.
		if (WeatherManager.instance.GetWeather ().timeOfDay == Weather.TimeOfDay.night) {
			titleSubLogo.GetComponent<Renderer> ().enabled = false;
		}

	}

	/// <summary>
	/// The controller is kept in a field so HideDailyReward pops the same instance.
	/// </summary>
	public void ShowDailyReward() 
	{
		dailyRewardsViewController = ViewControllerManager.instance.DailyRewardsViewController ();
		dailyRewardsViewController.LoadReward ();
		PushViewController (dailyRewardsViewController);
	}

	public void HideDailyReward()
	{
		PopViewController (dailyRewardsViewController);
	}

	private void DestroyFade ()
	{
		iTween.CameraFadeDestroy ();
	}

	/// <summary>
	/// A new main menu is instantiated here because the Preload copy was destroyed. The daily
	/// reward takes priority; the statue tutorial appears only if it was never completed and the
	/// inventory holds at least one unlock.
	/// </summary>
	private void OnIntroAnimationCompletion ()
	{
		mainMenuUIController = Instantiate (mainMenuCanvasFab).GetComponent<MainMenuUIController> ();
		PushViewController (mainMenuUIController);
		mainMenuUIController.OnPlayButtonTouched += OnPlayButtonTouched;
		mainMenuUIController.OnStatueButtonTouched += OnStatueButtonTouched;
		mainMenuUIController.OnBazookaButtonTouched += OnBazookaButtonTouched;
		Destroy (titleSubLogo);

		if (DailyReward.RewardAvailable ()) {
			ShowDailyReward ();
		} else if (!PersistenceController.HasCompletedStatueTutorial () && PersistenceController.Inventory ().unlocks.Count > 0) {
			ShowStatueTutorial ();
		}
	}

	/// <summary>
	/// Runs from the component's context menu in the editor and pushes a test session summary.
	/// </summary>
	[ContextMenu("Test end game")]
	public void TestEndGame() 
	{
		GameSessionSummaryViewController controller = ViewControllerManager.instance.GameSessionSummaryController ();
		controller.Test ();
		PushViewController (controller);
	}

	/// <summary>
	/// Builds one rank-1 RankUp for each non-default statue item and shows them in the prize pack
	/// screen.
	/// </summary>
	[ContextMenu("Test prize packs")]
	public void TestPrizePacks () {
		List<RankUp> rankUps = new List<RankUp>();
		List<StatueItem> allItems = StatueItem.AllItems();
		for (int i = 0; i < allItems.Count; i++) {
			StatueItem item = allItems[i];
			if (!item.isDefaultItem) {
				RankUp rankUp = new RankUp();
				rankUp.rank = 1;
				rankUp.statueItemTag = item.tag;
				rankUps.Add(rankUp);
			}
		}
		PrizePackUIController viewController = ViewControllerManager.instance.PrizePackViewController();
		viewController.SetRankUps(rankUps);
		PushViewController(viewController);
	}

	#endregion

	#region Statue Tutorial

	/// <summary>
	/// The tutorial controller is not pushed onto the stack. The main menu is hidden and switched
	/// into tutorial mode, and the title logo is turned off.
	/// </summary>
	public void ShowStatueTutorial ()
	{
		statueTutorialViewController = ViewControllerManager.instance.StatueTutorialController ();
		statueTutorialViewController.OnStatueTutorialFinished += OnStatueTutorialFinished;
		mainMenuUIController.Hide (true, null);
		showingStatueTutorial = true;
		titleLogo.SetActive (false);
		mainMenuUIController.SetStatueTutorialMode (true);
	}

	/// <summary>
	/// Destroys the tutorial object, so a later ShowStatueTutorial gets a controller from
	/// ViewControllerManager again.
	/// </summary>
	public void DismissStatueTutorial ()
	{
		titleLogo.SetActive (true);
		statueTutorialViewController.Hide (true, null);
		Destroy (statueTutorialViewController.gameObject);
		showingStatueTutorial = false;

		mainMenuUIController.SetStatueTutorialMode (false);
	}

	private void ShowMenuUI ()
	{
		mainMenuUIController.Show (true, null);
	}

	/// <summary>
	/// Stores completion, so OnIntroAnimationCompletion does not offer the tutorial on later
	/// launches.
	/// </summary>
	private void OnStatueTutorialFinished (StatueTutorialViewController controller)
	{
		mainMenuUIController.Show (true, null);
		PersistenceController.SetHasCompletedStatueTutorial (true);
	}

	#endregion

	#region UI Button Actions

	/// <summary>
	/// Ignored during the tutorial. Otherwise the background carnage stops before the transition to
	/// gameplay.
	/// </summary>
	private void OnPlayButtonTouched ()
	{
		if (showingStatueTutorial == true) {
			return;
		}

		backgroundCarnageController.EndCarnage ();

		StartGamePlay (true);
	}

	/// <summary>
	/// Unlike play and bazooka, this button works during the tutorial: it dismisses the tutorial
	/// first and then opens the item picker.
	/// </summary>
	private void OnStatueButtonTouched ()
	{
		if (showingStatueTutorial == true) {
			DismissStatueTutorial ();
		}
		StatueItemPickerViewController controller = Instantiate (statueUpgradesCanvasFab).GetComponent<StatueItemPickerViewController> ();
		controller.SetMode (StatueItemPickerViewController.StatueItemPickerMode.all);
		if (showingStatueTutorial == true) {
		}
		PushViewController (controller);
	}

	/// <summary>
	/// Owning the bazooka takes priority over renting it; with neither, the basic view is shown.
	/// </summary>
	private void OnBazookaButtonTouched ()
	{
		if (showingStatueTutorial == true) {
			return;
		}
		
		BazookaUIController.ViewMode viewMode = BazookaUIController.ViewMode.basic;
		PurchaseHistory purchaseHistory = PersistenceController.PurchaseHistory ();
		if (purchaseHistory.OwnsBazooka ()) {
			viewMode = BazookaUIController.ViewMode.bought;
		}
		else if (purchaseHistory.RentingBazooka ()) {
			viewMode = BazookaUIController.ViewMode.rented;
		}
		ShowBazookaUIForMode (viewMode);
	}

	private void ShowBazookaUIForMode (BazookaUIController.ViewMode viewMode)
	{
		BazookaUIController controller = Instantiate (bazookaControllerFab).GetComponent<BazookaUIController> ();
		controller.SetViewMode (viewMode);
		PushViewController (controller);
	}

	#endregion

	#region View Controller Manager

	/// <summary>
	/// Returns null when the stack is missing or empty.
	/// </summary>
	private UIViewController TopViewController ()
	{
		if (viewControllers != null && viewControllers.Count > 0) {
			return viewControllers [viewControllers.Count - 1];
		}
		return null;
	}

	public void PushViewController (UIViewController viewController)
	{
		PushViewController (viewController, true, null, null);
	}

	/// <summary>
	/// The old top is always hidden with animation, whatever the animated argument says; animated
	/// applies only to the new screen. Its raycaster is disabled so the covered screen stops taking
	/// clicks until PopViewController enables it again.
	/// </summary>
	public void PushViewController (UIViewController viewController, bool animated, ViewControllerAnimationCompletion hideCompletion, ViewControllerAnimationCompletion showCompletion)
	{
		UIViewController topViewController = TopViewController ();
		if (topViewController) {

			GraphicRaycaster raycaster = topViewController.GetComponent<GraphicRaycaster>();
			if (raycaster != null) {
				raycaster.enabled = false;
			}

			topViewController.Hide (true, hideCompletion);
		}

		if (viewControllers == null) {
			viewControllers = new List<UIViewController> ();
		}

		AddViewControllerToStack (viewController);

		WillShowViewController (viewController);

		viewController.Show (animated, showCompletion);
	}

	/// <summary>
	/// Unsubscribing before subscribing keeps a controller that is pushed again, such as the main
	/// menu, from getting two back-button handlers. viewControllers must already exist, and only
	/// PushViewController creates it.
	/// </summary>
	public void AddViewControllerToStack (UIViewController viewController)
	{
		viewControllers.Add (viewController);
		viewController.OnBackButtonTouched -= PopViewController;
		viewController.OnBackButtonTouched += PopViewController;
		viewController.sceneController = this;
	}

	/// <summary>
	/// Needs a screen on the stack to hide. The camera animation lasts 2 s when animated and 0
	/// otherwise. The gameplay UI is added without hiding anything, so the hidden main menu stays
	/// below it on the stack.
	/// </summary>
	private void StartGamePlay (bool animated)
	{
		FrameRateManager.instance.SetTargetFrameRate (FrameRateManager.TargetGameplayFrameRate);
			
		GameController.ResetGameSpace ();

		// First hide the start screen UI.
		UIViewController topViewController = TopViewController ();

		TopViewController ().Hide (animated, delegate() {
				// Animate to camera angle #2. 
				float animationDuration = (animated ? 2 : 0);
				this.cameraController.AnimateToCameraAngle (CameraAngle.Gameplay, animationDuration, delegate () {

					GameplayUIController gameplayUIViewController = ViewControllerManager.instance.GameplayUIController ();
					this.AddViewControllerToStack (gameplayUIViewController);

					gameplayUIViewController.Show (true, null);

					StaticLightManager.instance.DisableStatueAndTitleLightsForGameplay();
				});
		});
	}

	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so Hide and DismissViewControllers
	/// still run on the popped controller. The new top gets input back and is shown.
	/// </summary>
	public void PopViewController (UIViewController viewController)
	{
		viewController.Hide (true, null);
		viewControllers.Remove (viewController);
		Destroy (viewController.gameObject);
		viewController.DismissViewControllers ();

		UIViewController topViewController = TopViewController ();
		if (topViewController != null) {
			GraphicRaycaster raycaster = topViewController.GetComponent<GraphicRaycaster>();
			if (raycaster != null) {
				raycaster.enabled = true;
			}

			WillShowViewController (topViewController);

			topViewController.Show (true, null);
		}
	}

	/// <summary>
	/// Only the top screen is hidden. The copy keeps the screens present at call time for the
	/// completion, because viewControllers is replaced with an empty list at once. The main menu is
	/// spared from destruction so it can be pushed again.
	/// </summary>
	public void PopAllViewControllers (bool animated, ViewControllerAnimationCompletion completion)
	{
		UIViewController topViewController = TopViewController ();
		List<UIViewController> viewControllerStack = new List<UIViewController>(viewControllers);
		TopViewController().Hide(animated, () => { 
			foreach (UIViewController viewController in viewControllerStack) {
				if (viewController != null && viewController != mainMenuUIController && viewController.gameObject != null) {
					Destroy (viewController.gameObject);
				}
			}
			if (completion != null) {
				completion ();
			}

		});
		viewControllers = new List<UIViewController> ();
	}

	/// <summary>
	/// The carnage restarts right away, while the stack teardown, the camera move and the new main
	/// menu push happen in sequence through the callbacks.
	/// </summary>
	public void DidQuitGame() 
	{
		StaticLightManager.instance.EnableStatueAndTitleLightsForMainMenu();

		PopAllViewControllers(true, delegate() {
			cameraController.AnimateToCameraAngle(CameraAngle.Statue, delegate () {
				PushViewController(mainMenuUIController);
			});
		});

		backgroundCarnageController.StartCarnage();
	}
		
	/// <summary>
	/// The camera snaps to the statue angle and the stack is cleared. The screen then depends on
	/// the choices. Editing the loadout opens the item picker over the menu. Otherwise, if the
	/// discount is due, the bazooka popup is shown. Otherwise, if play again was chosen, gameplay
	/// restarts, possibly after an ad. If none of these applies, nothing is pushed here.
	/// </summary>
	public void DidFinishGameSession (bool selectedPlayAgain, bool selectedEditLoadout)
	{
		StaticLightManager.instance.EnableStatueAndTitleLightsForMainMenu();

		// Start the menu camera 
		cameraController.ShowCamera (CameraAngle.Statue);

		WeatherManager.instance.CycleWeather ();

		PopAllViewControllers (true, delegate() {
			
		});

		int sessionsSinceShownBazoookaPopup = PersistenceController.SessionsSinceShownBazookaPopup ();
		sessionsSinceShownBazoookaPopup += 1;
		PersistenceController.SetSessionsSinceShownBazookaPopup (sessionsSinceShownBazoookaPopup);

		PurchaseHistory purchaseHistory = PersistenceController.PurchaseHistory ();
		bool shouldProposeDiscount = false;
		// Example: with no bazooka owned and no loadout edit, the discount is proposed once the
		// incremented counter reaches 2.
		if (purchaseHistory.OwnsBazooka () || selectedEditLoadout) {
			shouldProposeDiscount = false;
		} else if (sessionsSinceShownBazoookaPopup >= 2) {
			shouldProposeDiscount = true;
		}

		if (selectedEditLoadout) {
			StatueItemPickerViewController statueUpgradesController = Instantiate (statueUpgradesCanvasFab).GetComponent<StatueItemPickerViewController> ();
			statueUpgradesController.SetMode (StatueItemPickerViewController.StatueItemPickerMode.all);
			PushViewController (mainMenuUIController, false, null, null);
			PushViewController (statueUpgradesController, true, null, null);
			// Moves the picker to the end of its parent's children, so it draws over the menu
			// pushed just before it.
			statueUpgradesController.gameObject.transform.SetAsLastSibling ();
		} else if (shouldProposeDiscount) {
			int thresholdToShowTutorial = 1;
			// The tutorial variant is used if the bazooka was never used and at least one session
			// is saved.
			bool shouldShowDiscountTutorial = !PersistenceController.GameSave ().HasUsedBazooka () && PersistenceController.GameSave ().gameSessions.Count >= thresholdToShowTutorial;
			BazookaUIController.ViewMode viewMode = shouldShowDiscountTutorial ? BazookaUIController.ViewMode.discountTutorial : BazookaUIController.ViewMode.discount;
			PushViewController (mainMenuUIController, true, null, null);
			StartCoroutine (ShowBazookaPopupAfterDelay (0.5f, viewMode));
		} 

		// Show ads:
		else if (selectedPlayAgain) {
			bool shouldShowSkippableAd = false;

			bool purchasedBazooka = purchaseHistory.OwnsBazooka ();
			ShownAd ad = ShownAd.MostRecentlyShownAd ("adContenxtBazooka", "rewardedVideoZone");
			ShownAd reviveAd = ShownAd.MostRecentlyShownAd ("adContextRevive", "rewardedVideoZone");
			ShownAd skippableAd = ShownAd.MostRecentlyShownAd ("adContextSkippableInterrupt", "skippableVideo");

			int gamesPlayed = PersistenceController.GamesPlayed ();
			// A context that has never shown an ad counts every game played. Example: after 5
			// games with no ads at all, all three counts are 5, which meets the threshold of 5.
			int gamesSinceAd = ad != null ? ad.GamesPlayedSinceAd () : gamesPlayed;
			int gamesSinceRevive = reviveAd != null ? reviveAd.GamesPlayedSinceAd () : gamesPlayed;
			int gamesSince = skippableAd != null ? skippableAd.GamesPlayedSinceAd () : gamesPlayed;

			int gamesSinceAdsThreshold = 5;

			shouldShowSkippableAd = (!purchasedBazooka) && gamesSinceAd >= gamesSinceAdsThreshold && gamesSinceRevive >= gamesSinceAdsThreshold && gamesSince >= gamesSinceAdsThreshold;
			if (shouldShowSkippableAd) {
				// Gameplay restarts in the callback whatever the ad result was.
				AdManager.instance.ShowSkippableAd ("adContextSkippableInterrupt", delegate(string adResultContext, ShowResult adResult, bool showedMovie) {
					RestartGamePlay ();
				});
			} else {
				RestartGamePlay ();
			}
		}
	}

	/// <summary>
	/// The main menu is pushed without animation so StartGamePlay has a top to hide.
	/// StartGamePlay(false) then snaps the camera with a 0 s duration.
	/// </summary>
	private void RestartGamePlay() 
	{
		PushViewController (mainMenuUIController, false, null, null);
		StartGamePlay (false);
	}

	public void OnGameOver (GameController controller, GameSession session, List<RankUp> rankUps, List<PedestrianSave> sessionPedoSaves, List<PedestrianSave> newPedoSaves, List<Achievement> achievements)
	{
		return;
	}



	/// <summary>
	/// The play button stays disabled during the delay, so it can't be pressed before the popup
	/// appears.
	/// </summary>
	private IEnumerator ShowBazookaPopupAfterDelay (float delay, BazookaUIController.ViewMode viewMode)
	{
		mainMenuUIController.playButton.enabled = false;
		yield return new WaitForSeconds (delay);
		mainMenuUIController.playButton.enabled = true;
		ShowBazookaUIForMode (viewMode);
	}

	private void WillShowViewController (UIViewController viewController)
	{
	}

	#endregion

}
