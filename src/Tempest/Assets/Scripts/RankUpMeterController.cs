/*
 * Drives a rank-up progress meter by sliding a bar sideways to show a fill percentage. It can
 * pulse the meter while filling and play a bulb-pop sprite animation at the end. AnimateBar sets
 * the start fill, starts the pulse and hands the move to iTween. iTween then calls
 * CompletedFillAnimation, which stops the pulse and either plays the explosion or goes straight to
 * CompletedAnimation. isAnimating blocks overlapping runs until CompletedAnimation clears it and
 * reports through OnAnimationCompletion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class RankUpMeterController : MonoBehaviour
{
	public delegate void RankUpMeterAnimationCompletion(RankUpMeterController controller);
	public RankUpMeterAnimationCompletion OnAnimationCompletion;
	public RankUpMeterAnimationCompletion OnStartExplosionAnimation;

	public RectTransform progressBar;
	public GameObject bulbOverlay;
	public GameObject background;
	public GameObject fullBar;
	public Image animationImage;
	public List<Sprite> bulbPopAnimationImages;

	private Vector3 barStartPosition;
	private bool isAnimating = false;
	public bool showsExplosionAnimation;
	private Tween pulseTween;
	private Vector3 originalMeterScale;
	private float percentFull = 0;

	// Use this for initialization
	void Awake() 
	{
		fullBar.SetActive(false);
		animationImage.gameObject.SetActive(false);
		// Every offset is measured from this position, which is where the bar sits at full fill.
		barStartPosition = progressBar.anchoredPosition;
	}

	void Start () 
	{

	}

	/// <summary>
	/// Maps a fill percentage to the bar's x. With start x 0 and a 200-wide bar, 25% gives 0 -
	/// 75/100 * 200 = -150, and 100% gives the start x.
	/// </summary>
	float XOffsetForPercentFull(float percentFull)
	{
		float progressBarWidth = progressBar.rect.width;

		// Center of the progress bar rect is at anchored position
		// Bar start position is aligned left
		// Offset bar to to the left by difference between fullBarWidth
		// and the current fill amount.
		return barStartPosition.x - (100 - percentFull) / 100 * progressBarWidth;
	}

	public void SetPercentFull(float percentFull)
	{
		this.percentFull = percentFull;

		float xOffset = XOffsetForPercentFull(percentFull);

		progressBar.anchoredPosition = new Vector3(xOffset, barStartPosition.y, barStartPosition.z);
	}

	public void AnimateBar(float startPercentFull, float endPercentFull, float animationDuration, float delay, RankUpMeterAnimationCompletion completion)
	{
		if (isAnimating)
		{
			return;
		}
		// A new completion callback replaces any earlier one.
		OnAnimationCompletion = completion;
		isAnimating = true;

		float xOffset = XOffsetForPercentFull(endPercentFull);

		SetPercentFull(startPercentFull);

		// percentFull now holds the start value, so a bar that starts full does not pulse. Pulse
		// speed and size use the end value.
		if (percentFull < 100)
		{
			StartPulse(endPercentFull);
		}

		// iTween finds CompletedFillAnimation by name on this game object, so renaming it breaks
		// the completion chain.
		iTween.MoveTo(progressBar.gameObject, iTween.Hash("x", xOffset, "islocal", true, "time", animationDuration, "delay", delay,
			"oncomplete", "CompletedFillAnimation", "oncompletetarget", gameObject));
	}

	void StartPulse(float percentFull)
	{


		// As meter gets more full, pulsing gets faster
		float tweenDuration = Mathf.Lerp(1f, 0.5f, percentFull / 100);
		// At 50% end fill the pulse lasts 0.75 s and grows from 1/1.05, about 0.95, back up to 1.
		float scale = Mathf.Lerp(1f, 1.1f, percentFull / 100);
		// Saved so CompletedFillAnimation can restore the scale after killing the looping pulse.
		originalMeterScale = transform.localScale;

		transform.localScale = new Vector3(1/scale, 1/scale, 1/scale);

		pulseTween = transform.DOScale(new Vector3(1, 1, 1), tweenDuration).SetEase(Ease.OutElastic).SetLoops(-1);		
	}

	void CompletedFillAnimation()
	{
		if (pulseTween != null)
		{
			pulseTween.Kill();
			transform.localScale = originalMeterScale;
		}
		if (showsExplosionAnimation)
		{
			StartCoroutine(PlayExplosionAnimation());
		}
		else
		{
			CompletedAnimation();
		}
	}

	IEnumerator PlayExplosionAnimation()
	{
		if (OnStartExplosionAnimation != null)
		{
			OnStartExplosionAnimation(this);
		}
		bulbOverlay.SetActive(false);
		animationImage.gameObject.SetActive(true);
		fullBar.SetActive(true);
		progressBar.gameObject.SetActive(false);
		background.SetActive(false);

		// Frames change every 1/60 s, so a 30-frame list plays in about half a second.
		for (var i = 0; i < bulbPopAnimationImages.Count; i++)
		{
			animationImage.sprite = bulbPopAnimationImages[i];
			yield return new WaitForSeconds(1f / 60);
		}

		CompletedAnimation();
	}

	void CompletedAnimation()
	{
		isAnimating = false;
		if (OnAnimationCompletion != null)
		{
			OnAnimationCompletion(this);
		}
	}
}
