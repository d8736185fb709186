/*
 * Plays the shared button touch sound when a button is touched, but only if soundEnabled is set.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour 
{
	public bool soundEnabled = false;

	public void PlaySound () {
		SoundEffectsController.instance.PlayButtonTouchSound();
	}
	
	public void OnButtonTouched ()
	{
		if (soundEnabled)
		{
			PlaySound();
		}
	}
}
