/*
 * Raises a row of cones, one per lane, at this object's z position, keeps it up for duration
 * seconds, then removes it and blocks reuse for rechargeTime seconds. ActivateTrafficBarrier
 * places the cones and schedules DeactivateTrafficBarrier with Invoke. Deactivation either spins
 * and shrinks each cone away, or in bomb mode swaps the cones for staggered explosions plus a
 * short-lived collider, then schedules Recharge. Bomb mode comes from bombsAvailable, which the
 * traffic bombs power-up sets and the unlimited bombcones ability keeps set. Cone animation uses
 * DOTween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
/// <summary>
/// Manages the creation and destruction of the traffic cones
/// </summary>
public class TrafficBarrierController : MonoBehaviour
{
    public GameObject trafficConeFab;
    public GameObject bombFab;
    public GameObject trafficConeSkullSpikesFab;
    public GameObject trafficConeBombColliderFab;
    /// <summary>
    /// Seconds after deactivation before CanActivate is true again.
    /// </summary>
    public float rechargeTime;
    /// <summary>
    /// Seconds the cones stay up before deactivation.
    /// </summary>
    public float duration;
    public float stoppingDistance;

    // State
    bool active;
    bool recharging;

    // Support objects
    WorldGenerator worldGen;
    List<GameObject> cones;
    Color inactiveUIColor;
    Color activeUIColor;

    bool unlimitedBombs;
    /// <summary>
    /// True when the next activation will be a bomb barrier; with unlimitedBombs set it is never
    /// used up.
    /// </summary>
    bool bombsAvailable;
    bool bombMode = false;

    GameObject trafficBombCollider;

	// Use this for initialization
	void Start ()
    {
        worldGen = GameObject.FindGameObjectWithTag("World").GetComponent<WorldGenerator>();

        inactiveUIColor = new Color(1, 1, 1, 0.5f);
        activeUIColor = new Color(1, 1, 1, 1);

        UpdateUI();
    }

    void OnEnable ()
    {
        PowerUpController.OnPowerUpStarted += OnPowerUpStarted;
        PowerUpController.OnPowerUpEnded += OnPowerUpEnded;
        SpecialAbilityManager.OnSpecialAbilitiesUpdated += OnSpecialAbilitiesUpdated;
    }

    void OnDisable ()
    {
        PowerUpController.OnPowerUpStarted -= OnPowerUpStarted;
        PowerUpController.OnPowerUpEnded -= OnPowerUpEnded;
        SpecialAbilityManager.OnSpecialAbilitiesUpdated -= OnSpecialAbilitiesUpdated;
    }

    void OnSpecialAbilitiesUpdated (SpecialAbilityManager abilityManager)
    {
        unlimitedBombs = abilityManager.SpecialAbilityEnabled(SpecialAbility.specialAbilityUnlimitedBombcones);
        // Resets bomb availability to the ability state, so with the ability off this also clears
        // a bomb granted by the power-up.
        bombsAvailable = unlimitedBombs;
    }

    void OnPowerUpStarted (PowerUp powerUp)
    {
        if(powerUp == PowerUp.trafficBombs)
        {
            bombsAvailable = true;
            // Clears any recharge so the bomb barrier can be used at once.
            Recharge();
        }
    }

    void OnPowerUpEnded (PowerUp powerUp)
    {
    }

    void SetBombMode (bool bombMode)
    {
        this.bombMode = bombMode;
    }

    public bool TrafficBarrierActive ()
    {
        return active;
    }

    public bool CanActivate ()
    {
        // Example: with duration 2 and rechargeTime 5, this is false for 7 seconds after
        // activation.
        return !active && !recharging;
    }

    void UpdateUI ()
    {
    }

    public void ActivateTrafficBarrier ()
    {
        // The bomb is used up at activation, not at detonation.
        if(bombsAvailable)
        {
            SetBombMode(true);
            if(!unlimitedBombs)
            {
                bombsAvailable = false;
            }
        }

        SoundEffectsController.instance.PlayTrafficConePop();

        active = true;

        // Deactivation is scheduled before the cones exist, but it runs on a later frame, so the
        // list below is filled by then.
        Invoke("DeactivateTrafficBarrier", duration);

        int numLanes = worldGen.numLanes;

        cones = new List<GameObject>();

        for (int i = 0; i < numLanes; i++)
        {
            GameObject fabToUse = null;
            // The bomb prefab takes priority over the skull-spikes ability, which takes priority
            // over the plain cone.
            if(bombMode)
            {
                fabToUse = bombFab;
            }
            else if (SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityTrafficConesSkullSpikes)) {
                fabToUse = trafficConeSkullSpikesFab;
            } else
            {
                fabToUse = trafficConeFab;
            }

            GameObject cone = Instantiate(fabToUse);

            float x = worldGen.CenterXForLane(i);
            Vector3 pos = cone.transform.position;
            pos.x = x;
            // Cones line up across the lanes at this controller's z, on the ground plane.
            pos.z = transform.position.z;
            pos.y = 0;
            cone.transform.position = pos;

            GameObject smokePuff = Instantiate(PrefabFetcher.instance.smokePuffTrafficCone);

            smokePuff.transform.SetParent(cone.transform);
            // Parented and zeroed so the puff sits at the cone's origin.
            smokePuff.transform.localPosition = new Vector3(0, 0, 0);

            cones.Add(cone);
        }

        UpdateUI();
    }

    public void DeactivateTrafficBarrier()
    {
        SoundEffectsController.instance.PlayTrafficConePop();

        active = false;

        if(bombMode)
        {
            Camera.main.GetComponent<CameraShake>().DoLargeShake();
        }

        for (int i = 0; i < cones.Count; i++)
        {
            GameObject cone = cones[i];


            if(bombMode)
            {
                // The position is passed as a Vector3 value, so the delayed explosion still knows
                // where the cone stood after it is destroyed below.
                StartCoroutine(BombSpawnDelay(cone.transform.position));
            }

            if (bombMode)
            {
                Destroy(cone);
            } else
            {
                // 1080 degrees is three full turns in 0.3 s; FastBeyond360 lets DOTween rotate
                // past 360 instead of taking the shortest path.
                cone.transform.DORotate(new Vector3(0, 1080, 0), 0.3f, RotateMode.FastBeyond360);

                // Shrinking starts 0.1 s in and ends at 0.2 s, when the callback puffs smoke at
                // the cone and destroys it.
                cone.transform.DOScale(new Vector3(0.2f, 0.2f, 0.2f), 0.1f).SetDelay(0.1f).OnComplete(() =>
                {
                    GameObject smokePuff = Instantiate(PrefabFetcher.instance.smokePuffTrafficCone);
                    smokePuff.transform.position = cone.transform.position;

                    Destroy(cone);
                }
                );

            }

        }

        // Recharging starts only at deactivation, so the recharge clock follows the full duration.
        recharging = true;

        Invoke("Recharge", rechargeTime);

        if (bombMode)
        {
            SoundEffectsController.instance.PlayTrafficBombExplosion();
            trafficBombCollider = Instantiate(trafficConeBombColliderFab);

            // The blast collider lives for 0.2 s.
            StartCoroutine(DestroyBombCollider(0.2f));

            // bombMode is cleared last because the loop and the collider step above both test it.
            SetBombMode(false);
        }
    }


    IEnumerator BombSpawnDelay(Vector3 conePosition)
    {

        // A random 0 to 0.15 s delay staggers the lane explosions.
        var BombDelay = Random.Range(0.0f, 0.15f);

        yield return new WaitForSeconds(BombDelay);

        GameObject explosion = Instantiate(PrefabFetcher.instance.trafficBombExplosion);
        explosion.transform.position = conePosition;
    }

    IEnumerator DestroyBombCollider(float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(trafficBombCollider);
    }

    private void Recharge()
    {
        recharging = false;
        UpdateUI();
    }
}
