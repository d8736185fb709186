/*
 * Drives a fired projectile that flies along negative z, optionally spiralling around its start
 * point, grows to a set scale and removes itself once far away or after hitting something.
 * SetRocketType picks the visible model and the motion values; until it is called, speed and scale
 * growth are zero. On a trigger hit with a car or biplane, hasExploded stops movement,
 * DisableRocket hides the model and the object is destroyed three seconds later.
 */
using System;
using System.Collections;
using UnityEngine;

public class RocketController : MonoBehaviour
{
		private float speed;
		private float scaleSpeed;
		private float maxScale;
		private float helixAmplitude;
		private float helixFrequency;

		public GameObject bazookaRocket;
		public GameObject electrictyBall;
		public GameObject chainSaw;

		public GameObject explosionColliderFab;

		public ParticleSystem smokeTrail;
		public Light light;

		private Vector3 originalScale;
		private Vector3 originalPosition;
		private float currentScale;
		private float startTime;
		/// <summary>
		/// Random spiral rate multiplier from Start: values above 1 are negated, so the result lies
		/// in 0.75 to 1 or -1.25 to -1, and a negative value turns the spiral the other way.
		/// </summary>
		private float FrequencyModifier;

		private RocketType rocketType;
		private bool hasExploded;

		void Start ()
		{
				// Scale and position are captured here, so the spiral is centred on where the
				// rocket is when Start runs and growth multiplies the prefab's own scale.
				originalScale = new Vector3 (this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z);
				originalPosition = new Vector3 (this.transform.position.x, this.transform.position.y, this.transform.position.z);

				currentScale = 1.0f;
				startTime = Time.time;
				FrequencyModifier = UnityEngine.Random.Range (0.75f, 1.25f);

				if (FrequencyModifier > 1.0f) {
						FrequencyModifier = -FrequencyModifier;
				}
		}

		public void SetRocketType (RocketType rocketType)
		{
				this.rocketType = rocketType;

				switch (rocketType) {

				case RocketType.bazookaRocket:
						this.helixAmplitude = 0.5f;
						this.helixFrequency = 3.0f;
						this.maxScale = 5.0f;
						this.speed = 50.0f;
						this.scaleSpeed = 10.0f;
						this.bazookaRocket.SetActive (true);
						this.electrictyBall.SetActive (false);
						this.chainSaw.SetActive (false);
						break;

				case RocketType.electricityBall:
						this.helixAmplitude = 0.0f;
						this.helixFrequency = 0.0f;
						this.maxScale = 5.0f;
						this.speed = 30.0f;
						this.scaleSpeed = 10.0f;
						this.bazookaRocket.SetActive (false);
						this.electrictyBall.SetActive (true);
						this.chainSaw.SetActive (false);
						break;

				case RocketType.chainSaw:
						this.helixAmplitude = 0.0f;
						this.helixFrequency = 0.0f;
						this.maxScale = 5.0f;
						this.speed = 50.0f;
						this.scaleSpeed = 10.0f;
						this.bazookaRocket.SetActive (false);
						this.electrictyBall.SetActive (false);
						this.chainSaw.SetActive (true);
						break;

				}
		}

		void Update ()
		{
				if (this.hasExploded) {

						return;
				}

				Vector3 newPosition = this.transform.position;
				// Forward motion is applied per frame; at speed 50, a rocket starting at z 0
				// passes the z -300 limit after about 6 seconds.
				newPosition.z -= speed * Time.deltaTime;


				// Seconds since Start, used as the spiral phase. For a bazooka rocket with
				// modifier 0.8, the angle grows by 3 × 0.8 × π ≈ 7.5 rad per second, about one
				// loop every 0.83 s, with radius 0.5.
				float distCovered = Time.time - this.startTime;
				newPosition.x = originalPosition.x + helixAmplitude * Mathf.Sin (helixFrequency * FrequencyModifier * Mathf.PI * distCovered);
				newPosition.y = originalPosition.y + helixAmplitude * Mathf.Cos (helixFrequency * FrequencyModifier * Mathf.PI * distCovered);

				this.transform.position = newPosition;

				// Growth runs from 1 to maxScale at scaleSpeed per second, so with 10 and 5 the
				// rocket reaches full size after 0.4 s and the check then stops rescaling.
				if (this.currentScale < this.maxScale) {

						float newScale = this.currentScale + (this.scaleSpeed * Time.deltaTime);

						this.currentScale = Mathf.Clamp (newScale, 0, maxScale);

						this.transform.localScale = this.currentScale * this.originalScale;
				}

				if (newPosition.z < -300) {

						Destroy (this.gameObject);
				}
		}

		private void DisableRocket ()
		{

				// Turning off the collider stops further trigger hits during the 3-second delay
				// before destruction.
				this.GetComponent<Collider> ().enabled = false;

				switch (this.rocketType) {
				case RocketType.bazookaRocket:
						// Stopping emission rather than removing the trail lets already emitted
						// smoke particles play out.
						this.smokeTrail.loop = false;
						this.smokeTrail.enableEmission = false;
						this.light.enabled = false;
						this.bazookaRocket.transform.Find ("Mesh").GetComponent<MeshRenderer> ().enabled = false;
						break;

				case RocketType.electricityBall:
						this.electrictyBall.SetActive (false);
						break;

				case RocketType.chainSaw:
						this.chainSaw.SetActive (false);
						break;
				}
		}

		private IEnumerator DestroyAfterDelay (float delay)
		{

				yield return new WaitForSeconds (delay);

				Destroy (this.gameObject);
		}

		void OnTriggerEnter (Collider other)
		{
				if (other.tag == "Car") {

						CarController carController = other.gameObject.GetComponent<CarController> ();

						// Cars already exploding are ignored, so the rocket flies on through them
						// and can hit another car; every Car-tagged object must have a
						// CarController or this check throws.
						if (!carController.IsExploding ()) {

								hasExploded = true;

								//Get rid of mesh and smoke
								this.DisableRocket ();

								StartCoroutine (this.DestroyAfterDelay (3f));

								// With the electric-rockets ability enabled, the car explodes with
								// the electricity effect; otherwise it uses its default effect.
								if (SpecialAbilityManager.instance.SpecialAbilityEnabled (SpecialAbility.specialAbilityFireElectricRockets)) {

										carController.Explode (CarExplodeEffect.electricity);

								} else {
										carController.Explode ();
								}

								GameObject explosion = GameObject.Instantiate (this.explosionColliderFab);

								Vector3 newPosition = this.transform.position;
								// Moves the explosion collider half its depth further along
								// negative z, so its near face sits at the rocket and it covers
								// the space ahead.
								newPosition.z -= explosion.GetComponent<Collider> ().bounds.size.z / 2.0f;

								explosion.transform.position = newPosition;

								Camera.main.GetComponent<CameraShake> ().DoLargeShake ();

						}

				} else if (other.tag == "Biplane") {

						Destroy (other.gameObject);	
	
						// Biplanes are removed outright and get a car explosion effect at the
						// rocket's position, cleaned up after 3 seconds; unlike cars, there is no
						// CarController check, collider spawn or camera shake.
						GameObject explosion = GameObject.Instantiate (PrefabFetcher.instance.carExplosionFab);
					
						Bounds carBounds = other.bounds;
					
						explosion.transform.position = this.transform.position;
					
						Destroy (explosion, 3.0f);

					//Get rid of mesh and smoke
					hasExploded = true;
					this.DisableRocket ();
					
					StartCoroutine (this.DestroyAfterDelay (3f));
					
					
					SoundEffectsController.instance.PlayExplosion ();

				}

		}
}
