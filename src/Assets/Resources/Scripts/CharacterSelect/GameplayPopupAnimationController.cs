/*
 * Runs a three-stage popup that grows in from zero scale, stays for a while, then drifts up, fades
 * and shrinks out. Show stores three callbacks and starts an iTween scale. iTween's oncomplete
 * message calls ShowAnimationCompletion, which fires the show callback and starts the
 * HideAnimation coroutine. That coroutine fires the display callback after displayDuration and
 * starts the exit tweens, whose completion message fires the hide callback. Any of the three
 * callbacks may be null.
 */
using UnityEngine;
using System.Collections;

public class GameplayPopupAnimationController : MonoBehaviour
{
	public delegate void PopupAnimationCompletion();
	public PopupAnimationCompletion ShowCompletion;
	public PopupAnimationCompletion DisplayCompletion;
	public PopupAnimationCompletion HideCompletion;

	public float showAnimationDuration = .5f;
	public float displayDuration = .5f;
	public float hideAnimationDuration = 1f;

	private bool hasCompletedShowAnimation = false;
	
	public void Show(PopupAnimationCompletion showCompletion, PopupAnimationCompletion displayCompletion, PopupAnimationCompletion hideCompletion) {
		ShowCompletion = showCompletion;
		DisplayCompletion = displayCompletion;
		HideCompletion = hideCompletion;
		
		gameObject.transform.localScale = new Vector3(0, 0, 0);
		// Resetting the flag lets the once-only guard accept the next grow-in when a popup is
		// shown again.
		hasCompletedShowAnimation = false;
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", showAnimationDuration, "oncomplete", "ShowAnimationCompletion", "oncompletetarget", gameObject));
	}
	
	private IEnumerator HideAnimation(float delay) {
		yield return new WaitForSeconds(delay);
		
		if (DisplayCompletion != null) {
			DisplayCompletion();
		}
		
		RectTransform rectTransform = GetComponent<RectTransform>();
		Vector3 endPosition = rectTransform.localPosition;
		// Rises by a fifth of its own height, for example 20 units for a 100-unit-tall rect.
		endPosition.y += rectTransform.rect.height * 0.2f;

		iTween.MoveTo(gameObject, iTween.Hash("position", endPosition, "isLocal", true, "time", 1));
		
		gameObject.FadeAnimated(1.0f, 0.0f, hideAnimationDuration / 2.0f);
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.9f,0.9f,0.9f), "time", hideAnimationDuration, "oncomplete", "HideAnimationCompletion", "oncompletetarget", gameObject));
	}
	
	private void ShowAnimationCompletion() {
		//only allow this to get called once
		if (hasCompletedShowAnimation) {
			return;
		}
		
		hasCompletedShowAnimation = true;
		//call completion for showing the game
		if (ShowCompletion != null) {
			ShowCompletion();
		}
		//start the timer for how long to display it for
		StartCoroutine(HideAnimation(displayDuration));
	}
	
	private void HideAnimationCompletion() {
		if (HideCompletion != null) {
			HideCompletion();
		}
	}
}
