/*
 * Rocks a UI element around its z rotation between two angles relative to where it started. Each
 * leg is an iTween RotateTo whose completion starts the leg in the other direction.
 */
using UnityEngine;

public class GUISwayAnimationController : MonoBehaviour {

	RectTransform rectTransform;
	Vector3 originalRotation;
	float minAngle, maxAngle;
	bool swaying;
	bool swayingToMin;
	float duration = 0.1f;

	void Awake() {
		rectTransform = GetComponent<RectTransform>();
	}

	public void StartDefaultSwaying() {
		StartSwaying(-1f, 1f, 0.1f);
	}

	public void StartSwaying(float minAngleAmount, float maxAngleAmount, float duration) {
		originalRotation = GetComponent<RectTransform>().localRotation.eulerAngles;
		// Example: at z 10 with amounts -1 and 1, the element sways between 9 and 11 degrees,
		// taking 0.1 s per leg.
		minAngle = originalRotation.z + minAngleAmount;
		maxAngle = originalRotation.z + maxAngleAmount;

		this.duration = duration;

		swaying = true;
		// The first direction is random, so several elements do not sway in step.
		RotateTo(Random.value > 0.5f);
	}

	void RotateTo(bool min) {
		swayingToMin = min;
		float angle = min ? minAngle : maxAngle;
		
		iTween.RotateTo(gameObject, iTween.Hash("z", angle, "time", duration,  "oncomplete", "OnCompleteRotate", "oncompletetarget", gameObject));
	}

	void OnCompleteRotate() {
		if (swaying) {
			RotateTo(swayingToMin == false);
		} 
	}
}
