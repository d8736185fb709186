/*
 * Shakes the object it is attached to for a short, fading burst and then puts it back. DoShake
 * records the current pose and the starting intensity. Each Update then moves and tilts the object
 * at random by up to that intensity and lowers it by the decay; once the intensity reaches zero,
 * the recorded pose is restored.
 */
using System;
using UnityEngine;

public class PrizePackShake : MonoBehaviour {

	public bool Shaking;
	private float largeShakeIntensity;
	private float largeShakeDecay;
	private float smallShakeIntensity;
	private float smallShakeDecay;
	private float shakeIntensity;
	private float shakeDecay;
	private float currentShakeIntensity;

	private Vector3 OriginalPos;
	private Quaternion OriginalRot;

	void Start() {
		largeShakeIntensity = 0.08f;
		largeShakeDecay = 0.005f;
		smallShakeIntensity = 0.04f;
		smallShakeDecay = 0.005f;
		Shaking = false;
	}

	// Update is called once per frame
	void Update() {
		Vector3 pos = transform.position;
		transform.position = pos;
		if (currentShakeIntensity > 0) {
			// Offsets add up across frames, because position is only reset when the shake ends.
			transform.position += UnityEngine.Random.insideUnitSphere * currentShakeIntensity;
			transform.rotation = new Quaternion(
				OriginalRot.x + UnityEngine.Random.Range(-currentShakeIntensity, currentShakeIntensity) * .2f,
				OriginalRot.y + UnityEngine.Random.Range(-currentShakeIntensity, currentShakeIntensity) * .2f,
				OriginalRot.z + UnityEngine.Random.Range(-currentShakeIntensity, currentShakeIntensity) * .2f,
				OriginalRot.w + UnityEngine.Random.Range(-currentShakeIntensity, currentShakeIntensity) * .2f);
			// At 0.005 per frame, a large shake (0.08) lasts about 16 frames and a small one
			// (0.04) about 8.
			currentShakeIntensity -= shakeDecay;
		} else if (Shaking) {
			Shaking = false;
			transform.rotation = OriginalRot;
			transform.position = OriginalPos;
		}
	}

	public void DoLargeShake() {
		DoShake(largeShakeIntensity, largeShakeDecay);
	}

	public void DoSmallShake() {
		DoShake(smallShakeIntensity, smallShakeDecay);
	}

	public void DoShake(float shakeIntensity, float shakeDecay) {
		OriginalPos = transform.position;
		OriginalRot = transform.rotation;
		this.shakeIntensity = shakeIntensity;
		this.shakeDecay = shakeDecay;
		currentShakeIntensity = this.shakeIntensity;
		Shaking = true;
	}

}
