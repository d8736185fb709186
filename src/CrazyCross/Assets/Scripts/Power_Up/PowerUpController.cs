/*
 * Controls when and where collectible power-ups and score pickups appear in the lanes, and reports
 * their lifecycle through static events. SpawnPowerUpAfterDelay and SpawnPickUpAfterDelay schedule
 * a spawn after a random delay with Invoke, and the item is placed in a lane at the player's z.
 * PlayerController events drive collection: a collected power-up becomes active, raises
 * OnPowerUpStarted, and later raises OnPowerUpEnded through PowerUpFinished, which schedules the
 * next power-up. A collected score pickup raises OnScorePickUpCollected and schedules the next
 * pickup. CleanUp sets gameOver, which stops later spawns, and ends any active power-up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Holds the points a score pickup is worth. SpawnPickUp sets amount, and OnScorePickUpCollected
/// passes the object to listeners.
/// </summary>
public class ScorePickUp {
    public int amount;
}

public class PowerUpController : MonoBehaviour {
    /// <summary>
    /// Power-up prefabs are chosen through ObjectForPowerUp. Score pickups use coinsPickUpFab, and
    /// also drunkPowerUpFab when booze counts as points.
    /// </summary>
    public GameObject drunkPowerUpFab;
    public GameObject hellPowerUpFab;
    public GameObject trafficBombsPowerUpFab;
    public GameObject giantPowerUpFab;
    public GameObject airstrikePowerUpFab;
    public GameObject ufoPowerUpFab;
    public GameObject coinsPickUpFab;

    public delegate void PowerUpDelegate(PowerUp powerUp);

    /// <summary>
    /// Every raise in this class first checks for null, because a C# event with no subscribers is
    /// null.
    /// </summary>
    public static event PowerUpDelegate OnPowerUpStarted;

    public static event PowerUpDelegate OnPowerUpEnded;

    public delegate void ScorePickUpDelegate(ScorePickUp pickUp, Vector3 pickUpPosition);

    public static event ScorePickUpDelegate OnScorePickUpCollected;

    /// <summary>
    /// Set when a spawn is scheduled and cleared when it runs, so repeated schedule calls before
    /// then create only one Invoke.
    /// </summary>
    private bool waitingToSpawnPowerUp;

    private bool waitingToSpawnPickUp;

    /// <summary>
    /// Set only by CleanUp and never reset in this class. After that, scheduled spawns and
    /// PowerUpFinished return early.
    /// </summary>
    private bool gameOver;

    /// <summary>
    /// activePowerUp is the one the player collected and is using. availablePowerUp is the one on
    /// the field waiting to be collected, and availablePowerUpGameObject is its instance.
    /// </summary>
    private PowerUp activePowerUp;
    private PowerUp availablePowerUp;
    private GameObject availablePowerUpGameObject;

    private ScorePickUp availableScorePickup;
    private GameObject availableScorePickupGameObject;

    /// <summary>
    /// All values are seconds. A power-up appears 30 to 45 s after scheduling, an uncollected one
    /// vanishes 5 s after appearing, and a timed one lasts 10 s once collected.
    /// </summary>
    private float minPowerupInterval = 30;
    private float maxPowerupInterval = 45;
    private float powerUpExpireTime = 5;
    private float powerUpDuration = 10;

    /// <summary>
    /// A score pickup appears 5 to 20 s after it is scheduled.
    /// </summary>
    private float minPickupInterval = 5;
    private float maxPickupInterval = 20;

    private WorldGenerator worldGenerator;
    private PlayerController playerController;

    // Lifecycle

    void Start() {
        // Both lookups throw if no object with the tag exists or if it lacks the component.
        worldGenerator = GameObject.FindGameObjectWithTag("World").GetComponent<WorldGenerator>();
        playerController = GameObject.FindGameObjectWithTag("CrossGuard").GetComponent<PlayerController>();
    }

    void OnEnable() {
        PlayerController.PlayerDidUseTrafficCones += PlayerDidUseTrafficCones;
        PlayerController.PlayerDidPickUpPowerUp += PlayerDidPickUpPowerUp;
        PlayerController.PlayerDidPickUpCoinsPickUp += PlayerDidPickUpCoinsPickUp;
    }

    void OnDisable() {
        PlayerController.PlayerDidUseTrafficCones -= PlayerDidUseTrafficCones;
        PlayerController.PlayerDidPickUpPowerUp -= PlayerDidPickUpPowerUp;
        PlayerController.PlayerDidPickUpCoinsPickUp -= PlayerDidPickUpCoinsPickUp;
    }


    // Spawning

    public void SpawnPowerUpAfterDelay() {
        if (waitingToSpawnPowerUp) {
            return;
        }

        waitingToSpawnPowerUp = true;

        // Random.Range with float arguments can return any value from 30 to 45, both ends
        // included.
        float delay = UnityEngine.Random.Range(minPowerupInterval, maxPowerupInterval);
        // Invoke looks up the method by name, so renaming SpawnPowerUp means changing this string.
        // The returned PowerUp is discarded on this path.
        Invoke("SpawnPowerUp", delay);
    }

    public void SpawnPickUpAfterDelay() {
        if (waitingToSpawnPickUp) {
            return;
        }

        waitingToSpawnPickUp = true;

        float delay = UnityEngine.Random.Range(minPickupInterval, maxPickupInterval);
        Invoke("SpawnPickUp", delay);
    }


    PowerUp SpawnPowerUp() {
        // Returns before clearing waitingToSpawnPowerUp, so after game over later schedule calls
        // also return early.
        if (gameOver) {
            return PowerUp.none;
        }

        waitingToSpawnPowerUp = false;

        SoundEffectsController.instance.PlayPowerUpAppear();

        // The randomizer's pick is cast to int and then back to PowerUp.
        PowerUp powerUp = (PowerUp)((int)PowerUpWeights().PickElement());

        availablePowerUp = powerUp;

        GameObject powerUpObject = Instantiate(ObjectForPowerUp(powerUp));
        powerUpObject.tag = "PowerUp";

        powerUpObject.RotateWithSpeed(new Vector3(0, 45, 0));

        // Power-ups go to the lane whose centre is furthest from the player, at the player's z and
        // 1 unit up.
        int laneIdx = FurthestLaneForNextItem();
        float centerX = worldGenerator.CenterXForLane(laneIdx);

        Vector3 pos = powerUpObject.transform.position;
        pos.z = playerController.transform.position.z;
        pos.x = centerX;
        pos.y = 1;

        powerUpObject.transform.position = pos;

        GameObject smokePuff = Instantiate(PrefabFetcher.instance.smokePuffPowerUp);
        smokePuff.transform.position = pos;

        // Bomb cones stay until collected. Any other power-up gets an expiry, and if it is
        // collected first, availablePowerUp is none by then, so PowerUpExpired does nothing.
        if (powerUp != PowerUp.trafficBombs) {
            Invoke("PowerUpExpired", powerUpExpireTime);
        }

        availablePowerUp = powerUp;
        availablePowerUpGameObject = powerUpObject;

        return powerUp;
    }

    WeightedRandomizer PowerUpWeights() {
        bool pointsForBooze = SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityBoozeIsPoints);
        bool boozeCommon = SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityBoozeCommon);
        bool giantCommon = SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityGiantCommon);
        bool abductionCommon = SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityAbductionCommon);
        bool airstrikeCommon = SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityAirStrikeCommon);
        bool hellCommon = SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityHellCommon);
        bool alwaysAirStrikes = SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityAlwaysAirstrikes);
        return PowerUpWeights(pointsForBooze, boozeCommon, giantCommon, abductionCommon, airstrikeCommon, hellCommon, alwaysAirStrikes);
    }

    /// <summary>
    /// Every power-up starts at weight 1. Only the first true flag in the chain applies, so
    /// booze-common and giant-common together triple only drunk. pointsForBooze sets drunk to 0 and
    /// overrides every common flag below it. alwaysAirStrikes is checked on its own and sets air
    /// strike to 100000, against a total of 100005 when the other five stay at 1.
    /// </summary>
    WeightedRandomizer PowerUpWeights(bool pointsForBooze, bool boozeCommon, bool giantCommon, 
        bool abductionCommon, bool airstrikeCommon, bool hellCommon, bool alwaysAirStrikes) {
        WeightedRandomizer randomizer = new WeightedRandomizer();

        float giantWeight = 1f;
        float drunkWeight = 1f;
        float bombConesWeight = 1f;
        float hellWeight = 1f;
        float airStrikeWeight = 1f;
        float abductionWeight = 1f;
        
        if (pointsForBooze) {
            drunkWeight = 0;
        }
        else if (boozeCommon) {
            drunkWeight *= 3;
        }
        else if (giantCommon) {
            giantWeight *= 3;
        }
        else if (abductionCommon) {
            abductionWeight *= 3;
        }
        else if (airstrikeCommon) {
            airStrikeWeight *= 3;
        }
        else if (hellCommon) {
            hellWeight *= 3;
        }

        if (alwaysAirStrikes) {
            airStrikeWeight = 100000;
        }

        randomizer.SetWeightForElement(PowerUp.giant, giantWeight);
        randomizer.SetWeightForElement(PowerUp.drunk, drunkWeight);
        randomizer.SetWeightForElement(PowerUp.trafficBombs, bombConesWeight);
        randomizer.SetWeightForElement(PowerUp.hell, hellWeight);
        randomizer.SetWeightForElement(PowerUp.airStrike, airStrikeWeight);
        randomizer.SetWeightForElement(PowerUp.abduction, abductionWeight);

        return randomizer;
    }

    ScorePickUp SpawnPickUp() {
        if (gameOver) {
            return null;
        }

        waitingToSpawnPickUp = false;

        ScorePickUp pickUp = new ScorePickUp();
        // A pickup is worth 100 points, or 200 with the coin-double ability.
        int basePoints = 100;
        int amount = basePoints;
        if (SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityCoinPickupDouble)) {
            amount = basePoints * 2;
        }

        pickUp.amount = amount;

        // With booze as points, the drunk prefab joins the list as a second look for the same
        // score pickup; its tag and amount do not change.
        List<GameObject> pickUpFabs = new List<GameObject> { coinsPickUpFab };
        if (SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityBoozeIsPoints)) {
            pickUpFabs.Add(drunkPowerUpFab);
        }

        GameObject fabToUse = pickUpFabs.PickRandom();

        GameObject pickUpObject = Instantiate(fabToUse);
        pickUpObject.tag = "CoinPickUp";

        pickUpObject.RotateWithSpeed(new Vector3(0, 45, 0));

        // Score pickups go to the nearest lane other than the player's own, whereas power-ups go
        // to the furthest.
        int laneIdx = ClosestLaneForNextItem();
        float centerX = worldGenerator.CenterXForLane(laneIdx);

        Vector3 pos = pickUpObject.transform.position;
        pos.z = playerController.transform.position.z;
        pos.x = centerX;
        pos.y = 1;

        pickUpObject.transform.position = pos;

        GameObject smokePuff = Instantiate(PrefabFetcher.instance.smokePuffPowerUp);
        smokePuff.transform.position = pos;

        availableScorePickup = pickUp;
        availableScorePickupGameObject = pickUpObject;

        return pickUp;
    }

    /// <summary>
    /// Marks the lane holding the field item with float.MinValue so it cannot win. The power-up
    /// object's lane takes precedence, and the score pickup's lane is only checked when no power-up
    /// object exists. Starting at distance 0 with a strict &gt; means ties keep the lower index,
    /// and lane 0 is returned when nothing beats 0. Example: player x = 0 and centres -2, 0, 2 give
    /// distances 2, 0, 2, so lane 0 wins.
    /// </summary>
    int FurthestLaneForNextItem() {
        float furthestDistance = 0;
        int furthestLane = 0;

        for (int i = 0; i < worldGenerator.numLanes; ++i) {
            var dist = Mathf.Abs(playerController.transform.position.x - worldGenerator.CenterXForLane(i));

            if (availablePowerUpGameObject != null) {
                if (worldGenerator.GetLaneContainingX(availablePowerUpGameObject.transform.position.x) == i) {
                    dist = float.MinValue;
                }
            }
            else if (availableScorePickup != null) {
                if (worldGenerator.GetLaneContainingX(availableScorePickupGameObject.transform.position.x) == i) {
                    dist = float.MinValue;
                }
            }

            if (dist > furthestDistance) {
                furthestDistance = dist;
                furthestLane = i;
            }
        }

        return furthestLane;
    }

    /// <summary>
    /// Excluded lanes get float.MaxValue. With the strict &lt; against a start of MaxValue, lane 0
    /// is returned only if every lane is excluded. Example: with centres -2, 0, 2 and the player at
    /// x = 0.1 in lane 1, lane 1 is excluded and distances 2.1 and 1.9 pick lane 2.
    /// </summary>
    int ClosestLaneForNextItem() {
        float closestDistance = float.MaxValue;
        int closestLane = 0;

        for (int i = 0; i < worldGenerator.numLanes; ++i) {
            var dist = Mathf.Abs(playerController.transform.position.x - worldGenerator.CenterXForLane(i));

            var playerLane = worldGenerator.GetLaneContainingX(playerController.transform.position.x);
            if (playerLane == i) {
                dist = float.MaxValue;
            }

            if (availablePowerUpGameObject != null) {
                if (worldGenerator.GetLaneContainingX(availablePowerUpGameObject.transform.position.x) == i) {
                    dist = float.MaxValue;
                }
            }
            else if (availableScorePickup != null) {
                if (worldGenerator.GetLaneContainingX(availableScorePickupGameObject.transform.position.x) == i) {
                    dist = float.MaxValue;
                }
            }

            if (dist < closestDistance) {
                closestDistance = dist;
                closestLane = i;
            }
        }

        return closestLane;
    }

    GameObject ObjectForPowerUp(PowerUp powerUp) {
        // The map is rebuilt on each call. PowerUp.none, or any value without an entry, throws
        // KeyNotFoundException.
        Dictionary<PowerUp, GameObject> powerUpObjects = new Dictionary<PowerUp, GameObject>
        {
            {PowerUp.drunk, drunkPowerUpFab},
            {PowerUp.hell, hellPowerUpFab},
            {PowerUp.giant, giantPowerUpFab},
            {PowerUp.trafficBombs, trafficBombsPowerUpFab},
            {PowerUp.airStrike, airstrikePowerUpFab},
            {PowerUp.abduction, ufoPowerUpFab}
        };

        return powerUpObjects[powerUp];
    }

    /// <summary>
    /// Runs from the Invoke in SpawnPowerUp. If the power-up was already collected,
    /// availablePowerUp is none and this does nothing; otherwise the item is removed with a smoke
    /// puff and the next spawn is scheduled.
    /// </summary>
    void PowerUpExpired() {
        if (availablePowerUp != PowerUp.none) {
            var smokePuff = Instantiate(PrefabFetcher.instance.smokePuffPowerUp);
            smokePuff.transform.position = availablePowerUpGameObject.transform.position;

            availablePowerUp = PowerUp.none;

            Destroy(availablePowerUpGameObject);
            availablePowerUpGameObject = null;

            SpawnPowerUpAfterDelay();
        }
    }

    /// <summary>
    /// Leaves pending Invokes in place. SpawnPowerUp, SpawnPickUp and PowerUpFinished return on
    /// gameOver, and PowerUpExpired finds availablePowerUp already cleared.
    /// </summary>
    public void CleanUp() {
        gameOver = true;

        // Listeners hear the active power-up end before it is cleared.
        if (OnPowerUpEnded != null && activePowerUp != PowerUp.none) {
            OnPowerUpEnded(activePowerUp);
        }

        activePowerUp = PowerUp.none;

        availablePowerUp = PowerUp.none;

        if (availablePowerUpGameObject != null) {
            Destroy(availablePowerUpGameObject);
        }

        if (availableScorePickupGameObject != null) {
            Destroy(availableScorePickupGameObject);
        }
    }

    /// <summary>
    /// Ends the active power-up, then schedules the next spawn. After game over it does neither.
    /// </summary>
    void PowerUpFinished() {
        if (gameOver) {
            return;
        }

        if (OnPowerUpEnded != null) {
            OnPowerUpEnded(activePowerUp);
        }

        activePowerUp = PowerUp.none;

        SpawnPowerUpAfterDelay();
    }

    // Event callbacks

    void PlayerDidPickUpPowerUp() {
        // Expects a power-up object on the field; its position is read for the effect before it is
        // destroyed.
        SoundEffectsController.instance.PlayPowerUpPickUp();

        Camera.main.GetComponent<CameraShake>().DoSmallShake();

        var smokePuff = Instantiate(PrefabFetcher.instance.powerUpPickupEffect);
        smokePuff.transform.position = availablePowerUpGameObject.transform.position;

        Destroy(availablePowerUpGameObject);

        activePowerUp = availablePowerUp;
        availablePowerUp = PowerUp.none;

        // Power-ups other than bomb cones, air strike and abduction end after powerUpDuration, 10
        // s. Bomb cones end when the player uses the cones.
        if (activePowerUp != PowerUp.trafficBombs && activePowerUp != PowerUp.airStrike && activePowerUp != PowerUp.abduction) {
            Invoke("PowerUpFinished", powerUpDuration);
        }

        if (OnPowerUpStarted != null) {
            OnPowerUpStarted(activePowerUp);
        }

        // Air strike and abduction end right after they start, so listeners get start and end in
        // the same call and the next spawn is scheduled at once.
        if (activePowerUp == PowerUp.airStrike || activePowerUp == PowerUp.abduction) {
            PowerUpFinished();
        }
    }

    void PlayerDidUseTrafficCones() {
        // Ends the power-up only if bomb cones are the active one.
        if (activePowerUp == PowerUp.trafficBombs) {
            PowerUpFinished();
        }
    }

    void PlayerDidPickUpCoinsPickUp() {
        // Raised before the object is destroyed, so listeners get its position and the ScorePickUp
        // with its amount.
        if (OnScorePickUpCollected != null) {
            OnScorePickUpCollected(availableScorePickup, availableScorePickupGameObject.transform.position);
        }

        SoundEffectsController.instance.PlayCoinPickUp();

        var smokePuff = Instantiate(PrefabFetcher.instance.powerUpPickupEffect);
        smokePuff.transform.position = availableScorePickupGameObject.transform.position;

        Destroy(availableScorePickupGameObject);

        availableScorePickup = null;
        availableScorePickupGameObject = null;

        // Schedules the next score pickup only after this one is cleared.
        SpawnPickUpAfterDelay();
    }
}
