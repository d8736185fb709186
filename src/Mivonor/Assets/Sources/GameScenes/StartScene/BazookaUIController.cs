/*
 * Drives the bazooka offer screen. SetViewMode decides which content containers and buttons are
 * visible for a ViewMode and restarts the looping demo slideshow, and Show plays the slide-in
 * tweens. Buying goes through Purchaser.instance, with a loading overlay and disabled buttons
 * until one of its callbacks fires, and then switches to the bought view. Renting goes through a
 * rewarded ad; only when the ad finishes is a one-session rental Purchase stored and the rented
 * view shown. The beta alert buttons either record a purchase or close the screen by popping it
 * from sceneController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Advertisements;

public class BazookaUIController : UIViewController {

	/// <summary>
	/// discount and discountTutorial share their values with popup and freeTaste, so SetViewMode
	/// and Show treat them exactly like those modes.
	/// </summary>
	public enum ViewMode
	{
		basic,
		popup,
		rented,
		bought,
		freeTaste,
		discount = popup,
		discountTutorial = freeTaste
	}

	// assigned in editor
	public List<Sprite> demoImages;
	public Image basicDemoImage;
	public Image popupDemoImage;
	public GameObject betaConfirmPurchaseAlert;
	public Button betaConfirmButton;
	public Button betaCancelButton;
	public Button betaFinishButton;
	public GameObject betaPurchaseAlert;
	public GameObject boughtContentContainer;
	public GameObject rentedContentContainer;
	public GameObject basicContentContainer;
	public GameObject popupContentContainer;
	// loading
	public GameObject loadingContainer;
	public Text loadingText;

	public Button buyButton;
	public Button rentButton;
	public Text priceText;
	public Button equippedButton;
	public Button doneButtonPopup;
	public Button freeTasteButton;
	
	/// <summary>
	/// Current mode. PlayDemo reads it to choose its image, and Show reads it to choose which
	/// button slides in last.
	/// </summary>
	ViewMode mode = ViewMode.basic;

	/// <summary>
	/// Loop flag for PlayDemo. SetViewMode clears it for modes that have no demo.
	/// </summary>
	bool playingDemo = false;
	/// <summary>
	/// Handle of the running demo loop, kept so SetViewMode can stop it before starting another one
	/// that would write to the same image.
	/// </summary>
	Coroutine demoCoroutine;

	public GameObject pole;
	public GameObject doneButton;
	public GameObject background;

	PurchaseHistory purchaseHistory;

	/// <summary>
	/// Loop flag for AnimateLoading. StartLoading sets it and StopLoading clears it.
	/// </summary>
	bool showingLoading = false;

	void Start () {

		base.Start ();

		buyButton.onClick.AddListener (delegate() {
			BuyButtonTouched (); 
		});
		rentButton.onClick.AddListener (delegate() {
			RentButtonTouched (); 
		});
		doneButtonPopup.onClick.AddListener (delegate()  {
			BackButtonTouched();
		});

		betaCancelButton.onClick.AddListener (delegate() {
			BetaCancelPurchaseButtonTouched();});
		betaConfirmButton.onClick.AddListener (delegate() {
			BetaConfirmPurchaseButtonTouched();});
		betaFinishButton.onClick.AddListener (delegate() {
			BetaFinishButtonTouched();});

		freeTasteButton.onClick.AddListener (delegate() {
			FreeTasteButtonTouched();});

		// Both beta alerts start hidden.
		betaConfirmPurchaseAlert.SetActive (false);
		betaPurchaseAlert.SetActive (false);

		// A null price from Purchaser gives an empty label.
		string productPrice = Purchaser.instance.GetBazookaProductPrice();
		if (productPrice != null) {
			priceText.text = productPrice;
		} else {
			priceText.text = string.Empty;
		}
	}

	public void SetViewMode(ViewMode mode)
	{
		this.mode = mode;

		// Everything is hidden first, so each branch below only lists what its own mode shows.
		boughtContentContainer.SetActive (false);
		rentedContentContainer.SetActive (false);
		basicContentContainer.SetActive (false);
		popupContentContainer.SetActive (false);
		equippedButton.gameObject.SetActive (false);
		doneButtonPopup.gameObject.SetActive (false);
		buyButton.gameObject.SetActive (false);
		rentButton.gameObject.SetActive (false);
		freeTasteButton.gameObject.SetActive (false);
		backButton.gameObject.SetActive (false);

		if (mode == ViewMode.basic) {
			basicContentContainer.SetActive (true);
			buyButton.gameObject.SetActive (true);
			rentButton.gameObject.SetActive (true);
			backButton.gameObject.SetActive (true);
		
		} else if (mode == ViewMode.bought) {
			boughtContentContainer.SetActive (true);
			backButton.gameObject.SetActive (true);

		} else if (mode == ViewMode.popup) {
			popupContentContainer.SetActive (true);
			doneButtonPopup.gameObject.SetActive (true);
			buyButton.gameObject.SetActive (true);
			rentButton.gameObject.SetActive (true);
			// Popup mode is closed with doneButtonPopup instead of the back button.
			backButton.gameObject.SetActive (false);
		} else if (mode == ViewMode.rented) {
			rentedContentContainer.SetActive (true);
			equippedButton.gameObject.SetActive (true);
			buyButton.gameObject.SetActive (true);
			backButton.gameObject.SetActive (true);
		} else if (mode == ViewMode.freeTaste) {
			basicContentContainer.SetActive (true);
			freeTasteButton.gameObject.SetActive (true);
			buyButton.gameObject.SetActive (true);
			rentButton.gameObject.SetActive (true);
		}


		// Any earlier demo loop is stopped first. Only basic, popup and freeTaste restart it, so
		// switching to bought or rented leaves the last demo frame in place and clears
		// playingDemo.
		if (demoCoroutine != null) {
			StopCoroutine (demoCoroutine);
		}
		if (mode == ViewMode.basic || mode == ViewMode.popup || mode == ViewMode.freeTaste) {
			demoCoroutine = StartCoroutine (PlayDemo ());
		} else {
			playingDemo = false;
		}

	}

	/// <summary>
	/// The mode has to be set before Show, because Show reads it to pick the last tweened button.
	/// </summary>
	public void ShowWithMode(ViewMode mode, bool animated, ViewControllerAnimationCompletion completion)
	{
		SetViewMode (mode);
		Show (animated, completion);
	}
	
	/// <summary>
	/// Shows one sprite from demoImages per second on the popup or basic image, which is chosen
	/// once from mode when the loop starts. demoImages needs at least one sprite. With three
	/// sprites the modulo makes the index run 0, 1, 2, 0, and so on.
	/// </summary>
	IEnumerator PlayDemo()
	{
		Image image = mode == ViewMode.popup ? popupDemoImage : basicDemoImage;

		int currentFrame = 0;
		playingDemo = true;
		while (playingDemo)
		{
			image.sprite = demoImages[currentFrame];
			currentFrame = (currentFrame + 1) % demoImages.Count;
			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// Each time the screen becomes active, the count of sessions since the bazooka popup was shown
	/// is reset to 0.
	/// </summary>
	public void OnEnable () {
		PersistenceController.SetSessionsSinceShownBazookaPopup (0);
	}

	public void OnDisable () {
	}

	/// <summary>
	/// Every tween uses From(), so each element starts at the given offset and moves to the place
	/// the layout gave it.
	/// </summary>
	public override void Show (bool animated, ViewControllerAnimationCompletion completion)
	{
		ShowAnimationCompletion = completion;

		// The pole swings in from z = -40 degrees to its current rotation, with an elastic ease
		// over 0.5 s.
		Vector3 euler = pole.transform.rotation.eulerAngles;
		euler.z = -40f;
		var congratsSeq = pole.transform.DOLocalRotate(euler, 0.5f).SetEase(Ease.OutElastic).From();

		// Buy slides in from an anchored x of minus its width, and rent and equipped slide in from
		// plus their widths, all after a 0.25 s delay.
		float buttonOffset = -buyButton.GetComponent<RectTransform> ().rect.width;
		var buySequence = buyButton.GetComponent<RectTransform> ().DOAnchorPosX (buttonOffset, 0.25f).SetDelay(0.25f).SetEase(Ease.OutExpo).From();
		buttonOffset = rentButton.GetComponent<RectTransform> ().rect.width;
		var rentSeq = rentButton.GetComponent<RectTransform> ().DOAnchorPosX (buttonOffset, 0.25f).SetDelay(0.25f).SetEase(Ease.OutExpo).From();
		buttonOffset = equippedButton.GetComponent<RectTransform> ().rect.width;
		var equippedSeq = equippedButton.GetComponent<RectTransform> ().DOAnchorPosX (buttonOffset, 0.25f).SetDelay(0.25f).SetEase(Ease.OutExpo).From();
		// The last button starts 0.05 s after the others, and its completion calls
		// OnShowAnimationCompleted. In freeTaste mode that button is freeTasteButton instead of
		// doneButton.
		GameObject targetButton = doneButton;
		if (mode == ViewMode.freeTaste) {
			targetButton = freeTasteButton.gameObject;
		}
		buttonOffset = -targetButton.GetComponent<RectTransform> ().rect.width;
		var targetButtonSeq = targetButton.GetComponent<RectTransform> ().DOAnchorPosX (buttonOffset, 0.25f)
			.SetDelay(0.3f).SetEase(Ease.OutExpo).From().OnComplete(OnShowAnimationCompleted);
		List<Tweener> tweeners = new List<Tweener>() {congratsSeq, buySequence, rentSeq, equippedSeq, targetButtonSeq};

		// Independent update lets these tweens run even when Time.timeScale is 0.
		foreach (var seq in tweeners) {
			seq.SetUpdate (UpdateType.Late, true);
			seq.timeScale = 1.0f;
		}

	}

	/// <summary>
	/// Shows the overlay and disables back, buy and rent until Purchaser calls back. On success it
	/// hides the overlay, re-enables the buttons, switches to the bought view, reports analytics
	/// and records the bazooka in the purchase history. On failure it only hides the overlay and
	/// re-enables the buttons.
	/// </summary>
	void BuyButtonTouched () {
		StartLoading();

		DisableButtons ();
		Purchaser.instance.BuyBazooka (delegate() {
			StopLoading();
			EnableButtons();
			SetViewMode (ViewMode.bought);
			AnalyticsManager.BazookaPurchased();

			PersistenceController.PurchaseHistory().PurchaseBazooka();

		}, delegate() {
			StopLoading();
			EnableButtons();
		});

	}

	/// <summary>
	/// Stores the free-taste request and then leaves the screen the same way the back button does.
	/// </summary>
	void FreeTasteButtonTouched () {

		PersistenceController.SetWantsFreeTaste(true);
		BackButtonTouched ();

	}

	void StartLoading()
	{
		showingLoading = true;
		loadingContainer.SetActive (true);
		StartCoroutine (AnimateLoading ());
	}

	void StopLoading()
	{
		showingLoading = false;
		loadingContainer.SetActive (false);
	}

	/// <summary>
	/// Every 0.5 s adds one dot, up to three, and then wraps: Loading, Loading., Loading..,
	/// Loading..., Loading. Any other text is reset to Loading. The flag is checked only after each
	/// wait, so the text can change once more after StopLoading.
	/// </summary>
	IEnumerator AnimateLoading() {
		while (showingLoading) {
			yield return new WaitForSeconds (0.5f);
			string currentText = loadingText.text;
			if (currentText == "Loading" ||
				currentText == "Loading." ||
				currentText == "Loading..") {
				currentText = currentText + ".";
			} else {
				currentText = "Loading";
			}
			loadingText.text = currentText;
		}
	}

	/// <summary>
	/// Disabling the components rather than their GameObjects keeps the buttons on screen while a
	/// purchase is pending.
	/// </summary>
	void DisableButtons()
	{
		backButton.enabled = false;
		buyButton.enabled = false;
		rentButton.enabled = false;
	}

	void EnableButtons()
	{
		backButton.enabled = true;
		buyButton.enabled = true;
		rentButton.enabled = true;
	}

	/// <summary>
	/// Records the purchase directly, without going through Purchaser, and shows the follow-up
	/// alert.
	/// </summary>
	void BetaConfirmPurchaseButtonTouched () {
		AnalyticsManager.BazookaPurchased();
		PersistenceController.PurchaseHistory().PurchaseBazooka();
		betaPurchaseAlert.SetActive(true);
	}

	void BetaFinishButtonTouched () {
		StartCoroutine (DismissAfterDelay (0));
	}

	void BetaCancelPurchaseButtonTouched () {
		StartCoroutine (DismissAfterDelay (0));
	}

	/// <summary>
	/// Pops this controller from sceneController after the delay; both beta handlers pass 0.
	/// </summary>
	IEnumerator DismissAfterDelay(float delay) {
		yield return new WaitForSeconds (delay);
		sceneController.PopViewController (this);
	}

	/// <summary>
	/// Only a Finished result grants the rental. Any other result, and the notReady flag, are
	/// ignored.
	/// </summary>
	void RentButtonTouched () {
		AdManager.instance.ShowRewardedAd ("adContenxtBazooka", delegate(string context, ShowResult showResult, bool notReady) {
			if (showResult == ShowResult.Finished)
			{
				SuccessfullyShowedAd(context);
			}
		});
	}

	void SuccessfullyShowedAd(string context)
	{
		// The context has to match the one passed in RentButtonTouched.
		if (context == "adContenxtBazooka") {
			AnalyticsManager.BazookaRented();

			// A rental that allows one game session, with zero used, stamped with the current
			// local time.
			Purchase bazookaPurchase = new Purchase ();
			bazookaPurchase.isRental = true;
			bazookaPurchase.dateTime = System.DateTime.Now.FormattedString();
			bazookaPurchase.tag = Purchase.Bazooka;
			bazookaPurchase.allowedGameSessions = 1;
			bazookaPurchase.usedGameSessions = 0;

			// Added straight to the persisted list and saved at once. After that the popup counter
			// is reset and the rented view is shown.
			PersistenceController.PurchaseHistory ().purchases.Add (bazookaPurchase);
			PersistenceController.SavePurchaseHistory ();
			PersistenceController.SetSessionsSinceShownBazookaPopup (0);
			SetViewMode (ViewMode.rented);
		}
	}
}
