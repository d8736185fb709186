/*
 * Defines the catalog of vehicle types as string tags with display names, built once into a shared
 * static list of 22 entries. The filtered lists for normal, food and IsRedditType vehicles are
 * derived from that list on first request and then cached. IsFoodType and IsRedditType decide
 * membership by exact, case-sensitive tag matches. Each accessor returns its cached list itself,
 * so a change a caller makes to it is seen by every later caller.
 */
using UnityEngine;
using System.Collections.Generic;

public class Vehicle
{

    /// <summary>
    /// Tags are the keys vehicles are matched by and must stay unique. VehicleSpawnController
    /// indexes a dictionary by tag, where a duplicate would overwrite the earlier entry.
    /// </summary>
    public const string vehicleTypeAmbulance = "Ambulance";
    public const string vehicleTypeATeamVan = "ATeamVan";
    public const string vehicleTypeBus = "Bus";
    public const string vehicleTypeCarGreen = "CarGreen";
    public const string vehicleTypeCarOrange = "CarOrange";
    public const string vehicleTypeCarYellow = "CarYellow";
    public const string vehicleTypeGovernmentBlackCar = "GovernmentBlackCar";
    public const string vehicleTypeHearse = "Hearse";
    public const string vehicleTypeHippieVan = "HippeVan";
    public const string vehicleTypePoliceCar = "PoliceCar";
    public const string vehicleTypeStationWagonGreen = "StationWagonGreen";
    public const string vehicleTypeStationWagonYellow = "StationWagonYellow";
    public const string vehicleTypeTaxi = "Taxi";
    public const string vehicleTypeTruckRed = "TruckRed";
    public const string vehicleTypeTruckBlue = "TruckBlue";
    public const string vehicleTypeVWVan = "VWVan";
    public const string vehicleTypeVWVanGreen = "VWVanGreen";
    public const string vehicleTypeHotdog = "Hotdog";
    public const string vehicleTypeHamburger = "Hamburger";
    public const string vehicleTypeDownVoteLong = "DownvoteLong";
    public const string vehicleTypeDownVoteShort = "DownVoteShort";
    public const string vehicleTypeFerrisCar = "ferrisCar";


    /// <summary>
    /// tag identifies the type. displayName is display text and may repeat: both DownVote tags use
    /// "Down Vote".
    /// </summary>
    public string tag;
    public string displayName;


    //----- Class instantiation
    private static List<Vehicle> allVehicles;
    /// <summary>
    /// Like allVehicles, these stay null until their accessor first runs, and then hold the same
    /// Vehicle instances as the full list.
    /// </summary>
    private static List<Vehicle> allNormalVehicles;
    private static List<Vehicle> allFoodVehicles;
    private static List<Vehicle> allRedditVehicles;

    public Vehicle(string tag, string displayName)
    {
        this.tag = tag;
        this.displayName = displayName;
    }

    /// <summary>
    /// Built on first call. Its order sets the order of the filtered lists and of the spawn buckets
    /// in VehicleSpawnController. It holds 17 ordinary types, then 2 food, 2 IsRedditType and 1
    /// ferrisCar.
    /// </summary>
    public static List<Vehicle> AllVehicles()
    {
        if (allVehicles == null)
        {
            allVehicles = new List<Vehicle>();

            allVehicles.Add(new Vehicle(Vehicle.vehicleTypeAmbulance, Vehicle.vehicleTypeAmbulance));
            allVehicles.Add(new Vehicle(Vehicle.vehicleTypeATeamVan, "A Team Van"));
            allVehicles.Add(new Vehicle(Vehicle.vehicleTypeBus, Vehicle.vehicleTypeBus));
            allVehicles.Add(new Vehicle(Vehicle.vehicleTypeCarGreen, "Green Car"));
            allVehicles.Add(new Vehicle(Vehicle.vehicleTypeCarOrange, "Orange Car"));
            allVehicles.Add(new Vehicle(Vehicle.vehicleTypeCarYellow, "Yellow Car"));
            allVehicles.Add(new Vehicle(Vehicle.vehicleTypeGovernmentBlackCar, "Government Black Car"));
            allVehicles.Add(new Vehicle(Vehicle.vehicleTypeHearse, Vehicle.vehicleTypeHearse));
            allVehicles.Add(new Vehicle(Vehicle.vehicleTypeHippieVan, "Hippie Van"));
            allVehicles.Add(new Vehicle(Vehicle.vehicleTypePoliceCar, "Police Car"));
            allVehicles.Add(new Vehicle(Vehicle.vehicleTypeStationWagonGreen, "Green Station Wagon"));
            allVehicles.Add(new Vehicle(Vehicle.vehicleTypeStationWagonYellow, "Yellow Station Wagon"));
            allVehicles.Add(new Vehicle(Vehicle.vehicleTypeTaxi, Vehicle.vehicleTypeTaxi));
            allVehicles.Add(new Vehicle(Vehicle.vehicleTypeTruckBlue, "Blue Truck"));
            allVehicles.Add(new Vehicle(Vehicle.vehicleTypeTruckRed, "Red Truck"));
            allVehicles.Add(new Vehicle(Vehicle.vehicleTypeVWVan, "VW Van"));
            allVehicles.Add(new Vehicle(Vehicle.vehicleTypeVWVanGreen, "Green Van"));

            allVehicles.Add(new Vehicle(Vehicle.vehicleTypeHotdog, Vehicle.vehicleTypeHotdog));
            allVehicles.Add(new Vehicle(Vehicle.vehicleTypeHamburger, Vehicle.vehicleTypeHamburger));

            allVehicles.Add(new Vehicle(Vehicle.vehicleTypeDownVoteLong, "Down Vote"));
            allVehicles.Add(new Vehicle(Vehicle.vehicleTypeDownVoteShort, "Down Vote"));

            allVehicles.Add(new Vehicle(Vehicle.vehicleTypeFerrisCar, "Ferris"));
        }

        return allVehicles;
    }

    /// <summary>
    /// Keeps every vehicle that is neither food nor IsRedditType, so ferrisCar is included, giving
    /// 18 of the 22 entries. It calls AllVehicles itself, so it works even if the full list was
    /// never requested.
    /// </summary>
    public static List<Vehicle> AllNormalVehicles()
    {
        if (allNormalVehicles == null)
        {
            allNormalVehicles = new List<Vehicle>();

            List<Vehicle> allVehicles = AllVehicles();
            for (int i = 0; i < allVehicles.Count; i++)
            {
                Vehicle vehicle = allVehicles[i];

                if (IsFoodType(vehicle.tag) == false && IsRedditType(vehicle.tag) == false)
                {
                    allNormalVehicles.Add(vehicle);
                }
            }
        }

        return allNormalVehicles;
    }

    /// <summary>
    /// Yields Hotdog then Hamburger, in catalog order.
    /// </summary>
    public static List<Vehicle> AllFoodVehicles()
    {
        if (allFoodVehicles == null)
        {
            allFoodVehicles = new List<Vehicle>();

            List<Vehicle> allVehicles = AllVehicles();
            for (int i = 0; i < allVehicles.Count; i++)
            {
                Vehicle vehicle = allVehicles[i];

                if (IsFoodType(vehicle.tag))
                {
                    allFoodVehicles.Add(vehicle);
                }
            }
        }

        return allFoodVehicles;
    }


    /// <summary>
    /// Yields the two DownVote entries, long before short.
    /// </summary>
    public static List<Vehicle> AllRedditVehicles()
    {
        if (allRedditVehicles == null)
        {
            allRedditVehicles = new List<Vehicle>();

            List<Vehicle> allVehicles = AllVehicles();
            for (int i = 0; i < allVehicles.Count; i++)
            {
                Vehicle vehicle = allVehicles[i];

                if (IsRedditType(vehicle.tag))
                {
                    allRedditVehicles.Add(vehicle);
                }
            }
        }

        return allRedditVehicles;
    }



    /// <summary>
    /// Exact string comparison, so a tag that differs only in case does not match, and a null tag
    /// returns false.
    /// </summary>
    public static bool IsFoodType(string vehicleType)
    {
        return (vehicleType == Vehicle.vehicleTypeHotdog || vehicleType == Vehicle.vehicleTypeHamburger);
    }

    public static bool IsRedditType(string vehicleType)
    {
        return (vehicleType == Vehicle.vehicleTypeDownVoteLong || vehicleType == Vehicle.vehicleTypeDownVoteShort);
    }
}
