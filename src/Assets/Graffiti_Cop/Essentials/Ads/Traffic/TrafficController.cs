/*
 * Spawns cars into random lanes on a timer, keeps a list of the live ones, and answers queries
 * about them. StartTrafficForGameplay destroys old cars and launches the startTraffic coroutine,
 * which calls addCarInLane until StopTrafficForGameplay clears trafficActive and stops coroutines.
 * Every spawned car is parented under the carsContainer object made in Awake and added to cars.
 * Entries go stale when Unity destroys a car, so RemoveNullCars prunes them before the list is
 * walked. CarController's static events drive cleanup: a car that passes the player is told to
 * destroy itself, and an exploded one is dropped from the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Controls the creation and destruction of cars
/// </summary>
public class TrafficController : MonoBehaviour
{

    /// <summary>
    /// Base forward speed for new cars; outside the tutorial each spawn adds a random offset of up
    /// to ±4. Can be changed at runtime through trafficSpeedUpdate.
    /// </summary>
    public float carSpeed;
    public float carAcceleration;
    /// <summary>
    /// Seconds between spawn attempts, before the ±0.15 jitter is added.
    /// </summary>
    public float carSpawnDelay;

    /// <summary>
    /// Stops a second spawn coroutine from starting, and ends the spawn loop when cleared.
    /// </summary>
    private bool trafficActive;

    private List<GameObject> cars;

    private WorldGenerator worldGenerator;

    /// <summary>
    /// Multiplier on the random speed offset: 1 normally, 0 while AddCarsInAllLanesForTutorial
    /// spawns, so those cars move at exactly carSpeed.
    /// </summary>
    private int tutorial;

    private GameObject carsContainer;
    // Use this for initialization
    void Awake()
    {
        // Created in Awake so the container exists before any Start method can trigger a spawn.
        carsContainer = new GameObject("Cars");
    }

    void Start()
    {
        tutorial = 1;
        worldGenerator = WorldGenerator.FindWorldGenerator ();
        cars = new List<GameObject> ();

    }
    // Clears cars list of all completely destroyed cars
    private void RemoveNullCars ()
    {
        // Builds a fresh list instead of removing in place, so the foreach over cars never sees
        // its collection change; Unity's overloaded != treats destroyed objects as null.
        List<GameObject> goodCars = new List<GameObject> ();
        foreach (GameObject car in cars)
        {
            if (car != null)
            {
                goodCars.Add (car);
            }
        }

        cars = goodCars;
    }

    void OnEnable()
    {
        // These subscriptions are paired with OnDisable, so a disabled or destroyed controller
        // stops receiving the static events.
        CarController.CarDidPassPlayer += CarDidPassPlayer;
        CarController.OnCarExploded += OnCarExploded;
    }

    void OnDisable()
    {
        CarController.CarDidPassPlayer -= CarDidPassPlayer;
        CarController.OnCarExploded -= OnCarExploded;
    }

    // Starts the traffic flow
    public void StartTrafficForGameplay ()
    {
        // Cars left from a previous run are destroyed before the list is replaced.
        if (cars != null && cars.Count > 0)
        {
            for (int i = 0; i < cars.Count; i++)
            {
                GameObject car = cars[i];
                Destroy(car);
            }
        }
        cars = new List<GameObject>();
        // Only the first call after a stop starts the coroutine; a call while traffic is active
        // just clears the cars and leaves the one spawner running.
        if (!trafficActive)
        {
            trafficActive = true;
            StartCoroutine (startTraffic ());
        }
    }

    void OnDestroy()
    {
        StopCoroutine(startTraffic());
        Destroy(carsContainer);
    }

    // Stops the traffic flow
    public void StopTrafficForGameplay ()
    {
        trafficActive = false;
        // Halts startTraffic at once, even one still in its opening three-second wait.
        StopAllCoroutines();
    }

    public void trafficSpeedUpdate(float tempSpeed)
    {
        carSpeed = tempSpeed;
    }

    public void carSpawnUpdate(float tempSpawn)
    {
        carSpawnDelay = tempSpawn;
    }

    // Spawns vehicles with specified delay
    IEnumerator startTraffic()
    {
        // Three-second grace period before the first car.
        yield return new WaitForSeconds(3);
        while (trafficActive)
        {

            // Integer Random.Range excludes the upper bound, so lane runs from 0 to numLanes - 1.
            int lane = Random.Range (0, worldGenerator.numLanes);

            var maxCarsInLane = 9;
            var carsInLane = this.carsInLane(lane).Count;

            // A full lane skips this tick without trying another lane; the wait below still
            // happens.
            if (carsInLane < maxCarsInLane)
            {
                addCarInLane(lane);
            }

            float variance = Random.Range(-0.15f, 0.15f);

            // Example: with carSpawnDelay 1.0 the wait falls between 0.85 and 1.15 seconds.
            yield return new WaitForSeconds(carSpawnDelay + variance);
        }
    }

    // Spawn 3 cars instantly, used in tutorial
    public void AddCarsInAllLanesForTutorial ()
    {
        // tutorial is zeroed only for this loop, but carSpeed stays at 15 for later spawns.
        tutorial = 0;
        carSpeed = 15;
        for (int i = 0; i < worldGenerator.numLanes; i++)
        {
            addCarInLane(i);
        }
        tutorial = 1;
    }

    public List<GameObject> getCars()
    {
        return cars;
    }

    // Iterate over cars, call abduct to each one
    public void AbductAllCars ()
    {
        // Prune first so the snapshot holds only live cars; the null check below still covers cars
        // destroyed during abduction.
        RemoveNullCars();

        // Clone list to prevent infinite loop (since cars move during the logic)
        List<GameObject> carsSnapshot = new List<GameObject> (getCars ());

        foreach (GameObject car in carsSnapshot)
        {
            if (car != null)
            {
                CarController carController = car.GetComponent<CarController> ();
                carController.Abduct ();
            }
        }
    }

    public GameObject GetRandomCarInFrontOfPlayer()
    {
        RemoveNullCars();
        List<GameObject> carSnapshot = new List<GameObject> (getCars ());

        List<GameObject> frontOfPlayerCars = new List<GameObject> ();
        foreach (GameObject car in carSnapshot) {
            // Cars with negative world z count as ahead of the player; z of exactly 0 does not.
            bool carIsInFrontOfPlayer = car.transform.position.z < 0;
            if (carIsInFrontOfPlayer) {
                frontOfPlayerCars.Add (car);
            }
        }

        // Returns null when no car qualifies, including when the list is empty.
        if (frontOfPlayerCars.Count > 0) {
            return frontOfPlayerCars.PickRandom ();
        } else {
            return null;
        }
    }

    public void addCarInLane(int laneNumber)
    {
        GameObject lane = worldGenerator.GetLane (laneNumber);
        float laneXPosition = lane.transform.position.x;
        // New cars appear where the hill begins, using the lane's x and the hill's y and z.
        float spawnZPosition = worldGenerator.hillBegin.position.z;

        Vector3 position = new Vector3 (lane.transform.position.x, worldGenerator.hillBegin.position.y, spawnZPosition);
        Quaternion rotation = Quaternion.identity;

        // The returned Vehicle's tag picks the prefab instantiated below, and the Vehicle itself
        // is handed to the car through SetVehicle.
        Vehicle vehicle = VehicleSpawnController.instance.SpawnVehicle(Time.timeSinceLevelLoad, null, null, false);

        // Look up the prefab in the library of registered prefabs 
        // (tried to store prefab refs in enum but can't due to Unity bug)
        GameObject presetPrefab = PrefabFetcher.instance.PrefabForTag(vehicle.tag);

        GameObject carObject = Instantiate (presetPrefab, position, rotation);
        // Parenting under carsContainer means destroying the container in OnDestroy also removes
        // every car.
        carObject.transform.SetParent(carsContainer.transform);

        CarController carController = carObject.GetComponent<CarController> ();

        carController.SetLaneID (laneNumber);

        carController.acceleration = carAcceleration;

        carController.SetVehicle(vehicle);

        float randomSpeed = Random.Range(-4f, 4f);
        // Example: carSpeed 15 and randomSpeed 2.5 give 17.5; in the tutorial the multiplier is 0
        // and the speed stays 15.
        float speed = carSpeed + (randomSpeed * tutorial);

        Vector3 velocity = new Vector3(0, 0, speed);
        carController.SetMaxVelocity(velocity);
        // Current velocity equals the max, so the car starts at full speed along +z.
        carController.currentVelocity = velocity;

        cars.Add (carObject);
    }

    void CarDidPassPlayer (CarController carController)
    {
        // The car runs its own coroutine, looked up by name, with an argument of 2; it stays in
        // cars until a later prune sees it destroyed.
        carController.StartCoroutine ("DestorySelfAfterTime", 2);
    }

    void OnCarExploded(CarController carController)
    {
        RemoveCar(carController.gameObject);
    }

    public void RemoveCar(GameObject car)
    {
        // Remove does nothing for a car that is not in the list; the prune that follows clears any
        // other destroyed entries.
        cars.Remove (car);
        RemoveNullCars ();
    }

    public List<GameObject> carsInLane(int Lane)
    {
        // Pruning first matters, because GetComponent on a destroyed car would throw.
        RemoveNullCars ();
        List<GameObject> inLane = new List<GameObject> ();
        for (int i = 0; i < cars.Count; i++)
        {
            GameObject car = cars [i];
            CarController controller = car.GetComponent<CarController> ();
            if (controller.GetLaneID () == Lane)
            {
                inLane.Add (car);
            }
        }
        return inLane;
    }
}
