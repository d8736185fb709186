/*
 * Moves each car along its lane, using the direction of the velocity set by SetMaxVelocity. Every
 * frame it eases the car's speed toward the top speed, slows it in proportion to the free room
 * ahead, and halts it short of the active traffic cones or the next live car in the same lane.
 * While doing so it follows the hill's height and slope from the world generator. Cars in loading
 * mode or background-carnage mode skip the scene lookups in Start, and carnage cars just slide by
 * currentVelocity. Explode and Abduct are one-way and exclude each other: each disables the
 * collider, and each ends with the object destroyed, at once or after a one-second rise. Static
 * events report explosions and each car's first pass of the guard's z.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives a vehicle along its lane, stops for the traffic cones and the car ahead,
/// and explodes or gets abducted.
/// </summary>
public class CarController : MonoBehaviour {

	/// <summary>
	/// Rate in units per second per second at which MoveTowards changes the speed; it applies only
	/// to speeding up, because braking caps the speed directly.
	/// </summary>
	public float acceleration;
	/// <summary>
	/// In game mode this is rewritten every frame from the speed along the lane direction; carnage
	/// cars instead move by whatever value was set on them.
	/// </summary>
	public Vector3 currentVelocity;
	public bool backgroundCarnage;

	/// <summary>
	/// Static, so one subscriber hears about every car; both events are raised only after a null
	/// check.
	/// </summary>
	public static event CarEvent OnCarExploded;
	public static event CarEvent CarDidPassPlayer;

	// Space kept to the car ahead, and the distance over which a car slows down before it stops
	private const float gapToCarAhead = 1.5f;
	private const float brakingDistance = 6f;
	/// <summary>
	/// Room at or below which the speed is forced to zero, even if the braking cap would still
	/// allow a little.
	/// </summary>
	private const float stopDistance = 0.1f;
	private const float abductionDuration = 1f;
	/// <summary>
	/// Over the one-second abduction this lifts the car about 20 units, whatever the frame rate.
	/// </summary>
	private const float abductionRiseSpeed = 20f;

	private bool loadingMode;
	private bool exploding;
	private bool abducted;
	/// <summary>
	/// Makes CarDidPassPlayer fire at most once per car.
	/// </summary>
	private bool passedPlayer;
	/// <summary>
	/// Last frame's stop state, so the horn sounds only when the car changes from moving to
	/// stopped.
	/// </summary>
	private bool stopped;
	private int laneID;
	private Vehicle vehicle;
	private Vector3 maxVelocity;
	private float heading;
	/// <summary>
	/// Half the collider's world-bounds depth along z, measured once in Start. RoomAhead uses it
	/// for this car's front and for other cars' rears; a 5-unit-deep collider gives 2.5.
	/// </summary>
	private float halfLength;

	private WorldGenerator worldGen;
	private TrafficController trafficController;
	private TrafficBarrierController trafficBarrier;
	private Transform player;

	void Start () {
		if (loadingMode || backgroundCarnage) {
			return;
		}
		halfLength = GetComponent<Collider> ().bounds.size.z / 2f;
		worldGen = WorldGenerator.FindWorldGenerator ();
		trafficController = GameObject.FindGameObjectWithTag (Tags.trafficController).GetComponent<TrafficController> ();
		trafficBarrier = GameObject.FindGameObjectWithTag (Tags.trafficBarrier).GetComponent<TrafficBarrierController> ();
		player = GameObject.FindGameObjectWithTag (Tags.crossguard).transform;
	}

	public void SetLaneID (int laneID) {
		this.laneID = laneID;
	}

	public int GetLaneID () {
		return laneID;
	}

	public void SetVehicle (Vehicle vehicle) {
		this.vehicle = vehicle;
	}

	public Vehicle GetVehicle () {
		return vehicle;
	}

	/// <summary>
	/// Example: a velocity of (1,0,0) gives a SignedAngle of −90 to +z around +y, so the heading is
	/// 90 and the car faces +x. A velocity of (0,0,−1) gives 180.
	/// </summary>
	public void SetMaxVelocity (Vector3 velocity) {
		maxVelocity = velocity;

		// Face the direction of travel
		heading = -VectorHelper.SignedAngle (velocity, new Vector3 (0f, 0f, 1f), new Vector3 (0f, 1f, 0f));
		transform.rotation = Quaternion.Euler (0f, heading, 0f);
	}

	/// <summary>
	/// Also makes Start and Update return early, so a car meant only for display never looks up the
	/// scene or moves. It must be called before Start to skip those lookups.
	/// </summary>
	public void SetLoadingMode () {
		loadingMode = true;
		GetComponent<Collider> ().enabled = false;
	}

	public bool IsExploding () {
		return exploding;
	}

	// Update is called once per frame
	void Update () {
		// An exploding or abducted car stops driving; an abducted one is moved only by
		// RiseAndVanish.
		if (loadingMode || exploding || abducted) {
			return;
		}
		if (backgroundCarnage) {
			BackgroundCarnageUpdate ();
		} else {
			GameUpdate ();
		}
	}

	/// <summary>
	/// Carnage cars move in a straight line, with no hill, braking or events.
	/// </summary>
	void BackgroundCarnageUpdate () {
		Vector3 pos = transform.position;
		pos += currentVelocity * Time.deltaTime;
		transform.position = pos;
	}

	void GameUpdate () {
		float maxSpeed = maxVelocity.magnitude;
		// Example: at a top speed of 14, an acceleration of 10 and 30 frames a second, a car
		// starting from 0 gains about 0.33 per frame. MoveTowards never overshoots 14.
		float speed = Mathf.MoveTowards (currentVelocity.magnitude, maxSpeed, acceleration * Time.deltaTime);

		// Slow down when the cones or the car ahead are near, stop short of them
		float room = RoomAhead ();
		if (room < brakingDistance) {
			// The cap is linear in the room: with 3 units left out of the 6-unit braking distance,
			// a car with a top speed of 14 may go no faster than 7. Min means braking only ever
			// lowers the speed.
			speed = Mathf.Min (speed, maxSpeed * room / brakingDistance);
		}
		if (room <= stopDistance) {
			speed = 0f;
		}
		// The step never exceeds the room, so a car cannot overrun the stop point in one long
		// frame. A negative room gives a step of zero rather than moving the car backwards.
		float step = Mathf.Min (speed * Time.deltaTime, Mathf.Max (room, 0f));

		currentVelocity = maxVelocity.normalized * speed;

		Vector3 pos = transform.position;
		pos += maxVelocity.normalized * step;
		// Height and pitch come from the hill at the new z only; x never changes.
		pos.y = worldGen.HillYPosition (pos.z);
		transform.position = pos;
		transform.rotation = Quaternion.Euler (worldGen.HillAngleForPosition (pos.z), heading, 0f);

		bool isStopped = speed <= 0f;
		if (isStopped && !stopped) {
			SoundEffectsController.instance.PlayCarHornWithinReason ();
		}
		stopped = isStopped;

		// Only the z positions are compared; the guard's lane plays no part.
		if (!passedPlayer && pos.z > player.position.z) {
			passedPlayer = true;
			if (CarDidPassPlayer != null) {
				CarDidPassPlayer (this);
			}
		}
	}

	// Distance the front of the car may still drive before the traffic cones or the car ahead in its lane
	float RoomAhead () {
		float z = transform.position.z;
		float front = z + halfLength;
		float room = float.MaxValue;

		if (trafficBarrier.TrafficBarrierActive ()) {
			float barrierZ = trafficBarrier.transform.position.z;
			if (front <= barrierZ) {
				room = barrierZ - trafficBarrier.stoppingDistance - front;
			}
		}

		List<GameObject> cars = trafficController.getCars ();
		int ownIndex = cars.IndexOf (gameObject);
		for (int i = 0; i < cars.Count; i++) {
			GameObject car = cars [i];
			if (car == null || car == gameObject) {
				continue;
			}
			CarController other = car.GetComponent<CarController> ();
			// Cars that are exploding or abducted no longer hold up the lane.
			if (other.laneID != laneID || other.exploding || other.abducted) {
				continue;
			}
			float otherZ = car.transform.position.z;
			// When two cars share a z, the one earlier in the traffic list counts as ahead, so
			// they don't block each other. If this car is not in the list, ownIndex is −1 and a
			// tie never counts.
			bool ahead = otherZ > z || (otherZ == z && i < ownIndex);
			if (ahead) {
				// Example: another car at z 10 with a half-length of 2.5, and this front at 4,
				// leaves 10 − 2.5 − 1.5 − 4 = 2.
				room = Mathf.Min (room, otherZ - other.halfLength - gapToCarAhead - front);
			}
		}
		return room;
	}

	IEnumerator DestorySelfAfterTime (int seconds) {
		yield return new WaitForSeconds (seconds);
		Destroy (gameObject);
	}

	public void Explode () {
		Explode (ExplodeEffectForSpecialAbilities ());
	}

	/// <summary>
	/// The collider is disabled first, so no further trigger can re-enter. Listeners of
	/// OnCarExploded run before Destroy is requested, and Unity carries out a Destroy at the end of
	/// the frame.
	/// </summary>
	public void Explode (CarExplodeEffect effect) {
		if (exploding || abducted) {
			return;
		}
		exploding = true;
		GetComponent<Collider> ().enabled = false;

		PrefabFetcher fetcher = PrefabFetcher.instance;
		switch (effect) {
		case CarExplodeEffect.white:
			InstantiateAtCar (fetcher.carExplosionWhiteFab);
			InstantiateAtCar (fetcher.carBitExplosionWhiteFab);
			break;
		case CarExplodeEffect.blood:
			InstantiateAtCar (fetcher.carBloodExplosion);
			break;
		case CarExplodeEffect.electricity:
			InstantiateAtCar (fetcher.carElectricExplosion);
			InstantiateAtCar (fetcher.carBitExplosionFab);
			break;
		case CarExplodeEffect.confetti:
			InstantiateAtCar (fetcher.carConfettiExplosion);
			break;
		default:
			InstantiateAtCar (fetcher.carExplosionFab);
			InstantiateAtCar (fetcher.carBitExplosionFab);
			break;
		}

		SoundEffectsController.instance.PlayExplosion ();

		if (OnCarExploded != null) {
			OnCarExploded (this);
		}

		Destroy (gameObject);
	}

	/// <summary>
	/// The checks run in priority order, blood over confetti over white. The electricity effect is
	/// never chosen here and comes only from an explicit call to Explode with that effect.
	/// </summary>
	CarExplodeEffect ExplodeEffectForSpecialAbilities () {
		SpecialAbilityManager abilities = SpecialAbilityManager.instance;
		if (abilities.SpecialAbilityEnabled (SpecialAbility.specialAbilityCarsExplodeIntoBlood)) {
			return CarExplodeEffect.blood;
		} else if (abilities.SpecialAbilityEnabled (SpecialAbility.specialAbilityCarConfettiExplosion)) {
			return CarExplodeEffect.confetti;
		} else if (abilities.SpecialAbilityEnabled (SpecialAbility.specialAbilityWhiteExplosions)) {
			return CarExplodeEffect.white;
		}
		return CarExplodeEffect.normal;
	}

	void InstantiateAtCar (GameObject fab) {
		GameObject effect = Instantiate (fab);
		effect.transform.position = transform.position;
	}

	public void Abduct () {
		if (exploding || abducted) {
			return;
		}
		abducted = true;
		GetComponent<Collider> ().enabled = false;

		GameObject effect = Instantiate (PrefabFetcher.instance.abductionEffectFab);
		Vector3 effectPos = transform.position;
		// The effect appears 1.5 units above the car's position.
		effectPos.y += 1.5f;
		effect.transform.position = effectPos;

		StartCoroutine (RiseAndVanish ());
	}

	IEnumerator RiseAndVanish () {
		float start = Time.time;
		while (Time.time - start < abductionDuration) {
			Vector3 pos = transform.position;
			pos.y += abductionRiseSpeed * Time.deltaTime;
			transform.position = pos;
			yield return null;
		}
		Destroy (gameObject);
	}

	/// <summary>
	/// Contacts with any other tag are ignored.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		if (other.tag == Tags.trafficConeBombCollider) {
			Explode ();
		}
	}

	public delegate void CarEvent (CarController car);
}
