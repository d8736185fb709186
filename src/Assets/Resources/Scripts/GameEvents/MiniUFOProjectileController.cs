/*
 * Moves a projectile in a straight line and removes it after two seconds, about 200 units at the
 * UFO's speed, or when it hits a car that is not already exploding.
 */
using UnityEngine;
using System.Collections;

public class MiniUFOProjectileController : MonoBehaviour {

	public Vector3 velocity;

	// Use this for initialization
	void Start () {
		StartCoroutine(DestroySelfAfterTime());
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 pos = transform.position;
		pos += velocity * Time.deltaTime;
		transform.position = pos;
	}
	
	public IEnumerator DestroySelfAfterTime() {
		yield return new WaitForSeconds(2.0f);
		destroySelf();
	}
	
	public void destroySelf() {
		if (gameObject != null) {
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Car") {
			CarController carController = other.gameObject.GetComponent<CarController>();
			// Cars that are already exploding are ignored, and the projectile keeps flying.
			if (!carController.IsExploding()) {
				//hide the collider immediately
				GetComponent<Collider>().enabled = false;

				// Uses the electric explosion only when the electric-rockets special ability is
				// active; otherwise the default explosion runs.
				if (SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityFireElectricRockets)) {
					carController.Explode(CarExplodeEffect.electricity);
				} else {
					carController.Explode();
				}
				
				Destroy(gameObject);
			}
		}
	}
}
