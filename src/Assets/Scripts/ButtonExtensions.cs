using UnityEngine;
using UnityEngine.UI;

public static class ButtonExtensions {

	// Switches the button's touch sound, adding its ButtonSound on first use.
	public static void EnableTouchSound(this Button button, bool enabled) {
		ButtonSound sound = button.GetComponent<ButtonSound>();
		if (sound == null) {
			sound = button.gameObject.AddComponent<ButtonSound>();
			button.onClick.AddListener(sound.OnButtonTouched);
		}
		sound.soundEnabled = enabled;
	}
}
