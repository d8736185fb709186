/*
 * Loads the game or census scene by its build index when the matching button is touched.
 */
using UnityEngine;

public class MainScreenUserInteractionController : MonoBehaviour {

	public void PlayButtonTouched(){
		Application.LoadLevel((int)Constants.Scenes.game);
	}

	public void CensusButtonTouched(){
		Application.LoadLevel((int)Constants.Scenes.census);
	}

}
