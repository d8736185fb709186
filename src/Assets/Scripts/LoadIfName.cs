/*
 * Skips name entry when an email is already stored; otherwise it stores the typed text and loads
 * the game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadIfName : MonoBehaviour {
	
	public InputField nameField;

	// Use this for initialization
	void Start () {
		// GetString returns an empty string for a missing key.
		string email = PlayerPrefs.GetString("email");
		if (email != null && email.Length > 0) {
			LoadGame();
		}
	}
	
	public void DoneButtonTouched() { 
		name = nameField.text;
		
		if (nameField != null && name.Length > 0) { 
			PlayerPrefs.SetString("email", name);
			LoadGame();
		}
	}
	
	void LoadGame() { 
		Application.LoadLevel((int)Constants.Scenes.game);
	}
}
