/*
 * Shows one customizable statue built from named child meshes under a "Mesh" transform, where a
 * StatueSettings value picks a pose, a handwear prop, a headwear prop and a material. Awake caches
 * every child object and hides all props; Start, when soloItem is false, loads the saved settings
 * and displays them. UpdateStatueSettingsWithItem swaps one slot, saves, and calls
 * ConfigureForStatueSettings, which calls DisplayForStatueSettings and then raises the static
 * OnStatueSettingsChanged event. Displaying hides every prop, re-enables the body plus the chosen
 * props, freezes the pose animation on the chosen frame and paints the active renderers with the
 * chosen material.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuardStatuePoseController : MonoBehaviour 
{
    /// <summary>
    /// Listeners receive the controller that changed and the settings it stores.
    /// </summary>
    public delegate void StatueSettingsChangedDelegate(GuardStatuePoseController poseController, StatueSettings statueSettings);
    /// <summary>
    /// Static, so one subscription hears changes from every controller instance.
    /// </summary>
    public static event StatueSettingsChangedDelegate OnStatueSettingsChanged;

    /// <summary>
    /// Materials assigned in the inspector; MaterialForStatueSettings maps each material tag in
    /// StatueSettings to one of these fields.
    /// </summary>
    public Material concrete;
    public Material bubbleGum;
    public Material diamond;
    public Material fur;
    public Material gold;
    public Material marble;
    public Material meat;
    public Material silver;
    public Material snakeskin;
    public Material wood;

    /// <summary>
    /// Optional particle prefab played whenever an item is applied; if it is left null, no effect
    /// is spawned.
    /// </summary>
    public GameObject dustCloudFab;

    /// <summary>
    /// When true, Start neither loads the saved settings nor displays anything, so settings must
    /// come through the public methods.
    /// </summary>
    public bool soloItem = true;

    // changeable props
    private StatueSettings statueSettings;

    /// <summary>
    /// Frame indexes into the StatuePoses clip, divided by totalFrames in SetPose; bazookaPoseFrame
    /// keeps its default of 0, so the bazooka pose sits at the clip's start and godSlug at 10/11 of
    /// it.
    /// </summary>
    int bazookaPoseFrame;
    int totalFrames = 11;
    int kickflipPoseFrame = 1;
    int heavyMetalPoseFrame = 2;
    int thronePoseFrame = 3;
    int meditationPoseFrame = 4;
    int napoleanPoseFrame = 5;
    int sexy1PoseFrame = 6;
    int sexy2PoseFrame = 7;
    int waynesawPoseFrame = 8;
    int jojoPoseFrame = 9;
    int godSlugPoseFrame = 10;

    // Body objects
    GameObject belt;
    GameObject belt_buckle;
    GameObject browLeft;
    GameObject browRight;
    GameObject chestHair;
    GameObject eyeLeft;
    GameObject eyeRight;
    GameObject hair;
    GameObject mustache;
    GameObject pants;
    GameObject shirt;
    GameObject shoes;
    GameObject skin;
    GameObject vest;

    // Handwear Props
    GameObject beerBottle;
    /// <summary>
    /// DisplayForStatueSettings shows at most one of these handwear props for any settings value.
    /// </summary>
    GameObject defaultStopSign;
    GameObject lazerSwordBody;
    GameObject lazerSwordAccents;
    GameObject lazerSwordGoldAccent;
    GameObject lazerSwordBladeGlow;
    GameObject hammerBody;
    GameObject maraca;
    GameObject skullAndSpineBody;
    GameObject swordBlade;

    // Headwear Props
    GameObject crown;
    GameObject jasonMask;
    GameObject ponyTail;
    GameObject madTopHatBody;
    GameObject zanyArrowHatBody;

    // Poses
    GameObject bazooka;
    GameObject guitarBody;
    GameObject guitarCapstans;
    GameObject guitarFaceplate;
    GameObject guitarNeck;
    GameObject guitarPickups;
    GameObject horse;
    GameObject skateboardBody;
    GameObject skateboardWheels;
    GameObject throne;
    GameObject wayneSawBody;
    GameObject waynesawBlades;
    GameObject waynesawEyes;
    GameObject waynesawLimbs;
    GameObject waynesawMouth;
    GameObject hotDog;
    GameObject personalMassager;
    GameObject torch;
    GameObject catEars;
    GameObject catWhiskers;
    GameObject libertyCrown;
    GameObject redditHat;
    GameObject redditNeckBeard;
    GameObject sombrero;
    GameObject twitterBirdEyes;
    GameObject twitterBirdNose;
    GameObject vikingHelmet;
    GameObject godSlugBody;

    /// <summary>
    /// SetMaterial leaves the renderers of these objects, and of their children, untouched;
    /// InitializeProperties starts the list empty, and while it is empty every active renderer is
    /// repainted.
    /// </summary>
    List<GameObject> preserveMaterialOfGameobjects;

    /// <summary>
    /// InitializeProperties must run first, because DisableAll reads the cached fields and would
    /// hit null references before they are found.
    /// </summary>
    void Awake() {
        InitializeProperties();
        DisableAll();
    }

    void Start() {
        // Only a non-solo statue reflects the persisted choices; the change event is raised too,
        // since this goes through ConfigureForStatueSettings.
        if (!soloItem) {            
            statueSettings = PersistenceController.StatueSettingsSave().StatueSettings();
            ConfigureForStatueSettings(statueSettings);
        }
    }

    /// <summary>
    /// Hides every prop and pose object plus hair, while the body meshes stay as they are.
    /// Sub-parts such as the guitar neck or the lazer sword accents aren't listed because hiding
    /// their parent object hides them too.
    /// </summary>
    void DisableAll() { 
        List<GameObject> allPropsAndPoses = new List<GameObject>() {        
            beerBottle,
            defaultStopSign,
            lazerSwordBody,
            hammerBody,
            skullAndSpineBody,
            swordBlade,
            crown,
            hair,
            jasonMask,
            ponyTail,
            madTopHatBody,
            zanyArrowHatBody,
            bazooka,
            guitarBody,
            horse,
            skateboardBody,
            throne,
            wayneSawBody,
            hotDog,
            maraca,
            personalMassager,
            torch,
            catEars,
            catWhiskers,
            libertyCrown,
            redditHat,
            redditNeckBeard,
            sombrero,
            twitterBirdEyes,
            twitterBirdNose,
            vikingHelmet,
            godSlugBody
        }; 

        foreach(GameObject statue in allPropsAndPoses) {
            statue.SetActive(false);
        }
    }

    public StatueSettings GetStatueSettings() {
        // Returns the settings as last loaded or updated; for a solo item, Start sets nothing
        // here.
        return statueSettings;
    }

    /// <summary>
    /// Compares the tag stored in the slot that matches item.type; an item whose type matches none
    /// of the four slot constants reports false.
    /// </summary>
    public bool ItemEquipped(StatueItem item) { 
        bool itemEquipped = false;

        if (item.type == StatueSettings.statueItemTypePose) { 
            itemEquipped = statueSettings.pose.tag == item.tag;
        }

        if (item.type == StatueSettings.statueItemTypeHandwear) { 
            itemEquipped = statueSettings.handwear.tag == item.tag;
        }

        if (item.type == StatueSettings.statueItemTypeHeadwear) { 
            itemEquipped = statueSettings.headwear.tag == item.tag;
        }

        if (item.type == StatueSettings.statueItemTypeMaterial) { 
            itemEquipped = statueSettings.material.tag == item.tag;
        }
        
        return itemEquipped;
    }

    /// <summary>
    /// Builds a fresh list on every call, so ObjectsForPose can append a pose prop without changing
    /// shared state. Hair is left out because DisplayForStatueSettings decides it from the
    /// headwear.
    /// </summary>
    List<GameObject> crossGuardBodyObjects() { 
        List<GameObject> guardBodyObjects = new List<GameObject>(); 
        guardBodyObjects.Add(belt);
        guardBodyObjects.Add(belt_buckle);
        guardBodyObjects.Add(browLeft);
        guardBodyObjects.Add(browRight);
        guardBodyObjects.Add(chestHair);
        guardBodyObjects.Add(eyeLeft);
        guardBodyObjects.Add(eyeRight);
        guardBodyObjects.Add(mustache);
        guardBodyObjects.Add(pants);
        guardBodyObjects.Add(shirt);
        guardBodyObjects.Add(shoes);
        guardBodyObjects.Add(skin);
        guardBodyObjects.Add(vest);
        return guardBodyObjects;
    }

    /// <summary>
    /// Transform.Find returns null for a missing child, so any renamed mesh makes the .gameObject
    /// access throw here during Awake. Sub-parts are looked up under their parent prop's transform,
    /// not under Mesh.
    /// </summary>
    void InitializeProperties() { 
        // body objects
        Transform Mesh = gameObject.transform.Find("Mesh");
        belt = Mesh.Find("BELT").gameObject;
        belt_buckle = Mesh.Find("BELT_BUCKLE").gameObject;
        browLeft = Mesh.Find("BROW_L").gameObject;
        browRight = Mesh.Find("BROW_R").gameObject;
        chestHair = Mesh.Find("CHEST_HAIR").gameObject;
        eyeLeft = Mesh.Find("EYE_L").gameObject;
        eyeRight = Mesh.Find("EYE_R").gameObject;
        hair = Mesh.Find("HAIR").gameObject;
        mustache = Mesh.Find("MUSTACHE").gameObject;
        pants = Mesh.Find("PANTS").gameObject;
        shirt = Mesh.Find("SHIRT").gameObject;
        shoes = Mesh.Find("SHOES").gameObject;
        skin = Mesh.Find("SKIN").gameObject;
        vest = Mesh.Find("VEST").gameObject;

        // Extra props
        hotDog = Mesh.Find("PROP_-_HANDWEAR_-_HOTDOG_BUN").gameObject;
        maraca = Mesh.Find("PROP_-_HANDWEAR_-_MARACA").gameObject;
        personalMassager = Mesh.Find("PROP_-_HANDWEAR_-_PERSONAL_MASSAGER").gameObject;
        torch = Mesh.Find("PROP_-_HANDWEAR_-_TORCH_-_HANDLE").gameObject;

        catEars = Mesh.Find("PROP_-_HEADWEAR_-_CAT_-_EARS").gameObject;
        catWhiskers = Mesh.Find("PROP_-_HEADWEAR_-_CAT_-_WHISKERS").gameObject;
        libertyCrown = Mesh.Find("PROP_-_HEADWEAR_-_LIBERTY_CROWN").gameObject;
        redditHat = Mesh.Find("PROP_-_HEADWEAR_-_REDDIT_HAT").gameObject;
        redditNeckBeard = Mesh.Find("PROP_-_HEADWEAR_-_REDDIT_NECKBEARD").gameObject;
        sombrero = Mesh.Find("PROP_-_HEADWEAR_-_SOMBRERO").gameObject;
        twitterBirdEyes = Mesh.Find("PROP_-_HEADWEAR_-_TWITTER_BIRD_EYES").gameObject;
        twitterBirdNose = Mesh.Find("PROP_-_HEADWEAR_-_TWITTER_BIRD_NOSE").gameObject;
        vikingHelmet = Mesh.Find("PROP_-_HEADWEAR_-_VIKING_HELMET_-_HELMET").gameObject;

        // Prop Objects
        beerBottle = Mesh.Find("PROP_-_HANDWEAR_-_BEER_BOTTLE").gameObject;
        defaultStopSign = Mesh.Find("PROP_-_HANDWEAR_-_DEFAULT_STOP_SIGN").gameObject;
        lazerSwordBody = Mesh.Find("PROP_-_HANDWEAR_-_LAZER_SWORD_-_BODY").gameObject;
        // Looked up relative to lazerSwordBody, so they follow its active state.
        lazerSwordAccents = lazerSwordBody.transform.Find("PROP_-_HANDWEAR_-_LAZER_SWORD_-_ACCENTS").gameObject;
        lazerSwordGoldAccent = lazerSwordBody.transform.Find("PROP_-_HANDWEAR_-_LAZER_SWORD_-_GOLD_ACCENT").gameObject;
        lazerSwordBladeGlow = lazerSwordBody.transform.Find("PROP_-_HANDWEAR_-_LAZER_SWORD__BLADE_GLOW_").gameObject;
        hammerBody = Mesh.Find("PROP_-_HANDWEAR_-_MJOLNIR_HAMMER_-_BODY").gameObject;
        skullAndSpineBody = Mesh.Find("PROP_-_HANDWEAR_-_SKULL_AND_SPINE_-_BODY").gameObject;
        swordBlade = Mesh.Find("PROP_-_HANDWEAR_-_SWORD_-_BLADE").gameObject;
        crown = Mesh.Find("PROP_-_HEADWEAR_-_CROWN").gameObject;
        jasonMask = Mesh.Find("PROP_-_HEADWEAR_-_JASON_MASK_-_MASK").gameObject;
        ponyTail = Mesh.Find("PROP_-_HEADWEAR_-_LUSCIOUS_PONYTAIL").gameObject;
        madTopHatBody = Mesh.Find("PROP_-_HEADWEAR_-_MAD_TOP_HAT_-_BODY").gameObject;
        zanyArrowHatBody = Mesh.Find("PROP_-_HEADWEAR_-_ZANY_ARROW_HAT_-_BODY").gameObject;
        bazooka = Mesh.Find("PROP_-_POSE_-_BAZOOKA").gameObject;
        guitarBody = Mesh.Find("PROP_-_POSE_-_GUITAR_-_BODY").gameObject;
        guitarCapstans = guitarBody.transform.Find("PROP_-_POSE_-_GUITAR_-_CAPSTANS").gameObject;
        guitarFaceplate = guitarBody.transform.Find("PROP_-_POSE_-_GUITAR_-_FACE_PLATE").gameObject;
        guitarNeck = guitarBody.transform.Find("PROP_-_POSE_-_GUITAR_-_NECK").gameObject;
        guitarPickups = guitarBody.transform.Find("PROP_-_POSE_-_GUITAR_-_PICKUPS").gameObject;
        horse = Mesh.Find("PROP_-_POSE_-_HORSE").gameObject;
        skateboardBody = Mesh.Find("PROP_-_POSE_-_SKATEBOARD_-_BODY").gameObject;
        skateboardWheels = skateboardBody.transform.Find("PROP_-_POSE_-_SKATEBOARD_-_WHEELS").gameObject;
        throne = Mesh.Find("PROP_-_POSE_-_THRONE").gameObject;
        godSlugBody = Mesh.Find("PROP_-_POSE_-_GODSLUG_BODY").gameObject;
        wayneSawBody = Mesh.Find("PROP_-_POSE_-_WAYNESAW_-_BODY").gameObject;
        waynesawBlades = wayneSawBody.transform.Find("PROP_-_POSE_-_WAYNESAW_-_BLADES").gameObject;
        waynesawEyes = wayneSawBody.transform.Find("PROP_-_POSE_-_WAYNESAW_-_EYES").gameObject;
        waynesawLimbs = wayneSawBody.transform.Find("PROP_-_POSE_-_WAYNESAW_-_LIMBS").gameObject;
        waynesawMouth = wayneSawBody.transform.Find("PROP_-_POSE_-_WAYNESAW_-_MOUTH").gameObject;

        // materials
        preserveMaterialOfGameobjects = new List<GameObject>();
    }

    /// <summary>
    /// Applies one item to its slot, persists the whole settings value, and then redraws. An item
    /// whose type matches no slot leaves the settings unchanged but is still saved and redrawn, and
    /// the dust cloud still plays.
    /// </summary>
    public void UpdateStatueSettingsWithItem(StatueItem item) { 

        if (dustCloudFab != null) { 
            // Instantiated with no position or parent, so it appears wherever the prefab itself is
            // placed.
            var newInstance = Instantiate(dustCloudFab);
            var particleSystem = newInstance.GetComponent<ParticleSystem>();
            particleSystem.Play();
        }

        // update settings
        if (item.type == StatueSettings.statueItemTypePose) { 
            statueSettings.pose = item;
        } else if (item.type == StatueSettings.statueItemTypeHandwear) { 
            statueSettings.handwear = item;
        } else if (item.type == StatueSettings.statueItemTypeHeadwear) { 
            statueSettings.headwear = item;    
        } else if (item.type == StatueSettings.statueItemTypeMaterial) { 
            statueSettings.material = item;    
        }

        PersistenceController.SaveStatueSettings(statueSettings);
    
        // refresh model
        ConfigureForStatueSettings(statueSettings);
    }
    
    /// <summary>
    /// The pose frame is looked up first, so an unknown pose tag throws from FrameForPose before
    /// any object is hidden or shown.
    /// </summary>
    public void DisplayForStatueSettings(StatueSettings settings) { 
        int poseFrame = FrameForPose(settings.pose.tag);
        List<GameObject> selectedPoseObjects = ObjectsForPose(settings.pose.tag);

        // handwear objects
        List<GameObject> handwearObjects = new List<GameObject>();
        // A handwear tag that matches none of these leaves the hand empty.
        string handwear = settings.handwear.tag;
        if (handwear == StatueSettings.handwearBeer) { 
            handwearObjects.Add(beerBottle);
        } else if (handwear == StatueSettings.handwearHammer) { 
            handwearObjects.Add(hammerBody);
        } else if (handwear == StatueSettings.handwearDefaultStopSign) { 
            handwearObjects.Add(defaultStopSign);
        } else if (handwear == StatueSettings.handwearLazerSword) { 
            handwearObjects.Add(lazerSwordBody);
        } else if (handwear == StatueSettings.handwearSkullAndSpine) { 
            handwearObjects.Add(skullAndSpineBody);
        } else if (handwear == StatueSettings.handwearSword) { 
            handwearObjects.Add(swordBlade);
        } else if (handwear == StatueSettings.handwearMaraca) { 
            handwearObjects.Add(maraca);
        } else if (handwear == StatueSettings.handwearPersonalMassager) { 
            handwearObjects.Add(personalMassager);
        } else if (handwear == StatueSettings.handwearTorch) { 
            handwearObjects.Add(torch);
        } else if (handwear == StatueSettings.handwearHotdog) { 
            handwearObjects.Add(hotDog); 
        }

        // headwear objects
        List<GameObject> headwearObjects = new List<GameObject>();
        string headwear = settings.headwear.tag;
        // Hair is on by default, and only the sombrero and the viking helmet hide it; a headwear
        // tag that matches none of these shows just the hair.
        bool showHair = true;
        if (headwear == StatueSettings.headwearJasonMask) { 
            headwearObjects.Add(jasonMask);
        } else if (headwear == StatueSettings.headwearMadTopHat) { 
            headwearObjects.Add(madTopHatBody);
        } else if (headwear == StatueSettings.headwearPonytail) { 
            headwearObjects.Add(ponyTail);
        } else if (headwear == StatueSettings.headwearZanyArrowHat) { 
            headwearObjects.Add(zanyArrowHatBody);
        } else if (headwear == StatueSettings.headwearCrown) { 
            headwearObjects.Add(crown);
        } else if (headwear == StatueSettings.headwearLibertyCrown) { 
            headwearObjects.Add(libertyCrown);
        } else if (headwear == StatueSettings.headwearSombrero) { 
            headwearObjects.Add(sombrero);
            showHair = false;
        } else if (headwear == StatueSettings.headwearVikingHelmet) { 
            headwearObjects.Add(vikingHelmet);
            showHair = false;
        } else if (headwear == StatueSettings.headwearCatEars) { 
            // Cat ears, the fedora and the bird headwear each show two meshes.
            headwearObjects.Add(catEars);
            headwearObjects.Add(catWhiskers);
        } else if (headwear == StatueSettings.headwearFedora) { 
            headwearObjects.Add(redditHat);
            headwearObjects.Add(redditNeckBeard);
        } else if (headwear == StatueSettings.headwearBird) { 
            headwearObjects.Add(twitterBirdEyes); 
            headwearObjects.Add(twitterBirdNose); 
        }

        if (showHair) { 
            headwearObjects.Add(hair);
        }

        // disable all cross guard props
        DisableAll();

        List<GameObject> objectsToShow = new List<GameObject>(); 
        objectsToShow.AddRange(selectedPoseObjects);
        objectsToShow.AddRange(handwearObjects);   
        objectsToShow.AddRange(headwearObjects);

        // Activation must come before SetMaterial, which uses GetComponentsInChildren without
        // inactive objects, so only the now-visible renderers get the new material.
        foreach (GameObject statue in objectsToShow) { 
            statue.SetActive(true);
        }

        // pose
        SetPose(poseFrame);

        // material        
        SetMaterial(MaterialForStatueSettings(settings));
    }

    /// <summary>
    /// Subscribers receive this controller's stored statueSettings field, not the settings argument
    /// that was just displayed.
    /// </summary>
    public void ConfigureForStatueSettings(StatueSettings settings) { 
        DisplayForStatueSettings(settings);
        if (OnStatueSettingsChanged != null) { 
            OnStatueSettingsChanged(this, statueSettings);
        }
    }

    /// <summary>
    /// Every pose shows the body meshes; seven poses add one prop, while meditation, sexy1, sexy2,
    /// jojo and any other tag get the body alone.
    /// </summary>
    List<GameObject> ObjectsForPose(string pose) { 
        List<GameObject> poseObjects = crossGuardBodyObjects();
        if (pose == StatueSettings.bazookaPose) { 
            poseObjects.Add(bazooka);
        } else if (pose == StatueSettings.heavyMetalPose) { 
            poseObjects.Add(guitarBody);
        } else if (pose == StatueSettings.napoleanPose) { 
            poseObjects.Add(horse);
        } else if (pose == StatueSettings.kickflipPose) { 
            poseObjects.Add(skateboardBody);
        } else if (pose == StatueSettings.thronePose) { 
            poseObjects.Add(throne);
        } else if (pose == StatueSettings.waynesawPose) { 
            poseObjects.Add(wayneSawBody);
        } else if (pose == StatueSettings.godSlugPose) { 
            poseObjects.Add(godSlugBody);
        } 
        return poseObjects;
    }

    /// <summary>
    /// The map is rebuilt on each call, and the indexer throws KeyNotFoundException for a pose tag
    /// not among the eleven keys; for example, thronePose maps to 3.
    /// </summary>
    int FrameForPose(string pose) { 
        Dictionary<string, int> poseFrameMap = new Dictionary<string,  int>();
        poseFrameMap.Add(StatueSettings.bazookaPose, bazookaPoseFrame);
        poseFrameMap.Add(StatueSettings.kickflipPose, kickflipPoseFrame);
        poseFrameMap.Add(StatueSettings.heavyMetalPose, heavyMetalPoseFrame);
        poseFrameMap.Add(StatueSettings.thronePose, thronePoseFrame);
        poseFrameMap.Add(StatueSettings.meditationPose, meditationPoseFrame);
        poseFrameMap.Add(StatueSettings.napoleanPose, napoleanPoseFrame);
        poseFrameMap.Add(StatueSettings.sexy1Pose, sexy1PoseFrame);
        poseFrameMap.Add(StatueSettings.sexy2Pose, sexy2PoseFrame);
        poseFrameMap.Add(StatueSettings.waynesawPose, waynesawPoseFrame);
        poseFrameMap.Add(StatueSettings.jojoPose, jojoPoseFrame);
        poseFrameMap.Add(StatueSettings.godSlugPose, godSlugPoseFrame);
        return poseFrameMap[pose];
    }

    /// <summary>
    /// Freezes the StatuePoses clip on one frame: speed 0 stops playback and normalizedTime = frame
    /// / totalFrames, so throne's frame 3 gives 3 / 11 ≈ 0.27 of the clip. The cast to float keeps
    /// the division from truncating to 0.
    /// </summary>
    void SetPose(int pose) { 
        Animation animationComponent = gameObject.transform.Find("Mesh").GetComponent<Animation>();
        AnimationState state = animationComponent["StatuePoses"];
        state.speed = 0;
        state.normalizedTime = (float)pose / totalFrames;
        // Playing after the state is configured applies the chosen frame, and with speed 0 the
        // clip stays there.
        animationComponent.Play("StatuePoses");
    }

    /// <summary>
    /// Picks the inspector material for settings.material.tag; an unknown tag throws
    /// KeyNotFoundException.
    /// </summary>
    Material MaterialForStatueSettings(StatueSettings settings) { 
        Dictionary<string, Material> materialMap = new Dictionary<string, Material>();
        materialMap.Add(StatueSettings.materialConcrete, concrete);
        materialMap.Add(StatueSettings.materialBubblegum, bubbleGum);
        materialMap.Add(StatueSettings.materialDiamond, diamond);
        materialMap.Add(StatueSettings.materialFur, fur);
        materialMap.Add(StatueSettings.materialGold, gold);
        materialMap.Add(StatueSettings.materialMarble, marble);
        materialMap.Add(StatueSettings.materialMeat, meat);
        materialMap.Add(StatueSettings.materialSilver, silver);
        materialMap.Add(StatueSettings.materialSnakeskin, snakeskin);
        materialMap.Add(StatueSettings.materialWood, wood);
        return materialMap[settings.material.tag];
    }


    /// <summary>
    /// Ignored renderers are gathered from each preserved object and its children; duplicates do no
    /// harm because the list is only checked with Contains.
    /// </summary>
    void SetMaterial(Material material) {
        List<Renderer> rendererToIgnore = new List<Renderer>();
        foreach (GameObject ignoreObject in preserveMaterialOfGameobjects) { 
            Renderer renderer = ignoreObject.GetComponent<Renderer>();
            if (renderer != null) { 
                rendererToIgnore.Add(renderer);
            }

            Renderer[] childRenderers = ignoreObject.GetComponentsInChildren<Renderer>();
            foreach (Renderer childRenderer in childRenderers) { 
                rendererToIgnore.Add(childRenderer);
            }
        }

        // Without includeInactive, hidden props are skipped and keep their old material until they
        // are shown and repainted.
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach(Renderer r in renderers)
        {
            if (!rendererToIgnore.Contains(r)) { 
                // Every material slot, including extra submesh slots, receives the same material,
                // and the renderer keeps its slot count.
                Material[] materials = new Material[r.materials.Length];
                for (int i = 0; i < materials.Length; i++)
                    materials[i] = material;
                r.materials = materials;
            }
        }
    }
}
