/*
 * Runs decorative background traffic. While active, one coroutine spawns a car and another a
 * pedestrian every two seconds, each heading in a random direction and parented under a container
 * made in Awake. StartCarnage starts whichever loop is not running. EndCarnage clears both flags
 * so the loops exit after their current wait, then removes everything still alive two seconds
 * later. Separately, each spawned object gets its own timed destroy: 10 s for cars and 20 s for
 * pedestrians.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BackgroundCarnageController : MonoBehaviour {
	public Transform CarSpawnOncoming;	
	public Transform CarSpawnOutbound;	
	public List<Transform> pedoSpawnsLeft;
	public List<Transform> pedoSpawnsRight;

    private List<CarController> carsInScene;
    private List<PedestrianController> pedosInScene;

    private bool shouldSpawnCars = false;
    private bool shouldSpawnPedos = false;

    private GameObject carsContainer;
    private GameObject pedosContainer;


    /// <summary>
    /// Built once per component and reused for every pedestrian pick.
    /// </summary>
    List<Pedestrian> allPedestrians = Pedestrian.AllPedos();


    /// <summary>
    /// Both spawners parent new objects to these containers, so Awake must run before any spawn.
    /// </summary>
    void Awake() {
        carsContainer = new GameObject("Cars");
        pedosContainer = new GameObject("Pedos");


        carsContainer.transform.SetParent(this.gameObject.transform);
        pedosContainer.transform.SetParent(this.gameObject.transform);
    }

    public void StartCarnage() {

        if (!shouldSpawnCars) {
            StartCoroutine(StartCars());
        }

        if (!shouldSpawnPedos) {
            StartCoroutine(StartPedos());
        }
    }

    public void EndCarnage() {
        shouldSpawnCars = false;
        shouldSpawnPedos = false;

        StartCoroutine(CleanUpAfterDelay(2f));
    }

    /// <summary>
    /// The flag is set before the first yield, so it is already true when StartCarnage returns. The
    /// list is replaced on each start, which drops references to earlier cars.
    /// </summary>
    IEnumerator StartCars() {
        shouldSpawnCars = true;
        carsInScene = new List<CarController>();

        while (shouldSpawnCars) {
            // Random.value lies in [0, 1], so each direction has about even odds.
            bool oncoming = Random.value < 0.5f;
            SpawnCar(oncoming);
            yield return new WaitForSeconds(2f);
        }
    }

    IEnumerator StartPedos() {
        shouldSpawnPedos = true;
        pedosInScene = new List<PedestrianController>();

        while (shouldSpawnPedos) {
            bool fromLeft = Random.value < 0.5f;
            SpawnPedo(fromLeft);
            yield return new WaitForSeconds(2f);
        }
    }

    /// <summary>
    /// Food vehicles take precedence over the dark-theme set when both abilities are on; otherwise
    /// normal vehicles are used. Oncoming cars spawn at CarSpawnOncoming moving at −10 on x, and
    /// outbound cars spawn at CarSpawnOutbound moving at +10.
    /// </summary>
    void SpawnCar(bool oncoming) {

        Vector3 position = oncoming ? CarSpawnOncoming.position : CarSpawnOutbound.position;
        float xDir = oncoming ? -10 : 10;

        Vector3 velocity = new Vector3(xDir, 0, 0);

        bool foodPurchased = SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityFoodCars);
        bool darkTheme = SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityRedditTheme);

        Vehicle vehicle = null;

        if (foodPurchased) {
            vehicle = Vehicle.AllFoodVehicles().PickRandom();
        }
        else if (darkTheme) {
            vehicle = Vehicle.AllRedditVehicles().PickRandom();
        }
        else {
            vehicle = Vehicle.AllNormalVehicles().PickRandom();
        }

        // The prefab is looked up by the vehicle's tag, so every vehicle tag needs a prefab
        // registered with PrefabFetcher.
        GameObject carPrefab = PrefabFetcher.instance.PrefabForTag(vehicle.tag);

        CarController car = Instantiate(carPrefab).GetComponent<CarController>();
        car.SetVehicle(vehicle);

        car.gameObject.transform.SetParent(carsContainer.transform);

        car.gameObject.transform.position = position;

        car.backgroundCarnage = true;

        car.transform.position = position;
        car.SetMaxVelocity(velocity);
        car.currentVelocity = velocity;

        carsInScene.Add(car);

        StartCoroutine(DestroyAfterDelay(car.gameObject, 10f));
    }

    void SpawnPedo(bool fromLeft) {
        Vector3 start = new Vector3();
        Vector3 end = new Vector3();

        if (fromLeft) {
            start = pedoSpawnsLeft.PickRandom().position;
            end = pedoSpawnsRight.PickRandom().position;
        }
        else {
            start = pedoSpawnsRight.PickRandom().position;
            end = pedoSpawnsLeft.PickRandom().position;
        }

        // Speed is fixed at 2 whatever the distance between spawns. For example, start (0,0,0) and
        // end (3,4,0) give direction (0.6,0.8) and velocity (1.2,1.6,0).
        Vector3 velocity = (end - start).normalized * 2f;

        Pedestrian pedo = allPedestrians.PickRandom();

        PedestrianController pedoController = Instantiate(PrefabFetcher.instance.PrefabForTag(pedo.tag)).GetComponent<PedestrianController>();

        pedoController.gameObject.transform.SetParent(pedosContainer.transform);
        pedoController.SetPedestrian(pedo);

        pedoController.backgroundCarnage = true;

        pedoController.transform.position = start;

        pedoController.SetVelocity(velocity);

        pedosInScene.Add(pedoController);

        StartCoroutine(DestroyAfterDelay(pedoController.gameObject, 20f));
    }


    IEnumerator CleanUpAfterDelay(float delay) {
        yield return new WaitForSeconds(delay);

        CleanUp();
    }

    /// <summary>
    /// Objects already removed by DestroyAfterDelay compare equal to null under Unity's overloaded
    /// equality, so the checks skip them.
    /// </summary>
    void CleanUp() {
        for (int i = 0; i < this.carsInScene.Count; i++) {
            CarController car = this.carsInScene[i];
            if (car != null && car.gameObject != null) {
                Destroy(car.gameObject);
            }
        }

        for (int i = 0; i < this.pedosInScene.Count; i++) {
            PedestrianController pedo = this.pedosInScene[i];
            if (pedo != null && pedo.gameObject != null) {
                Destroy(pedo.gameObject);
            }
        }
    }

    /// <summary>
    /// Also runs after CleanUp; an object destroyed by then reads as null and is left alone.
    /// </summary>
    IEnumerator DestroyAfterDelay(GameObject obj, float delay) {
        yield return new WaitForSeconds(delay);

        if (obj != null) {
            Debug.Log("Destroying Background Carnage object after delay");
            Destroy(obj);
        }
    }
	
}
