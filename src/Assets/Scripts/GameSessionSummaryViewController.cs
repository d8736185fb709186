/*
 * Runs the end-of-session summary in two stages, each advanced by the next button: a pedo view of
 * citizens saved, then a score view with a points count-up, a grade and a rank meter. Callers fill
 * it through SetGameSession, SetPedoSaves and SetAchievements before Show, and SetGameSession also
 * stores the rank-ups. Show starts the pedo stage. NextButtonTouched switches on viewMode: it
 * moves to the score stage, then either opens the prize-pack view when rank-ups or achievements
 * exist, or tells sceneController the session is over. iTween and DOTween animations are chained
 * by fixed delays measured from each stage's start.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;
using DG.Tweening;

public class GameSessionSummaryViewController : UIViewController {
	public RectTransform contentView;
	public RectTransform greatWorkSign;
	public Button nextButton;
	public Image background;
	public Image whiteBlob;
	public Image avatarImage;
	public Sprite avatarSpriteNormal;
	public Sprite avatarSpriteCelebrate;
	/// <summary>
	/// Holds the blob's color from before Show made it transparent; FadeBackground reapplies it
	/// with the background's alpha, so the blob fades in together with the background.
	/// </summary>
	Color blobColor;

	public enum ViewMode {
		score,
		pedo,
		achievements
	};

	public CanvasGroup pedoSummaryContainer;
	public Text pedoNumberSavedText;
	public Text pedoUniquesText;
	public RawImage pedoImage;

	public CanvasGroup scoreSummaryContainer;
	public Text scoreText;
	public Text rankText;
	public Text rankNameText;
	public GameObject noteFromMom;
	public GameObject gradeContainer;
	public Text gradeText;
	public RankUpMeterController rankUpMeterController;

	private ViewMode viewMode;
	List<Achievement> achievements;
	List<RankUp> rankUps;
	RankUp currentRankUp;

	/// <summary>
	/// These are captured in Awake, before the button is hidden, so ShowNextButton and
	/// HideNextButton can reset the button to this rest layout before each slide.
	/// </summary>
	Vector3 nextButtonPosition;
	Vector3 nextButtonRotation;

	/// <summary>
	/// Background color applied by SwapColor: ShowPedoView sets it to scoreLanding and
	/// HideNextButton to scoreExit.
	/// </summary>
	Color nextColor;
	public Color firstColor;
	public Color scoreLanding;
	public Color scoreExit;
	public Color pedosLanding;
	bool showsPedoView;

	/// <summary>
	/// Meter fill percentages, worked out in SetGameSession and animated once the score view lands.
	/// </summary>
	float rankProgressStart;
	float rankProgressEnd;
	bool didRankUp;

	bool showEndGameVideo;

	GameSession gameSession;
	PrizePackUIController prizePackController;

	/// <summary>
	/// Runs before Start and Show. It zeroes both containers' alpha, so nothing is visible until
	/// the intro tweens begin.
	/// </summary>
	void Awake() {
		nextButtonRotation = nextButton.transform.eulerAngles;
		nextButtonPosition = nextButton.GetComponent<RectTransform> ().anchoredPosition;
		nextButton.gameObject.SetActive (false);
		scoreSummaryContainer.gameObject.SetActive(true);
		scoreSummaryContainer.GetComponent<CanvasGroup> ().alpha = 0;
		pedoSummaryContainer.GetComponent<CanvasGroup> ().alpha = 0;
	}

	void Start () {
		base.Start ();
		avatarImage.sprite = avatarSpriteNormal;

		nextButton.onClick.AddListener (() => {
			NextButtonTouched();
		});
	}

	/// <summary>
	/// The prize-pack view is a separate object obtained from ViewControllerManager, so it is
	/// destroyed together with this screen.
	/// </summary>
	void OnDestroy() {
		if (prizePackController) {
			Destroy(prizePackController.gameObject);
		}
	}

	/// <summary>
	/// The button is disabled first, so a second tap during the hide cannot advance another stage;
	/// ShowNextButton enables it again.
	/// </summary>
	void NextButtonTouched() {
		nextButton.interactable = false;
		StartCoroutine (HideNextButton (1.0f, 0.0f));

		// From the pedo stage, the score view starts 0.25 s into the pedo view's 0.5 s shrink.
		if (viewMode == ViewMode.pedo) {
			HidePedoView (true);
			ShowScoreView (0.25f);
		} else if (viewMode == ViewMode.score) {
			// The video plays only when SetGameSession received showEndGameVideo, and the
			// persisted flag is set right after it.
			if (showEndGameVideo) {
				Handheld.PlayFullScreenMovie("MS_EndCutscene_V1-MedBitrate.mp4", Color.blue, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);

				PersistenceController.SetHasShownEndGameVideo (true);
			}

			HideScoreView (true);

			if (ShowsPrizePacks()) {
				ShowPrizePackView();
			} else {
                sceneController.DidFinishGameSession (true, false);
			}
		}
	}

	/// <summary>
	/// A null list counts the same as an empty one.
	/// </summary>
	bool ShowsPrizePacks() {
		return (rankUps != null && rankUps.Count > 0) || (achievements != null && achievements.Count > 0);
	}

	/// <summary>
	/// Both choices are subscribed before Show, so either one ends the session with its own pair of
	/// DidFinishGameSession flags.
	/// </summary>
	void ShowPrizePackView() {
		prizePackController = ViewControllerManager.instance.PrizePackViewController ();
		prizePackController.OnKeepPlayingSelected += OnKeepPlayingSelected;
		prizePackController.OnEditLoadoutSelected += OnEditLoadoutSelected;
		prizePackController.SetAchievements (achievements);
		prizePackController.SetRankUps (rankUps);
		prizePackController.Show (true, null);
	}

	/// <summary>
	/// The flags here are (false, true), the reverse of the keep-playing and no-prize-pack paths.
	/// </summary>
	void OnEditLoadoutSelected(PrizePackUIController controller) {
		sceneController.DidFinishGameSession (false, true);
	}

	void OnKeepPlayingSelected(PrizePackUIController controller) {
        sceneController.DidFinishGameSession (true, false);
	}

	/// <summary>
	/// The background and blob fade from transparent firstColor to full alpha over 0.25 s, starting
	/// 1.5 s in. That is the same delay handed to ShowPedoView, so the pedo stage starts as the
	/// fade begins.
	/// </summary>
	public override void Show(bool animated, ViewControllerAnimationCompletion completion) {
		blobColor = whiteBlob.color;
		Color blobFadeColor = firstColor;
		blobFadeColor.a = 0.0f;
		whiteBlob.color = blobFadeColor;

		Color fromColor = firstColor;
		fromColor.a = 0.0f;
		Color toColor = firstColor;
		background.color = fromColor;

		// Each color this tween interpolates goes to FadeBackground, which keeps the blob's alpha
		// equal to the background's.
		iTween.ValueTo(background.gameObject, iTween.Hash("from", fromColor,
			"to", toColor,
			"time", 0.25,
			"delay", 1.5,
			"onupdate", "FadeBackground",
			"onupdatetarget", this.gameObject,
			"easetype", "easeInQuart"));

		greatWorkSign.ShowFromLeft (0.5f, 0.0f, 0.0f);

		ShowPedoView (1.5f);

		// With the note ability, From() makes the note start half its own height below the anchor
		// and slide to its laid-out position after 1.5 s.
		if (SpecialAbilityManager.instance.SpecialAbilityEnabled (SpecialAbility.specialAbilityNoteFromMom)) {
			noteFromMom.SetActive (true);
			RectTransform noteFromMomRect = noteFromMom.GetComponent<RectTransform> ();
			Vector2 nextPosition = noteFromMomRect.anchoredPosition;
			nextPosition.y = -noteFromMomRect.rect.height / 2.0f;
			noteFromMomRect.DOAnchorPos (nextPosition, 0.5f).From ().SetDelay (1.5f);
		} else {
			noteFromMom.SetActive (false);
		}
	}

	/// <summary>
	/// Sorting order 10 keeps the sliding content above other canvases, and the prize pack at 11
	/// slides down on top of it. The stored completion is left for OnHideAnimationCompleted, which
	/// runs when the slide ends.
	/// </summary>
	public override void Hide(bool animated, ViewControllerAnimationCompletion completion) {
		GetComponent<Canvas> ().sortingOrder = 10;
		contentView.HideToBottom (0.5f, 0.0f).OnComplete(OnHideAnimationCompleted);
		if (prizePackController != null) {
			prizePackController.GetComponent<Canvas> ().sortingOrder = 11;
			prizePackController.contentView.GetComponent<RectTransform> ().HideToBottom (0.5f, 0.0f);
		}
		HideAnimationCompletion = completion;
	}

	void FadeBackground(Color color) {
		background.color = color;
		blobColor.a = color.a;
		whiteBlob.color = blobColor;
	}

	/// <summary>
	/// The sign wobbles 0.5 s after delay. The container grows from zero scale to its original
	/// scale while making two full turns over 1 s, because FastBeyond360 rotates through the whole
	/// -720 degrees instead of taking the shortest path.
	/// </summary>
	void ShowScoreView(float delay) {
		iTween.RotateBy(greatWorkSign.gameObject, iTween.Hash("z", 0.05, "time", 0.25f, "delay", delay + 0.5f));
		iTween.RotateBy(greatWorkSign.gameObject, iTween.Hash("z", -0.05, "time", 0.25f, "delay", delay + 0.75f, "easetype", "easeOutBounce"));

		viewMode = ViewMode.score;

		Vector3 startScale = scoreSummaryContainer.transform.localScale;
		scoreSummaryContainer.transform.localScale = new Vector3 (0.0f, 0.0f, 0.0f);

		Vector3 startRotation = scoreSummaryContainer.transform.localEulerAngles;
		startRotation.z -= 720;

		scoreSummaryContainer.transform.DOLocalRotate (
			startRotation,
			1.0f,
			RotateMode.FastBeyond360
		).SetDelay (delay);

		gradeContainer.transform.localScale = new Vector3 (0.0f, 0.0f, 0.0f);

		scoreSummaryContainer.transform.DOScale(startScale, 1.0f)
			.SetDelay(delay)
			.OnComplete(() => {
			// The next button reappears only after the 1.2 s bar fill from rankProgressStart to
			// rankProgressEnd finishes.
			rankUpMeterController.AnimateBar(rankProgressStart, rankProgressEnd, 1.2f, 0.0f, (RankUpMeterController controller) => {
				StartCoroutine(ShowNextButton(0.5f, 0.0f));
			});

			StartCoroutine(CountUpPoints(gameSession.score, 0.75f));

			// The grade starts invisible at 30% scale, then 1 s after landing it fades in over 0.2
			// s and springs to full size.
			float gradeShowTime = 1.0f;
			gradeContainer.GetComponent<CanvasGroup>().alpha = 0.0f;
			gradeContainer.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
			gradeContainer.GetComponent<CanvasGroup> ().DOFade(1.0f, 0.2f).SetDelay(gradeShowTime);
			gradeContainer.GetComponent<RectTransform>().DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.7f).SetDelay(gradeShowTime).SetEase(Ease.OutElastic);

        }
        );

		// This callback is installed only on a rank-up. When the meter's explosion starts, it
		// shows the celebrate avatar and replaces the previous-rank label written by
		// SetGameSession with the new rank's name.
		if (didRankUp) {
			rankUpMeterController.OnStartExplosionAnimation = (RankUpMeterController controller) => {

				avatarImage.sprite = avatarSpriteCelebrate;

				rankText.text = "New Rank!";
				rankNameText.text = RankUp.NameForRank(currentRankUp.rank);

				rankText.GetComponent<RectTransform>().DOShakeScale(0.5f, 1.0f, 10, 90.0f);
			};
		}

		// Full alpha is set at once; the container's zero scale keeps it hidden until the grow
		// tween runs.
		scoreSummaryContainer.gameObject.GetComponent<CanvasGroup> ().alpha = 1.0f;
	}

	void SwapColor() {
		background.color = nextColor;
	}

	/// <summary>
	/// The animated path shrinks and turns the container but leaves it active.
	/// </summary>
	void HideScoreView(bool animated) {
		if (!animated) {
			scoreSummaryContainer.gameObject.SetActive (false);
		} else {
			iTween.ScaleTo (scoreSummaryContainer.gameObject, iTween.Hash ("scale", new Vector3 (0, 0, 0), "time", 0.5f));
			iTween.RotateBy (scoreSummaryContainer.gameObject, iTween.Hash ("z", 90, "time", 0.5f, "delay", 0f, "easetype", "spring"));
		} 
	}

	/// <summary>
	/// The container's layout scale and rotation are recorded, then it is collapsed to zero scale
	/// and a -1 degree tilt. Because eulerAngles reads that tilt back as 359, interpolating to a
	/// display rotation of 0 in SpinPedos spins it almost a full turn.
	/// </summary>
	void ShowPedoView(float delay) {
		viewMode = ViewMode.pedo;

		Vector3 finalScale = pedoSummaryContainer.transform.localScale;
		pedoSummaryContainer.transform.localScale = new Vector3 (0.0f, 0.0f, 0.0f);
		pedoSummaryContainer.gameObject.GetComponent<CanvasGroup> ().alpha = 1;

		iTween.RotateBy(greatWorkSign.gameObject, iTween.Hash("z", 0.05, "time", 0.25f, "delay", delay));
		iTween.RotateBy(greatWorkSign.gameObject, iTween.Hash("z", -0.05, "time", 0.25f, "delay", delay + 0.25f, "easetype", "easeOutBounce"));

		Vector3 displayRotation = pedoSummaryContainer.transform.eulerAngles;
		pedoSummaryContainer.transform.eulerAngles = new Vector3(0.0f, 0.0f, -1.0f);
		// At delay + 1.25 s the container shakes for 1 s; when the shake completes, SwapColor
		// applies nextColor, which is set to scoreLanding below, long before then.
		pedoSummaryContainer.GetComponent<RectTransform> ().DOShakeAnchorPos (1.0f, 25, 20, 90.0f).SetDelay(delay + 1.25f)
			.OnComplete (() => {
				SwapColor();
			});

		pedoSummaryContainer.gameObject.GetComponent<CanvasGroup> ().alpha = 1.0f;
		iTween.ScaleTo (pedoSummaryContainer.gameObject, iTween.Hash("scale", finalScale, "time", 1f, "delay", delay + 0.25f, "easetype", "easeOutBack"));
		iTween.ShakeScale (pedoNumberSavedText.gameObject, iTween.Hash("amount", new Vector3(0.2f, 0.2f, 0.0f), "time", 1, "delay", delay + 1.25f));

		nextColor = scoreLanding;
		iTween.ValueTo(pedoSummaryContainer.gameObject, iTween.Hash("from", pedoSummaryContainer.transform.eulerAngles,
			"to", displayRotation,
			"time", 1.0f,
			"delay", delay + 0.25f,
			"onupdate", "SpinPedos",
			"onupdatetarget", this.gameObject,
			"easetype", "easeOutElastic"));

		// With Show's 1.5 s delay, the applause plays at 2.6 s and the shake starts at 2.75 s. The
		// next button's 3 s wait does not depend on delay.
		StartCoroutine (PlayCrowdApplause(delay + 1.1f));
		StartCoroutine (ShowNextButton (0.5f, 3.0f));
	}

	IEnumerator PlayCrowdApplause(float delay) {
		yield return new WaitForSeconds (delay);
		SoundEffectsController.instance.PlayCrowdApplause ();
	}

	void SpinPedos(Vector3 rotation) {
		pedoSummaryContainer.transform.eulerAngles = rotation;
	}

	/// <summary>
	/// Every call resets the button to its captured rest layout, slides it in from the right over
	/// time seconds, and bounces it back from a 120 degree offset.
	/// </summary>
	IEnumerator ShowNextButton(float time, float delay) {
		yield return new WaitForSeconds (delay);
		nextButton.gameObject.SetActive (true);
		nextButton.interactable = true;
		nextButton.transform.eulerAngles = nextButtonRotation;
		nextButton.GetComponent<RectTransform> ().anchoredPosition = nextButtonPosition;
		nextButton.GetComponent<RectTransform> ().ShowFromRight (time, 0.0f, 0.0f);
		Vector3 startNextRotation = nextButton.transform.eulerAngles;
		Vector3 endNextRotation = startNextRotation;
		startNextRotation.z += 120;
		nextButton.transform.eulerAngles = startNextRotation;
		iTween.RotateTo (nextButton.gameObject, iTween.Hash ("rotation", endNextRotation, "time", 1, "easetype", "easeOutBounce"));
	}

	/// <summary>
	/// The background changes to scoreExit at once, before the wait; the button then slides right
	/// and turns another 120 degrees.
	/// </summary>
	IEnumerator HideNextButton(float time, float delay) {
		nextColor = scoreExit;
		SwapColor ();
		yield return new WaitForSeconds (delay);

		nextButton.GetComponent<RectTransform> ().anchoredPosition = nextButtonPosition;
		nextButton.GetComponent<RectTransform> ().HideToRight (time, 0.0f);
		Vector3 endNextRotation = nextButton.transform.eulerAngles;
		endNextRotation.z += 120;
		iTween.RotateTo (nextButton.gameObject, iTween.Hash ("rotation", endNextRotation, "time", 0.5, "delay", 0, "easetype", "spring"));
	}

	/// <summary>
	/// The animated path deactivates the container through ClosePedoView once the 0.5 s shrink
	/// completes.
	/// </summary>
	void HidePedoView(bool animated) {
		if (!animated) {
			pedoSummaryContainer.gameObject.SetActive (false);
		} else {
			iTween.ScaleTo (pedoSummaryContainer.gameObject, iTween.Hash ("scale", new Vector3 (0, 0, 0), "time", 0.5f, "oncomplete", "ClosePedoView", "oncompletetarget", this.gameObject));
			iTween.RotateBy (pedoSummaryContainer.gameObject, iTween.Hash ("z", 90, "time", 0.5f, "delay", 0f, "easetype", "spring"));
		}
	}

	void ClosePedoView() {
		pedoSummaryContainer.gameObject.SetActive (false);
	}

	/// <summary>
	/// On a rank-up the bar fills from the progress held before earning to 100. Without one, it
	/// moves from the last displayed share of the next threshold to the current share, and a
	/// completed game shows a full, still bar.
	/// </summary>
	public void SetGameSession(GameSession session, float cumulativeScore, float lastDisplayedCumulativeScore, RankUp currentRankUp, List<RankUp> rankUps, float requiredScoreForNextRankUp, bool gameComplete, bool showEndGameVideo = false) {
		this.showEndGameVideo = showEndGameVideo;
		gameSession = session;
		scoreText.text = TextForScore (0.0f);

		didRankUp = false;
		if (rankUps != null && rankUps.Count > 0) {
			// For example, 50 before earning against 140 required gives about 35.7; any start
			// above 100 is drawn from 80 instead.
			rankProgressStart = 100f * currentRankUp.cumulativeScoreBeforeEarned / currentRankUp.requiredCumulativeScore;

			if (rankProgressStart > 100.0f) {
				rankProgressStart = 80.0f;
			}

			rankProgressEnd = 100;
			didRankUp = true;
		} else {
			if (gameComplete) {
				rankProgressStart = 100.0f;
				rankProgressEnd = 100.0f;
			} else {
				// For example, with 50 last shown, 150 now and 200 needed, the bar moves from 25
				// to 75.
				rankProgressStart = 100f * lastDisplayedCumulativeScore / requiredScoreForNextRankUp;
				rankProgressEnd = 100 * cumulativeScore / requiredScoreForNextRankUp;
			}
		}

		rankUpMeterController.showsExplosionAnimation = didRankUp;
		rankUpMeterController.SetPercentFull (rankProgressStart);

		// A null currentRankUp shows rank 1. On a rank-up the rank below currentRankUp is shown
		// first, until the explosion callback reveals the new one. At PrizePackManager.MaxRank or
		// above, the label reads Max Rank.
		if (currentRankUp == null) {
			rankText.text = "Rank 1:";
			rankNameText.text = RankUp.NameForRank(1);
		} else if (didRankUp) {
			int rank = currentRankUp.rank - 1;
			rankText.text = "Rank " + rank + ":";
			rankNameText.text = RankUp.NameForRank (rank);
		} else {
			if (currentRankUp.rank < PrizePackManager.MaxRank ()) {
				rankText.text = "Rank " + currentRankUp.rank + ":";
			} else {
				rankText.text = "Max Rank:";
			}
			rankNameText.text = RankUp.NameForRank (currentRankUp.rank);
		}

		gradeText.text = GameSessionGrade.GradeForScore (session.score);

		// The list stored here is what ShowsPrizePacks and ShowPrizePackView read; currentRankUp
		// is stored last for the explosion callback.
		SetRankUps (rankUps);

		this.currentRankUp = currentRankUp;
	}

	/// <summary>
	/// The count runs at about 30 steps per second: 0.75 s gives ceil(22.5) = 23 steps of about
	/// 0.033 s, each showing i/23 of the score. The loop ends on 22/23, so the exact final text is
	/// set afterwards; a zero duration skips the loop entirely.
	/// </summary>
	IEnumerator CountUpPoints(float score, float duration) {
		SoundEffectsController.instance.PlayScoreCountup ();

		string finalText = TextForScore (score);
		int finalLength = finalText.Length;

		int steps = (int)Mathf.Ceil (duration * 30.0f);
		float stepDuration = duration / steps;

		for (int i = 0; i < steps; i++) {
			float stepScore = ((float)i / (float)steps) * score;

			scoreText.text = TextForScore(stepScore);

			yield return new WaitForSeconds (stepDuration);
		}

		scoreText.text = finalText;

	}

	/// <summary>
	/// N0 groups digits under the current culture and drops decimals, so 5532 shows as 5,532 with
	/// comma grouping.
	/// </summary>
	string TextForScore(float score) {
		return score.ToString ("N0") + "\nPoints!";
	}

	/// <summary>
	/// Only exactly 1 is singular; 0 still reads "stories", but SetPedoSaves hides the label in
	/// that case.
	/// </summary>
	string NewCitizensText(int numberNewCitizens) {
		string citizen = "story";
		if (numberNewCitizens != 1) {
			citizen = "stories";
		}
		return "Unlocked " + numberNewCitizens.ToString () + " new " + citizen + "!";
	}

	/// <summary>
	/// Both lists must be non-null. The portrait uses the first new save, or failing that the first
	/// session save, and it is hidden when the session saved nobody.
	/// </summary>
	public void SetPedoSaves(List<PedestrianSave> sessionPedestrianSaves, List<PedestrianSave> newPedestrianSaves) {
		showsPedoView = (sessionPedestrianSaves.Count > 0);

		pedoNumberSavedText.text = sessionPedestrianSaves.Count.ToString() + " citizens saved!";
		pedoUniquesText.text = NewCitizensText (newPedestrianSaves.Count);
		if (newPedestrianSaves.Count == 0) {
			pedoUniquesText.gameObject.SetActive (false);
		} else {
			pedoUniquesText.gameObject.SetActive (true);
		}

		if (newPedestrianSaves.Count > 0) {	
			PedestrianSave save = newPedestrianSaves [0];
			pedoImage.GetComponent<RenderTextureController> ().LoadForPedo (save.pedestrianTag);
		} else if (sessionPedestrianSaves.Count > 0) {
			PedestrianSave save = sessionPedestrianSaves [0];
			pedoImage.GetComponent<RenderTextureController> ().LoadForPedo (save.pedestrianTag);
		}

		if (sessionPedestrianSaves.Count == 0) {
			pedoImage.gameObject.SetActive (false);
		}
	}

	public void SetAchievements(List<Achievement> achievements) {
		this.achievements = achievements;
	}

	public void SetRankUps(List<RankUp> rankUps) {
		this.rankUps = rankUps;
	}

	/// <summary>
	/// Fills the screen with sample data: a score of 5532 (grade B), three session saves of which
	/// two are new, three achievements, and one rank-up to rank 2. That makes the meter run from
	/// about 35.7 to 100 and the label start at rank 1.
	/// </summary>
	public void Test() {
		GameSession session = new GameSession ();
		session.score = 5532;

		PedestrianSave save = new PedestrianSave ();
		save.pedestrianTag = "KarateFrank";

		PedestrianSave save2 = new PedestrianSave ();
		save2.pedestrianTag = "Keith";

		PedestrianSave save3 = new PedestrianSave ();
		save3.pedestrianTag = "AnimeHammond";


		List<PedestrianSave> sessionSaves = new List<PedestrianSave> {
			save3, save2, save
		};
		List<PedestrianSave> newSaves = new List<PedestrianSave> {
			save, save3
		};

		Achievement ach = Achievement.Destroy100Cars ();
		Achievement ache = Achievement.Multiplier120 ();
		Achievement achievee = Achievement.Save500LifetimePeople ();

		List<Achievement> achievements = new List<Achievement> {
			ache, ach, achievee
		};

		List<RankUp> rankUps = new List<RankUp> ();

		float cumulativeScore = 150f;
		float lastCumulativeScore = 50f;

		RankUp rank = new RankUp {
			rank = 2,
			statueItemTag = StatueSettings.handwearBeer,
			cumulativeScoreBeforeEarned = lastCumulativeScore,
			cumulativeScoreWhenEarned = 150f,
			requiredCumulativeScore = 140f
		};

		rankUps.Add (rank);

		float nextRank = 200f;
		bool complete = false;

		SetGameSession (session, cumulativeScore, lastCumulativeScore, rank, rankUps, nextRank, complete, false);
		SetPedoSaves (sessionSaves, newSaves);
		SetAchievements (achievements);
	}
}
