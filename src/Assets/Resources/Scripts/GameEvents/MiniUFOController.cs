/*
 * Spins the UFO and, while attack mode is on, fires a projectile at a random car ahead of the
 * player every five seconds.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MiniUFOController : MonoBehaviour {

	public GameObject projectileFab;
	private bool attackModeEnabled = false;

	// Use this for initialization
	void Start () {
		gameObject.RotateWithSpeed(new Vector3(0f, 180.0f, 0f));
	}
	
	public void SetAttackModeEnabled(bool attackMode) {
		// Stopping coroutines first keeps repeated enabling from running two attack loops.
		StopAllCoroutines();
		attackModeEnabled = attackMode;
		if (attackModeEnabled) {
			StartCoroutine(AttackMode());
		}
	}
	
	private IEnumerator AttackMode() {
		while (attackModeEnabled) {
			yield return new WaitForSeconds(5.0f);
			AttackRandomCar();
		}
	}

	
	private void AttackRandomCar() {
		GameObject trafficController = GameObject.FindGameObjectWithTag("TrafficController");
		// Skips the shot silently when no traffic controller or no car is found.
		if (trafficController == null) {
			return;
		}
		TrafficController trafficControllerComponent = trafficController.GetComponent<TrafficController>();
		GameObject car = trafficControllerComponent.GetRandomCarInFrontOfPlayer();
		if (car == null) {
			return;
		}
		
		Vector3 dirNormalized = (car.transform.position - transform.position).normalized;
		// Aimed at the car's position at firing time, at 100 units per second; the projectile
		// flies straight and does not follow the car.
		Vector3 velocity = 100.0f * dirNormalized;
		GameObject projectileGo = Instantiate(projectileFab);
		MiniUFOProjectileController projectile = projectileGo.GetComponent<MiniUFOProjectileController>();
		projectile.velocity = velocity;
		projectile.transform.position = transform.position;
		projectile.transform.DOScale(new Vector3(0,0,0), .2f).From();
	}
}
