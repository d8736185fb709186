/*
 * Spawns running cats from catFab on a timer, and switches the idle-cat display with the cats
 * special ability. SpawnRunningCats polls once a second. Once Time.time passes nextCatSpawnTime,
 * it parents a new cat under this object, sends it along either the left path or the right path in
 * one of two directions, and schedules the next spawn. Turning the ability on or off destroys the
 * running cats still tracked, reschedules from the current time, and shows or hides moreIdleCats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CatHerdController : MonoBehaviour
{
    public GameObject catFab;

    public GameObject moreIdleCats;
    public GameObject defaultIdleCats;

    bool showMoreCats;

    float nextCatSpawnTime;
    float lastCatSpawnTime;
    bool spawnCats = true;

    List<CatController> spawnedCats = new List<CatController>();

    void Start ()
    {
        UpdateForSpecialAbilities(SpecialAbilityManager.instance);

        lastCatSpawnTime = 0;
        UpdateNextCatSpawnTime();
        StartCoroutine(SpawnRunningCats());
	}

    private void OnEnable()
    {
        SpecialAbilityManager.OnSpecialAbilitiesUpdated += OnSpecialAbilitiesUpdated;
    }

    void OnDisable()
    {
        SpecialAbilityManager.OnSpecialAbilitiesUpdated -= OnSpecialAbilitiesUpdated;
    }

    void OnSpecialAbilitiesUpdated(SpecialAbilityManager abilityManager)
    {
        UpdateForSpecialAbilities(abilityManager);
    }

    void UpdateForSpecialAbilities(SpecialAbilityManager abilityManager)
    {
        if (abilityManager.SpecialAbilityEnabled(SpecialAbility.specialAbilityCats))
        {
            SetShowMoreCats(true);
        }
        else
        {
            SetShowMoreCats(false);
        }
    }

    void CleanUp()
    {
        foreach (var cat in spawnedCats)
        {
            // Cats destroy themselves at the end of their path, and destroyed Unity objects
            // compare equal to null, so those entries are skipped.
            if (cat != null && cat.gameObject != null)
            {
                Destroy(cat.gameObject);
            }
        }

        // A fresh list drops every reference, including those to cats that already destroyed
        // themselves.
        spawnedCats = new List<CatController>();
    }

    void SetShowMoreCats(bool showMoreCats)
    {
        this.showMoreCats = showMoreCats;

        CleanUp();

        // Rescheduling here applies the new interval at once, instead of waiting out a delay
        // picked under the old setting.
        UpdateNextCatSpawnTime();

        if (!showMoreCats)
        {
            moreIdleCats.SetActive(false);
        }
        else
        {
            moreIdleCats.SetActive(true);
        }
    }

    void UpdateNextCatSpawnTime()
    {
        nextCatSpawnTime = TimeForNextCat(lastCatSpawnTime);
    }

    /// <summary>
    /// The gap is counted from the current Time.time: 45 to 60 s normally, or 5 to 10 s with the
    /// cats ability. For example, at Time.time 100 with the ability on and a draw of 7, the next
    /// cat is due at 107.
    /// </summary>
    float TimeForNextCat(float lastCatSpawnTime)
    {
        float minTimeToNextOneHour = 45f;
        float maxTimeToNextOneHour = 60f;

        float minTimeToNextTenHour = 5f;
        float maxTimeToNextTenHour = 10f;

        float spawnTime = Time.time;

        if (showMoreCats)
        {
            spawnTime += Random.Range(minTimeToNextTenHour, maxTimeToNextTenHour);
        }
        else
        {
            spawnTime += Random.Range(minTimeToNextOneHour, maxTimeToNextOneHour);
        }

        return spawnTime;
    }

    IEnumerator SpawnRunningCats()
    {
        while (spawnCats)
        {
            // Because of the one-second polling, a cat can appear up to about a second after its
            // scheduled time.
            if (Time.time > nextCatSpawnTime)
            {
                var cat = Instantiate(catFab).GetComponent<CatController>();

                cat.transform.SetParent(transform);
                spawnedCats.Add(cat);

                // Random.value above 0.8 picks the left path, about one cat in five. The rest
                // split evenly between the two right-path directions.
                var left = Random.value > 0.8f;
                if (left)
                {
                    cat.FollowLeftPath();
                }
                else
                {
                    var reverse = Random.value > 0.5f;
                    cat.FollowRightPath(reverse);
                }

                lastCatSpawnTime = Time.time;
                UpdateNextCatSpawnTime();
            }

            yield return new WaitForSeconds(1.0f);
        }
    }
}
