using UnityEngine;

public class SirenSpin : MonoBehaviour {

	public float spinFactor;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Turns spinFactor degrees per second about the local up axis, independent of frame rate.
		transform.Rotate (Vector3.up * Time.deltaTime * spinFactor);
	}
}
