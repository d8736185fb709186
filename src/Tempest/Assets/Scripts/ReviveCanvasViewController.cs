/*
 * Runs a revive prompt with a five-second countdown that Show starts while animating the pole and
 * cancel button in. Cancel fires the cancelled callback, and the revive button requests a rewarded
 * ad. If the countdown reaches zero with no ad attempt and no cancel, the time-ran-out callback
 * fires. A finished ad hides the controls and counts 3, 2, 1 before firing the revived callback. A
 * failed or unready ad resumes the countdown where it stopped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Advertisements;

public class ReviveCanvasViewController : UIViewController
{
	public delegate void ReviveViewControllerDelegate(ReviveCanvasViewController controller);
	public ReviveViewControllerDelegate OnReviveViewControllerCancelled;
	public ReviveViewControllerDelegate OnReviveViewControllerTimeRanOut;
	public ReviveViewControllerDelegate OnReviveViewControllerRevived;

	public Button reviveButton;
	public Button cancelButton;
	public Text reviveCountDownText;
	public Text startCountDownText;
	public RectTransform pole;
	public Image background;

	/// <summary>
	/// While true, the revive countdown loop exits and the time-ran-out callback is held back, so
	/// the timer is frozen during the ad.
	/// </summary>
	private bool attemptingShowAd = false;
	private bool cancelled;
	private int secondsLeftToRevive;
	private int secondsRevive = 5;
	private int secondsStart = 3;
	private Coroutine countDownRevive;

	// Use this for initialization
	public override void Start()
	{
		base.Start();
		cancelButton.onClick.AddListener(() => {
			// Recorded so a countdown still running cannot also report that time ran out.
			cancelled = true;
			if (OnReviveViewControllerCancelled != null)
			{
				OnReviveViewControllerCancelled(this);
			}
		});
	
		reviveButton.onClick.AddListener(() => {
			ShowAdForRevive();
		});
	}

	void ShowAdForRevive()
	{
		attemptingShowAd = true;
		AdManager.instance.ShowRewardedAd("adContextRevive", (context, showResult, notReady) => {
			if (notReady || showResult != ShowResult.Finished)
			{
				attemptingShowAd = false;
				// The earlier countdown may still be inside its one-second wait, so it is stopped
				// before a new one starts. secondsLeftToRevive is not reset, so the timer resumes,
				// for example from 3 after two seconds.
				StopCoroutine(countDownRevive);
				countDownRevive = StartCoroutine(CountDownRevive());
				return;
			}
			else
			{
				ShowStartCountDown();
			}
		});
	}

	void ShowReviveCountDown()
	{
		startCountDownText.gameObject.SetActive(false);
		secondsLeftToRevive = secondsRevive;
		countDownRevive = StartCoroutine(CountDownRevive());
	}

	void ShowStartCountDown()
	{
		pole.gameObject.SetActive(false);
		reviveButton.gameObject.SetActive(false);
		cancelButton.gameObject.SetActive(false);
		startCountDownText.gameObject.SetActive(true);
		StartCoroutine(CountDownStart());
	}

	IEnumerator CountDownRevive()
	{
		reviveCountDownText.text = secondsLeftToRevive.ToString();

		while (secondsLeftToRevive > 0 && !attemptingShowAd)
		{
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1));
			secondsLeftToRevive--;

			reviveCountDownText.text = secondsLeftToRevive.ToString();
		}

		// These checks tell a real timeout apart from a loop exit caused by an ad attempt or a
		// cancel.
		if (secondsLeftToRevive <= 0 && !attemptingShowAd && !cancelled && OnReviveViewControllerTimeRanOut != null)
		{
			OnReviveViewControllerTimeRanOut(this);
		}
		yield return null;
	}

	IEnumerator CountDownStart()
	{
		var countdown = secondsStart;
		// With secondsStart 3 the text shows 3, 2 and 1, one second apart. The revived callback
		// fires after the last wait.
		while (countdown > 0)
		{
			startCountDownText.text = countdown.ToString();
			countdown--;
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1));
		}
		if (OnReviveViewControllerRevived != null)
		{
			OnReviveViewControllerRevived(this);
		}
		yield return null;
	}

	public override void Show(bool animated = true, ViewControllerAnimationCompletion completion = null)
	{
		var rotation = pole.transform.rotation;
		var localRotation = rotation.eulerAngles;
		localRotation.z = -40;
		// From() makes the pole start at z -40 and swing back to its current rotation.
		var rotateTween = pole.transform.DOLocalRotate(localRotation, 0.5f).SetEase(Ease.OutBack).From();

		var cancelButtonTween = cancelButton.GetComponent<RectTransform>().ShowFromLeft(300f);

		List<Tweener> tweensToIgnoreTimescale = new List<Tweener> {rotateTween, cancelButtonTween};
		foreach (var tween in tweensToIgnoreTimescale)
		{
			// Running independent of time scale lets these tweens play while the game is paused or
			// slowed.
			tween.SetUpdate(UpdateType.Normal, true);
			tween.timeScale = 1;
		}

		ShowReviveCountDown();
	}
}
