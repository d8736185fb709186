/*
 * Flies a UFO along a fixed path. It jumps to a start point, glides to the abduction point over
 * the given duration, then heads to a far end point over 5 s and destroys itself.
 */
using UnityEngine;

public class UFOController : MonoBehaviour {

	private Vector3 startPosition = new Vector3(0, 10, 19);
	private Vector3 abductPosition = new Vector3(0, 15, -5);
	private Vector3 endPosition = new Vector3(0, 20, -75);

	// Use this for initialization
	void Start () {
		gameObject.RotateWithSpeed(new Vector3(0, 180, 0));
	}

	public void AnimateToAbductionPosition(float duration)
	{
		transform.position = startPosition;
		// iTween calls the oncomplete method by name on the target object, so renaming either
		// handler breaks the chain.
		iTween.MoveTo(gameObject, iTween.Hash(
			"position", abductPosition,
			"time", duration,
			"oncomplete", "OnAnimateToAbductionPositionComplete",
			"oncompletetarget", gameObject
        ));
	}

	void OnAnimateToAbductionPositionComplete()
    {
        iTween.MoveTo(gameObject, iTween.Hash(
            "position", endPosition,
            "time", 5,
            "oncomplete", "OnAnimateToEndPositionComplete",
            "oncompletetarget", gameObject
        ));
    }

	void OnAnimateToEndPositionComplete()
	{
		GameObject.Destroy(gameObject);
	}

}
