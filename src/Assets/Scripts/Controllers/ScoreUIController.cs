/*
 * Shows the score as a counter that rolls toward the true score a little each frame, and spawns
 * short-lived popups for each score change. SetScore sets the target and a step size, Update moves
 * the shown value toward the target by that step each frame, and UpdateScoreTextWithScore writes
 * the text and records what is on screen. Popups fade, rise and shrink, then destroy themselves.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScoreUIController : MonoBehaviour {

	public Text scoreText;
	public GameObject scoreUpdateContainer;
	public Text ScoreUpdateTextFab;
	public Text bonusNameText;
	public Text bonusScoreText;
	public GameObject bonusContainer;

	private int score;
	private int displayedScore;
	private int maxStep;
	private bool showingBonus;

	// Use this for initialization
	void Start ()
	{
		UpdateScoreTextWithScore (0);
		SetScore (0);
	}

	public void SetScore (int score)
	{
		// The step is sized so the roll takes about 60 frames. Example: going from a shown 0 to
		// 600 gives 10 per frame. A change of 20 rounds to 0, so the step falls back to 1.
		maxStep = (int)Mathf.Max (Mathf.Round (Mathf.Abs (score - displayedScore) / 60f), 1);
		this.score = score;
	}

	public void AddIncrementAnimation(int increment, Vector3 position) 
	{
		Text scoreUpdateText = Instantiate (ScoreUpdateTextFab);

		// A zero increment leaves the text empty and keeps the prefab's colour.
		string incrementText = string.Empty;
		if (increment > 0) {
			incrementText = "+ " + increment.ToString ("n0");
			scoreUpdateText.color = new Color (0, 1, 0);
		}
		else if (increment < 0) {
			incrementText = increment.ToString ("n0");
			scoreUpdateText.color = new Color(1,0,0);
		}

		scoreUpdateText.text = incrementText;
		scoreUpdateText.transform.SetParent (this.transform, false);
		Vector3 screenPosition = Camera.main.WorldToScreenPoint (position);
		screenPosition.z = Time.timeSinceLevelLoad;
		scoreUpdateText.transform.position = screenPosition;
		// After 0.25 s the popup fades out over 0.5 s and is destroyed. Meanwhile it rises by its
		// own height and shrinks to 0.8 scale.
		scoreUpdateText.DOFade (0, 0.5f).SetDelay (0.25f).OnComplete (delegate() {
			Destroy (scoreUpdateText.gameObject);
		});
		RectTransform rt = scoreUpdateText.GetComponent<RectTransform>();
		rt.DOAnchorPosY (
			rt.anchoredPosition.y + scoreUpdateText.GetComponent<RectTransform> ().rect.height,
			0.5f
		);
		scoreUpdateText.transform.DOScale (0.8f, 0.5f);
	}

	private void UpdateScoreTextWithScore(int score) 
	{
		scoreText.text = score.ToString ("n0");
		displayedScore = score;
	}

	void Update ()
	{
		// Animate hte score text to count up to the true score.
		if (score < displayedScore) {
			// The clamp keeps a step from overshooting the target, so the counter stops exactly on
			// the score.
			int clampedScore = Mathf.Max (displayedScore - maxStep, score);
			UpdateScoreTextWithScore (clampedScore);
		}
		else if (score > displayedScore) {
			int clampedScore = Mathf.Min (displayedScore + maxStep, score);
			UpdateScoreTextWithScore (clampedScore);
		}
	}
}
