/*
 * Slides a RectTransform sideways out of view by its own width and back to where it started,
 * either instantly or with iTween MoveTo. The resting position is captured once in Awake.
 */
using UnityEngine;
using System.Collections;

public class GUIShowHideController : MonoBehaviour {

	Vector3 originalPosition;
	RectTransform rectTransform;

	void Awake() {
		rectTransform = GetComponent<RectTransform>();
		// Captured only here, so later layout changes to the resting position are not picked up.
		originalPosition = rectTransform.localPosition;
	}

	/// <summary>
	/// Example: at width 300 and x 0, a left hide goes to x -300 and a right hide to x 300; any
	/// other direction returns the original position.
	/// </summary>
	Vector3 HidePosition(GUIShowHideDirection direction) {
		Vector3 hidePosition = originalPosition;

		if (direction == GUIShowHideDirection.left) {
			hidePosition.x -= rectTransform.rect.width;
		} else if (direction == GUIShowHideDirection.right) {
			hidePosition.x += rectTransform.rect.width;
		}

		return hidePosition;
	}

	public void HideImmediately(GUIShowHideDirection direction) {
		rectTransform.localPosition = HidePosition(direction);
	}

	public void ShowImmediately() {
		rectTransform.localPosition = originalPosition;
	}

	public void HideAnimated(GUIShowHideDirection direction, float time, float delay, string oncomplete = null, GameObject oncompleteTarget = null) {
		Vector3 hidePosition = HidePosition(direction);
		MoveTo(hidePosition, time, delay, oncomplete, oncompleteTarget, null);
	}
	

	public void ShowAnimated(float time, float delay, string oncomplete = null, GameObject oncompleteTarget = null) {
		MoveTo(originalPosition, time, delay, oncomplete, oncompleteTarget, null);
	}

	public void MoveTo(Vector3 localPosition, float time, float delay,  string oncomplete, GameObject oncompleteTarget, Hashtable additionalArgs) {
		var arguments = iTween.Hash(
			"position", localPosition,
			"islocal", true,
			"time", time, 
			"delay", delay);

		// The completion target is added only when a method name is given.
		if (oncomplete != null) {
			arguments["oncomplete"] = oncomplete;
			arguments["oncompletetarget"] = oncompleteTarget;
		}

		// Extra arguments are applied last, so they override the defaults above.
		if (additionalArgs != null) {
			foreach (string key in additionalArgs.Keys) {
				arguments[key] = additionalArgs[key];
			}
		}

		iTween.MoveTo(rectTransform.gameObject, arguments);
	}
}
