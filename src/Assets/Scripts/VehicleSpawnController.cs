/*
 * Picks a random vehicle type for spawning by weighted draw. Each SpawnVehicle call recomputes a
 * weight per tag from the enabled special abilities, then normalizes the weights into consecutive
 * [min, max) slices of 0 to 1. It returns the catalog Vehicle whose slice holds Random.value.
 * Start must have run first, since it loads the catalog and builds the tag dictionary and the
 * weight table used here.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class VehicleSpawnController : MonoBehaviour
{
    public static VehicleSpawnController instance;

    private List<Vehicle> allVehicles;
    private Dictionary<string, Vehicle> allVehiclesDictionary;
    private Dictionary<string, float> probabilities;
    private List<ProbabilityBucket> buckets;

    /// <summary>
    /// A second instance destroys only its own component, leaving its GameObject in place. The
    /// first instance persists across scene loads.
    /// </summary>
    private void Awake()
    {
        // Singelton Setup
        if (instance != null)
        {
            Destroy(this);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
    }

    void Start()
    {
        allVehicles = Vehicle.AllVehicles();

        //create a dictionary
        allVehiclesDictionary = new Dictionary<string, Vehicle>();
        for (int i = 0; i < allVehicles.Count; i++)
        {
            Vehicle vehicle = allVehicles[i];
            allVehiclesDictionary[vehicle.tag] = vehicle;
        }

        probabilities = new Dictionary<string, float>();
    }

    /// <summary>
    /// Random.value can be exactly 1, which no [min, max) slice contains, so the second loop takes
    /// the last slice with nonzero width. Zero-weight slices have min equal to max and can never
    /// win.
    /// </summary>
    public Vehicle SpawnVehicle(float time, List<string> collectionHistory, List<string> sessionHistory, bool nightTime)
    {
        UpdateProbabilities(time, collectionHistory, sessionHistory, nightTime);

        float rval = Random.value; // between 0 and 1

        //find which bucket
        string winner = null;
        for (int i = 0; winner == null && i < buckets.Count; i++)
        {
            ProbabilityBucket bucket = buckets[i];
            if (bucket.min <= rval && rval < bucket.max)
            {
                winner = bucket.identifier;
            }
        }

        //a value of exactly 1 falls past the last bucket, use the last non-empty one
        for (int i = buckets.Count - 1; winner == null && i >= 0; i--)
        {
            if (buckets[i].max > buckets[i].min)
            {
                winner = buckets[i].identifier;
            }
        }

        //return a vehicle
        return allVehiclesDictionary[winner];
    }

    /// <summary>
    /// The time, history and nightTime arguments do not affect the result. The weight is 1 or 0,
    /// and the abilities are checked in the order food, IsRedditType, ferris, so only the first one
    /// enabled counts. With none enabled, each of the 17 ordinary types gets 1.
    /// </summary>
    private float ProbabilityOfVehicle(string vehicleType, float time, List<string> collectionHistory, List<string> sessionHistory, bool nightTime)
    {
        float prob = 0;
        bool foodCars = SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityFoodCars);
        bool redditCars = SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityRedditTheme);
        bool ferrisCars = SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityFerris);

        if (foodCars)
        {
            if (Vehicle.IsFoodType(vehicleType))
            {
                prob = 1;
            }
        }
        else if (redditCars)
        {
            if (Vehicle.IsRedditType(vehicleType))
            {
                prob = 1;
            }
        }
        else if (ferrisCars)
        {
            if (vehicleType == Vehicle.vehicleTypeFerrisCar)
            {
                prob = 1;
            }
        }
        else
        {
            if (Vehicle.IsFoodType(vehicleType) == false && Vehicle.IsRedditType(vehicleType) == false && vehicleType != Vehicle.vehicleTypeFerrisCar)
            {
                prob = 1;
            }
        }

        return prob;
    }

    /// <summary>
    /// Example with food cars enabled: only Hotdog and Hamburger weigh 1, for a total of 2. Every
    /// earlier slice is [0,0), Hotdog gets [0,0.5), Hamburger [0.5,1) and the later ones [1,1).
    /// With no abilities, each of the 17 ordinary slices is 1/17 ≈ 0.0588 wide.
    /// </summary>
    private void UpdateProbabilities(float time, List<string> collectionHistory, List<string> sessionHistory, bool nightTime)
    {
        //update probabilities
        for (int i = 0; i < allVehicles.Count; i++)
        {
            Vehicle vehicle = allVehicles[i];
            float prob = ProbabilityOfVehicle(vehicle.tag, time, collectionHistory, sessionHistory, nightTime);
            probabilities[vehicle.tag] = prob;
        }

        //update range from 0-1
        float cumulative = CumulativeProb();

        //pick random
        buckets = new List<ProbabilityBucket>();
        float min = 0;
        float max = 0;
        for (int i = 0; i < allVehicles.Count; i++)
        {
            Vehicle vehicle = allVehicles[i];
            float prob = probabilities[vehicle.tag] / cumulative;//equal probability since we are picking one of them

            ProbabilityBucket bucket = new ProbabilityBucket();
            bucket.identifier = vehicle.tag;

            min = max;
            max = min + prob;
            bucket.min = min;
            bucket.max = max;

            buckets.Add(bucket);
        }
    }

    /// <summary>
    /// Sums every entry in the table. UpdateProbabilities rewrites every tag on each call, so the
    /// total equals the number of tags with weight 1.
    /// </summary>
    private float CumulativeProb()
    {
        float cumulative = 0;
        var values = new List<float>();
        values.AddRange(probabilities.Values);
        for (int i = 0; i < values.Count; i++)
        {
            cumulative += values[i];
        }
        return cumulative;
    }
}
