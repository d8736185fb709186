/*
 * Spins its object every frame at a rate set from outside through SetRotationSpeed.
 */
using UnityEngine;

public class RotationAnimationController : MonoBehaviour 
{
	Vector3 rotationSpeed;

	void Update()
	{
		var currentRotation = transform.rotation.eulerAngles;
		// Speed is in degrees per second per axis. Until SetRotationSpeed is called it is zero and
		// nothing turns.
		var newRotation = currentRotation + Time.deltaTime * rotationSpeed;
		transform.rotation = Quaternion.Euler(newRotation);
	}

	public void SetRotationSpeed(Vector3 rotationSpeed)
	{
		this.rotationSpeed = rotationSpeed;
	}
}
