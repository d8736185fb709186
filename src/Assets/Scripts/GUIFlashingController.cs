/*
 * Pulses a game object's CanvasGroup alpha between 1 and 0.5 with iTween, and the extension
 * methods add the controller when it is missing. Each half-cycle ends in FlashCompletion. While
 * flashing is set, that starts the opposite half; once flashing is cleared, it restores full
 * alpha.
 */
using UnityEngine;

public static class FlashingExtensionMethods {

	public static void StartFlashing(this GameObject gameObject) {
		GUIFlashingController flashingController = gameObject.GetComponent<GUIFlashingController>();

		if (flashingController == null) {
			gameObject.AddComponent<GUIFlashingController>();
		}

		gameObject.GetComponent<GUIFlashingController>().StartFlashing();
	}

	public static void StopFlashing(this GameObject gameObject) {
		GUIFlashingController flashingController = gameObject.GetComponent<GUIFlashingController>();

		if (flashingController == null) {
			gameObject.AddComponent<GUIFlashingController>();
		}

		gameObject.GetComponent<GUIFlashingController>().StopFlashing();
	}
}

public class GUIFlashingController : MonoBehaviour {

	RectTransform rectTransform;

	bool flashing;
	bool flashingOff;
	/// <summary>
	/// One full pulse lasts duration: 0.5 s going from 1 down to 0.5 and 0.5 s coming back.
	/// </summary>
	float offAlpha = 0.5f;
	float duration = 1f;

	void Awake () {
		CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
		if (canvasGroup == null) {
			gameObject.AddComponent<CanvasGroup>();
		}
	}

	public void StopFlashing () {
		flashing = false;

		// Alpha goes to 1 at once, but a half-cycle still running keeps animating until its
		// completion, which then sees flashing false and resets alpha to 1.
		GetComponent<CanvasGroup>().alpha = 1;
	}

	public void StartFlashing () {
		// Returning here keeps a second tween chain from starting while one is already running.
		if (flashing == true) {
			return;
		}

		flashing = true;

		Flash(true, offAlpha, duration / 2f, 0f);
	}

	void Flash(bool off, float offAlpha, float duration, float delay) {
		flashingOff = off;
		float startValue = off ? 1 : offAlpha;
		float endValue = off ? offAlpha : 1;

		iTween.ValueTo(gameObject, iTween.Hash(
			"from", startValue, 
			"to", endValue, 
			"time", duration, 
			"delay", delay, 
			"onupdate", "FlashUpdate", 
			"onupdatetarget", gameObject, 
			"oncomplete", "FlashCompletion", 
			"oncompletetarget", gameObject
			)
		);
	}

	void FlashUpdate(float alpha) {
		GetComponent<CanvasGroup>().alpha = alpha;
	}

	void FlashCompletion() {
		if (flashing) {
			Flash(!flashingOff, offAlpha, duration / 2f, 0f);
		} else {
			GetComponent<CanvasGroup>().alpha = 1;
		}
	}
}
