/*
 * Runs the game-over screen: wires its three buttons to public callback fields and fills its
 * score, high-score and earned-coin labels. Start hooks each assigned button to a private handler,
 * and that handler invokes the matching callback with this controller only when something is
 * subscribed. The Set methods write straight into their Text fields, so those fields must be
 * assigned before they are called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GameOverUIController : UIViewController {

	public delegate void GameOverButtonEvent(GameOverUIController controller);
	public GameOverButtonEvent OnPlayButtonTouched;
	public GameOverButtonEvent OnBazookaButtonTouched;
	public GameOverButtonEvent OnReturnHomeButtonTouched;
	public Button playAgainButton;
	public Button getBazookaButton;
	public Button returnHomeButton;
	public Text scoreText;
	public Text highScoreText;
	public Text earnedCoinsText;
	GameSession gameSession;
	int earnedCoins = 0;


	void Start() {
		base.Start ();

		// A button left unassigned gets no listener, so its callback cannot fire from this screen.
		if (getBazookaButton != null) {
			getBazookaButton.onClick.AddListener (() => {
				BazookaButtonTouched();
			});
		}

		if (playAgainButton != null) {
			playAgainButton.onClick.AddListener (() => {
				PlayAgainButtonTouched();
			});
		}

		if (returnHomeButton != null) {
			returnHomeButton.onClick.AddListener (() => {
				ReturnHomeButtonTouched();
			});
		}
	}

	void BazookaButtonTouched() {
		if (OnBazookaButtonTouched != null) {
			OnBazookaButtonTouched(this);
		}
	}

	void PlayAgainButtonTouched() {
		if (OnPlayButtonTouched != null) {
			OnPlayButtonTouched(this);
		}
	}

	void ReturnHomeButtonTouched() {
		if (OnReturnHomeButtonTouched != null) {
			OnReturnHomeButtonTouched(this);
		}
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void SetGameSession(GameSession session) {
		gameSession = session;
		scoreText.text = session.score.ToString ();
	}

	/// <summary>
	/// The count is shown with a leading plus, so 25 displays as "+25".
	/// </summary>
	public void SetEarnedCoins(int coins) {
		earnedCoins = coins;
		earnedCoinsText.text = "+" + (coins).ToString ();
	}

	public void SetHighScore(float score) {
		highScoreText.text = "High Score: " + score.ToString ();
	}
}
