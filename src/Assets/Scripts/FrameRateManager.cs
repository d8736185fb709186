/*
 * A single persistent component that sets Application.targetFrameRate, either at once or after a
 * delay; 30 and 45 are the menu and gameplay targets for callers to pass.
 */
using UnityEngine;
using System.Collections;

public class FrameRateManager : MonoBehaviour {

	public static FrameRateManager instance;
	public static int TargetMenuFrameRate = 30;
	public static int TargetGameplayFrameRate = 45;

	void Awake()
	{
		if (instance != null)
		{
			// A later copy removes itself, so the first instance stays.
			DestroyObject(this);
		} 
		else 
		{
			instance = this;
			DontDestroyOnLoad(this);
		}
	}

	public void SetTargetFrameRate(int frameRate) {
		Application.targetFrameRate = frameRate;
	}

	public void SetTargetFrameRate(int frameRate, float delay) {
		if (delay == 0f) {
			SetTargetFrameRate(frameRate);
		} else {
			// Negative delays also take this path; the coroutine then skips the wait and sets the
			// rate on its first step.
			StartCoroutine(UpdateFrameRate(frameRate, delay));
		}
	}

	IEnumerator UpdateFrameRate(int frameRate, float delay) {
		if (delay > 0f) {
			yield return new WaitForSeconds(delay);
		}

		SetTargetFrameRate(frameRate);
	}
}
