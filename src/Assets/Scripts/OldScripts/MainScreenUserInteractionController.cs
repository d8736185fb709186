using UnityEngine;

public class MainScreenUserInteractionController : MonoBehaviour {

	public void PlayButtonTouched(){
		Application.LoadLevel(1);
	}

	public void CensusButtonTouched(){
		Application.LoadLevel(2);
	}

}
