/*
 * Fades a CanvasGroup's alpha with iTween ValueTo. iTween calls AnimationUpdate by name on each
 * step and AnimationCompletion at the end, which forwards to the callback stored by SetAlpha.
 */
using UnityEngine;

public class GUIFadeAnimationController : MonoBehaviour {

	void Awake() {
		CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
		if (canvasGroup == null) {
			gameObject.AddComponent<CanvasGroup>();
		}
	}

	public delegate void GUIFadeAnimationDelegate();
	public GUIFadeAnimationDelegate OnFadeComplete;

	public void SetAlpha(float startAlpha, float endAlpha, float duration, float delay,  GUIFadeAnimationDelegate completion) {
		// Each call replaces the stored callback.
		OnFadeComplete = completion;
		
		// The alpha is set at once so that the start value shows during any delay.
		GetComponent<CanvasGroup>().alpha = startAlpha;

		iTween.ValueTo(gameObject, iTween.Hash(
			"from", startAlpha, 
			"to", endAlpha, 
			"time", duration, 
			"delay", delay, 
			"onupdate", "AnimationUpdate", 
			"onupdatetarget", gameObject, 
			"oncomplete", "AnimationCompletion", 
			"oncompletetarget", gameObject
			)
		);
	}

	void AnimationCompletion() {
		if (OnFadeComplete != null) {
			OnFadeComplete();
		}
	}

	void AnimationUpdate(float alpha) {
		GetComponent<CanvasGroup>().alpha = alpha;
	}
}
