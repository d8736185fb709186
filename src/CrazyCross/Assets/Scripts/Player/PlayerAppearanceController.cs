/*
 * Dresses the player model in one of several costumes by switching child meshes of PlayerModel on
 * and off and giving each shown mesh its costume's material. Awake looks up all the parts by name,
 * sets the fixed materials of the bazooka, stop sign, wings and halo, and hides the angel parts.
 * Start, and every OnSpecialAbilitiesUpdated event after it, turns the enabled special abilities
 * into one costume name for SetAppearance. SetAppearance hides every costume part, then shows and
 * paints only the parts the chosen costume needs. The AppearanceUpdate coroutine can instead cycle
 * through all appearances or apply test_appearance, checking about once per second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerAppearanceController : MonoBehaviour
{
    /// <summary>
    /// Child objects of PlayerModel, filled by InitializeProperties in Awake. Each named child must
    /// exist, because a failed lookup throws while Awake is running.
    /// </summary>
    private GameObject body;
    private GameObject bodySleeveless;
    private GameObject beltBuckle;
    private GameObject cape;
    private GameObject cheerleaderHairCut;
    private GameObject chefsHat;
    private GameObject crown;
    private GameObject daveCrocketHat;
    private GameObject elvisHair;
    private GameObject greekHat;
    private GameObject hairRegular;
    private GameObject knightHelmet;
    private GameObject lumberJackBeanie;
    private GameObject skirt;
    private GameObject topHat;
    /// <summary>
    /// Bazooka, stop sign, halo and wings are not in DeactivateAll's list, so costume changes never
    /// touch them; only SetShowAsAngel shows or hides the angel parts.
    /// </summary>
    private GameObject bazooka;
    private GameObject stopSign;
    private GameObject halo;
    private GameObject angelWings;

    /// <summary>
    /// Read by AppearanceUpdate on each pass. When test_CycleAppearance is true it steps through
    /// every appearance. A non-null test_appearance that names a known appearance is applied
    /// whenever it differs from the current one.
    /// </summary>
    public bool test_CycleAppearance = false;
    public string test_appearance = null;

    /// <summary>
    /// Inspector-assigned materials, grouped by costume. Several costumes share a mesh such as
    /// skirt, cape or bodySleeveless, so SetAppearance sets the material again each time a costume
    /// is applied.
    /// </summary>
    public Material normalBodyMaterial;
    public Material beltBuckleMaterial;
    public Material normalHairMaterial;

    public Material cheerleaderBodyMaterial;
    public Material cheerleaderHairMaterial;
    public Material cheerleaderSkirtMaterial;

    public Material chefHatMaterial;
    public Material chefSleevelessBodyMaterial;

    public Material elvisCapeMaterial;
    public Material elvisHairMaterial;
    public Material elvisSleevelessBodyMaterial;

    public Material greekHatMaterial;
    public Material greekSkirtMaterial;
    public Material greekSleevelessBodyMaterial;

    public Material knightSleevelessBodyMaterial;
    public Material knightCapeMaterial;
    public Material knightHelmetMaterial;
    public Material knightSkirtMaterial;

    public Material daveyCrockettHatMaterial;
    public Material daveyCrockettSleevelessBodyMaterial;

    public Material lumberJackBeanieMaterial;
    public Material lumberJackBodyMaterial;

    public Material monopolySleevelessBodyMaterial;
    public Material monopolyTopHatMaterial;

    public Material kingCrownMaterial;
    public Material kingCapeMaterial;
    public Material kingSleevelessBodyMaterial;

    public Material bazookaMaterial;
    public Material stopSignMaterial;

    public Material wingsMaterial;
    public Material haloMaterial;


    private Transform playerModel;
    /// <summary>
    /// Last value passed to SetAppearance. It is null until the first call, and AppearanceUpdate
    /// uses that null to start cycling at the first entry.
    /// </summary>
    private string currentAppearance;
    private bool showAsAngel;

    // Gameobject setup lifecycle

    void Awake() {
        // Must run before the SetMaterial calls below, because they use the fields it fills.
        InitializeProperties();

        // These materials are set only once, here, because SetAppearance never repaints these
        // parts.
        SetMaterial(bazooka, bazookaMaterial);
        SetMaterial(stopSign, stopSignMaterial);
        
        SetMaterial(angelWings, wingsMaterial);
        SetMaterial(halo, haloMaterial);

        // Starts with wings and halo hidden, whatever the costume.
        SetShowAsAngel(false);
    }

    void Start() {
        // Applies the costume for the current abilities once at start, without waiting for an
        // update event.
        UpdateAppearanceFromSpecialAbilities(SpecialAbilityManager.instance);
    }

    void OnEnable() {
        // Paired with the unsubscribe in OnDisable, so a disabled or destroyed controller stops
        // reacting to ability updates.
        SpecialAbilityManager.OnSpecialAbilitiesUpdated += UpdateAppearanceFromSpecialAbilities;
    }

    void OnDisable() {
        SpecialAbilityManager.OnSpecialAbilitiesUpdated -= UpdateAppearanceFromSpecialAbilities;
    }


    // Special ability based appearance

    void UpdateAppearanceFromSpecialAbilities(SpecialAbilityManager specialAbilitiesManager) {
        // Defaults to normal when no costume ability is on. The else-if chain means that when
        // several are on, the earliest in this order wins: for example, lumberjack and king both
        // on gives lumberjack.
        string appearance = PlayerAppearance.normal;

        if (specialAbilitiesManager.SpecialAbilityEnabled(SpecialAbility.specialAbilityLumberjackCostume)) {
            appearance = PlayerAppearance.lumberjack;
        }
        else if (specialAbilitiesManager.SpecialAbilityEnabled(SpecialAbility.specialAbilityGreekCostume)) {
            appearance = PlayerAppearance.greek;
        }
        else if (specialAbilitiesManager.SpecialAbilityEnabled(SpecialAbility.specialAbilityChefCostume)) {
            appearance = PlayerAppearance.chef;
        }
        else if (specialAbilitiesManager.SpecialAbilityEnabled(SpecialAbility.specialAbilityKnightCostume)) {
            appearance = PlayerAppearance.knight;
        }
        else if (specialAbilitiesManager.SpecialAbilityEnabled(SpecialAbility.specialAbilityCheerleaderCostume)) {
            appearance = PlayerAppearance.cheerleader;
        }
        else if (specialAbilitiesManager.SpecialAbilityEnabled(SpecialAbility.specialAbilityKingCostume)) {
            appearance = PlayerAppearance.king;
        }
        else if (specialAbilitiesManager.SpecialAbilityEnabled(SpecialAbility.specialAbilityElvisCostume)) {
            appearance = PlayerAppearance.elvis;
        }
        else if (specialAbilitiesManager.SpecialAbilityEnabled(SpecialAbility.specialAbilityMrMonopolyCostume)) {
            appearance = PlayerAppearance.monopoly;
        }
        else if (specialAbilitiesManager.SpecialAbilityEnabled(SpecialAbility.specialAbilityDaveyCrockettCostume)) {
            appearance = PlayerAppearance.daveyCrockett;
        }

        SetAppearance(appearance);
    }


    IEnumerator AppearanceUpdate() {
        while (true) {
            List<string> allAppearances = PlayerAppearance.AllAppearances;
            if (test_CycleAppearance) {
                if (currentAppearance == null) {
                    SetAppearance(allAppearances[0]);
                }
                else {
                    // IndexOf gives -1 for a value not in the list, so (-1 + 1) % Count restarts
                    // at 0. With n entries, the last index n-1 wraps back to 0.
                    int idx = allAppearances.IndexOf(currentAppearance);
                    idx = (idx + 1) % allAppearances.Count;
                    SetAppearance(allAppearances[idx]);
                }

                // While cycling, each pass waits this second plus the one at the end of the loop,
                // so the costume changes every two seconds.
                yield return new WaitForSeconds(1);
            }

            // The check against currentAppearance keeps SetAppearance from running every second
            // for a value that is already shown. A test value set during cycling overrides the
            // cycled costume, and cycling then continues from that value's index.
            if (test_appearance != null && allAppearances.Contains(test_appearance) &&
                currentAppearance != test_appearance) {
                SetAppearance(test_appearance);
            }

            yield return new WaitForSeconds(1);
        }
    }

    void InitializeProperties() {
        // Searches only for a child named PlayerModel directly under this object. Every part below
        // is then looked up under it by exact name.
        playerModel = transform.Find("PlayerModel");
        body = playerGameObjectWithName("Body");
        bodySleeveless = playerGameObjectWithName("Body_Sleeveless");
        beltBuckle = playerGameObjectWithName("Belt_Buckle");
        cape = playerGameObjectWithName("CAPE");
        cheerleaderHairCut = playerGameObjectWithName("CHEERLEADERHAIRCUT");
        chefsHat = playerGameObjectWithName("CHEFS_HAT");
        crown = playerGameObjectWithName("CROWN");
        daveCrocketHat = playerGameObjectWithName("DAVEY_CROCKET_HAT");
        elvisHair = playerGameObjectWithName("ELVIS_HAIR");
        greekHat = playerGameObjectWithName("GREEKHAT");
        hairRegular = playerGameObjectWithName("Hair_Regular");
        knightHelmet = playerGameObjectWithName("KNIGHT_HELMET");
        lumberJackBeanie = playerGameObjectWithName("LUMBERJACK_BEANIE");
        skirt = playerGameObjectWithName("SKIRT");
        topHat = playerGameObjectWithName("TOPHAT");
        bazooka = playerGameObjectWithName("Bazooka");
        stopSign = playerGameObjectWithName("Stop_Sign");
        angelWings = playerGameObjectWithName("ANGEL_WINS");
        halo = playerGameObjectWithName("HALO");
    }

    void DeactivateAll() {
        // Lists only the costume parts. A new costume part must be added here, or it stays visible
        // after a switch to another costume.
        foreach (GameObject gameObj in new List<GameObject> {
            body,
            bodySleeveless,
            cape,
            cheerleaderHairCut,
            chefsHat,
            crown,
            daveCrocketHat,
            elvisHair,
            greekHat,
            hairRegular,
            knightHelmet,
            lumberJackBeanie,
            skirt,
            topHat,
            beltBuckle
        }) {
            gameObj.SetActive(false);
        }
    }

    GameObject playerGameObjectWithName(string name) {
        // Transform.Find returns null for a missing name, and reading .gameObject from that null
        // throws.
        return playerModel.Find(name).gameObject;
    }

    /// <summary>
    /// Shows or hides wings and halo together, separately from the costume, since SetAppearance
    /// leaves them alone.
    /// </summary>
    public void SetShowAsAngel(bool showAsAngel) {
        this.showAsAngel = showAsAngel;

        angelWings.SetActive(showAsAngel);
        halo.SetActive(showAsAngel);
    }

    public void SetAppearance(string playerAppearance) {
        // Stored before any check, so an unknown string still becomes the current appearance while
        // every costume part stays hidden.
        currentAppearance = playerAppearance;

        // Hiding everything first lets each branch switch on only its own parts. For example,
        // going from knight to chef turns off the cape, helmet and skirt here, and chef then shows
        // only bodySleeveless and chefsHat.
        DeactivateAll();

        // Each branch shows one body variant, body or bodySleeveless, plus its accessories, and
        // sets a material on every part it shows.
        if (playerAppearance == PlayerAppearance.normal) {
            body.SetActive(true);
            beltBuckle.SetActive(true);
            hairRegular.SetActive(true);

            SetMaterial(body, normalBodyMaterial);
            SetMaterial(beltBuckle, beltBuckleMaterial);
            SetMaterial(hairRegular, normalHairMaterial);
        } else if (playerAppearance == PlayerAppearance.cheerleader) {
            body.SetActive(true);
            cheerleaderHairCut.SetActive(true);
            skirt.SetActive(true);

            SetMaterial(body, cheerleaderBodyMaterial);
            SetMaterial(skirt, cheerleaderSkirtMaterial);
            SetMaterial(cheerleaderHairCut, cheerleaderHairMaterial);
        } else if (playerAppearance == PlayerAppearance.chef) {
            bodySleeveless.SetActive(true);
            chefsHat.SetActive(true);

            SetMaterial(bodySleeveless, chefSleevelessBodyMaterial);
            SetMaterial(chefsHat, chefHatMaterial);
        } else if (playerAppearance == PlayerAppearance.knight) {
            cape.SetActive(true);
            knightHelmet.SetActive(true);
            skirt.SetActive(true);
            bodySleeveless.SetActive(true);

            SetMaterial(bodySleeveless, knightSleevelessBodyMaterial);
            SetMaterial(cape, knightCapeMaterial);
            SetMaterial(knightHelmet, knightHelmetMaterial);
            SetMaterial(skirt, knightSkirtMaterial);
        } else if (playerAppearance == PlayerAppearance.king) {
            bodySleeveless.SetActive(true);
            crown.SetActive(true);
            cape.SetActive(true);

            SetMaterial(bodySleeveless, kingSleevelessBodyMaterial);
            SetMaterial(crown, kingCrownMaterial);
            SetMaterial(cape, kingCapeMaterial);
        } else if (playerAppearance == PlayerAppearance.elvis) {
            bodySleeveless.SetActive(true);
            elvisHair.SetActive(true);
            cape.SetActive(true);

            SetMaterial(bodySleeveless, elvisSleevelessBodyMaterial);
            SetMaterial(elvisHair, elvisHairMaterial);
            SetMaterial(cape, elvisCapeMaterial);
        } else if (playerAppearance == PlayerAppearance.greek) {
            greekHat.SetActive(true);
            skirt.SetActive(true);
            bodySleeveless.SetActive(true);

            SetMaterial(greekHat, greekHatMaterial);
            SetMaterial(skirt, greekSkirtMaterial);
            SetMaterial(bodySleeveless, greekSleevelessBodyMaterial);
        } else if (playerAppearance == PlayerAppearance.lumberjack) {
            body.SetActive(true);
            lumberJackBeanie.SetActive(true);

            SetMaterial(body, lumberJackBodyMaterial);
            SetMaterial(lumberJackBeanie, lumberJackBeanieMaterial);
        } else if (playerAppearance == PlayerAppearance.monopoly) {
            bodySleeveless.SetActive(true);
            topHat.SetActive(true);

            SetMaterial(bodySleeveless, monopolySleevelessBodyMaterial);
            SetMaterial(topHat, monopolyTopHatMaterial);
        } else if (playerAppearance == PlayerAppearance.daveyCrockett) {
            bodySleeveless.SetActive(true);
            daveCrocketHat.SetActive(true);

            SetMaterial(bodySleeveless, daveyCrockettSleevelessBodyMaterial);
            SetMaterial(daveCrocketHat, daveyCrockettHatMaterial);
        }
    }

    void SetMaterial(GameObject gameObj, Material material) {
        // Needs a Renderer on the object; without one, the assignment throws.
        gameObj.GetComponent<Renderer>().material = material;
    }
}
