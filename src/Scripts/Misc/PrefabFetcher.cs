/*
 * Holds inspector-assigned prefabs and cameras in one persistent singleton and lets other code
 * find them by string tag. Awake keeps the first instance, builds two lookup dictionaries from the
 * fields and marks the instance to survive scene loads, while later copies remove their own
 * component. PrefabForTag returns a stored prefab without instantiating it.
 * StatueItemInstanceForTag returns a new instance, either of a mapped statue-item prefab or of the
 * solo statue configured for that item. Both dictionaries exist only after Awake has run, so
 * lookups made earlier fail with a null reference.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabFetcher : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake and read by other scripts; StatueItemInstanceForTag also reads its
	/// dictionaries and solo statue prefab through this field rather than through the current
	/// object.
	/// </summary>
	public static PrefabFetcher instance;

	/// <summary>
	/// Character prefabs assigned in the inspector; most are copied into prefabDictionary by
	/// LoadPrefabDictionary under tag strings.
	/// </summary>
	public GameObject andyFab;
	public GameObject animeHammondFab;
	public GameObject annieRichter;
	public GameObject attaboyJones;
	public GameObject badMimieFab;
	public GameObject billyStrikersFab;
	public GameObject burtFab;
	public GameObject butchWoodmouthFab;
	public GameObject candiiFoxxxFab;
	public GameObject chelseaFab;
	public GameObject chesterButtmeatFab;
	public GameObject chudBrumleyFab;
	public GameObject coyoteSlimFab;
	public GameObject cumpstonMundt;
	public GameObject deltaBravoFab;
	public GameObject dobbsFab;
	public GameObject dreamyPeachesFab;
	public GameObject drTamblynFab;
	public GameObject dunksWorthingtonFab;
	public GameObject emilioAirhardFab;
	public GameObject eugeneFab;
	public GameObject fannyWidebottomFab;
	public GameObject fatherBladeFab;
	public GameObject fergusonFab;
	public GameObject ferrariCarThiefMccarthyFab;
	public GameObject georginaFab;
	public GameObject ghandiJesusFab;
	public GameObject gnarlyCharley;
	public GameObject hankKojimaFab;
	public GameObject hansMiceburgerFab;
	public GameObject henriettaFab;
	public GameObject jamesBournedFab;
	public GameObject joeHumanFab;
	public GameObject karateFrankFab;
	public GameObject kathyFab;
	public GameObject katyaCoolridgeFab;
	public GameObject keithFab;
	public GameObject kenFab;
	public GameObject lanceUnderboobFab;
	public GameObject lindonPootsFab;
	public GameObject lutherSloatFab;
	public GameObject mannySlenderFab;
	public GameObject msCooperSmithFab;
	public GameObject murphFab;
	public GameObject newYorkEddyFab;
	public GameObject robinCruelmeisterFab;
	public GameObject rufusPacmannFab;
	public GameObject sallyLucyHopscotchFab;
	public GameObject satanFab;
	public GameObject scoobyMcbridgeFab;
	public GameObject scooterPelligrinoFab;
	public GameObject senatorBiggsFab;
	public GameObject skipFab;
	public GameObject wyattFab;
	public GameObject upvoteFab;

	/// <summary>
	/// Vehicle prefabs, also registered in prefabDictionary; the key is the tag text, not the field
	/// name, so ATeam is looked up as "ATeamVan".
	/// </summary>
	public GameObject Ambulance;
	public GameObject ATeam;
	public GameObject bus;
	public GameObject carGreen;
	public GameObject carOrange;
	public GameObject carYellow;
	public GameObject governmentBlackCar;
	public GameObject hearse;
	public GameObject hippieVan;
	public GameObject policeCar;
	public GameObject stationWagonGreen;
	public GameObject stationWagonYellow;
	public GameObject taxi;
	public GameObject truckRed;
	public GameObject truckBlue;
	public GameObject VWVan;
	public GameObject VWVanGreen;
	public GameObject ferrisCar;


    public GameObject hotdog;
    public GameObject hamburger;
    public GameObject downVoteLong;
    public GameObject downVoteShort;

    public GameObject biplane;
	public GameObject nukePlane;
	public GameObject UFO;

	//ParticleEffects
	public GameObject carBitExplosionFab;
	/// <summary>
	/// Effect prefabs are held only as fields, and other scripts read them directly through
	/// instance, as RocketController does with carExplosionFab.
	/// </summary>
	public GameObject carExplosionFab;

	public GameObject carBitExplosionWhiteFab;
	public GameObject carExplosionWhiteFab;

	public GameObject carBloodExplosion;
	public GameObject carElectricExplosion;
	public GameObject carConfettiExplosion;

	public GameObject savedPedoStars;
	public GameObject smokePuffTrafficCone;
	public GameObject smokePuffPowerUp;
	public GameObject powerUpPickupEffect;
	public GameObject burntGround;
	public GameObject bloodyCarGround;

	public GameObject prizePackExplosion;

	public GameObject hellFab;

	public GameObject redBloodExplosion;
	public GameObject extaGorePedoExplosion;
	public GameObject demonExplosion;

	public GameObject pedoConfettiExplosion;

	public GameObject alienBloodExplosion;
	public GameObject carBounceSmall;
	public GameObject carSmashBig;
	public GameObject trafficBombExplosion;
	public GameObject nukeExplosion;
	public GameObject abductionEffectFab;

	//Powerups
	public GameObject bazookaRocketFab;
	public GameObject lunchBoxFab;
	public GameObject milkFab;
	public GameObject prizeBoxFab;
	public GameObject prizeGroceriesFab;
	public GameObject prizePurseFab;
	public GameObject walletFab;
	public GameObject largeCoinsFab;

	//Statues
	public GameObject bazookaFab;
	public GameObject beerBottleFab;
	public GameObject crownFab;
	public GameObject guitarFab;
	public GameObject horseFab;
	public GameObject jasonMaskFab;
	public GameObject lazerSwordFab;
	public GameObject liberyCrownFab;
	public GameObject madTopHatFab;
	public GameObject maracaFab;
	public GameObject mjolnirHammerFab;
	public GameObject personalMassagerFab;
	public GameObject skaterboardFab;
	public GameObject skullAndSpineFab;
	public GameObject sombreroFab;
	public GameObject stopSignFab;
	public GameObject swordFab;
	public GameObject throneFab;
	public GameObject torchFab;
	public GameObject vikingHelmetFab;
	public GameObject wayneSawFab;
	public GameObject zanyArrowHat;
	/// <summary>
	/// Instantiated by StatueItemInstanceForTag for any tag absent from statueItemPrefabDictionary;
	/// it must carry a GuardStatuePoseController or that call throws a null reference.
	/// </summary>
	public GameObject soloStatueFab;

	//cameras
	public Camera pedoSoloCam;
	public Camera coinsCam;
	public Camera prizePackCam;

	/// <summary>
	/// Maps tags to characters, vehicles and a few other items; values are the prefab assets
	/// themselves, so callers must instantiate them.
	/// </summary>
	public Dictionary<string, GameObject> prefabDictionary;
	public Dictionary<string, GameObject> statueItemPrefabDictionary;

	// Does not include prizes.shop or statue items

	void Awake() {

		// A second PrefabFetcher destroys only its own component, leaving the first instance and
		// its dictionaries in place.
		if (instance != null) {
			Destroy (this);
		} else {
			instance = this;
			LoadPrefabDictionary ();

			// Keeps the instance across scene loads so that instance stays valid after the first
			// scene.
			DontDestroyOnLoad (this);
		}
	}

	/// <summary>
	/// Uses the indexer, so a tag with no entry throws KeyNotFoundException and a null tag throws
	/// ArgumentNullException. Matching is exact and case-sensitive, so "Bus" finds the bus prefab
	/// but "bus" does not.
	/// </summary>
	public GameObject PrefabForTag(string tag) {
		return prefabDictionary[tag];
	}

	void LoadPrefabDictionary() {

		// Built from the fields once, in Awake, so prefabs must be assigned in the inspector by
		// then; an unassigned field is still added, with a null value. Repeating a key in this
		// initializer would throw ArgumentException during Awake.
		prefabDictionary = new Dictionary<string, GameObject>() {
			{"Andy", andyFab }, 
			{"AnimeHammond", animeHammondFab },
			{"AnnieRichter", annieRichter },
			{"BadMimie", badMimieFab },
			{"attayboyJones", attaboyJones },
			{"billyStriker", billyStrikersFab },
			{"Burt", burtFab },
			{"ButchWoodmouth", butchWoodmouthFab },
			{"CandiiFoxxx", candiiFoxxxFab },
			{"Chelsea", chelseaFab },
			{"chesterButtmeat", chesterButtmeatFab },
			{"ChudBrumley", chudBrumleyFab },
			{"CoyoteSlim", coyoteSlimFab },
			{"CumpstonMundt", cumpstonMundt },
			{"DeltaBravoCooper", deltaBravoFab },
			{"Dobbs", dobbsFab },
			{"DreamyPeaches", dreamyPeachesFab },
			{"DrTamblyn", drTamblynFab },
			{"DunksWorthington", dunksWorthingtonFab },
			{"EmilioAirhard", emilioAirhardFab },
			{"Eugene", eugeneFab },
			{"FannyWideBottom", fannyWidebottomFab },
			{"FatherBlade", fatherBladeFab},
			{"FerrariCarThiefMcCarthy", ferrariCarThiefMccarthyFab},
			{"Georgina", georginaFab},
			{"GhandiJesus", ghandiJesusFab},
			{"GnarelyCharlie", gnarlyCharley},
			{"HankKojima", hankKojimaFab},
			{"HansMiceburger", hansMiceburgerFab },
			{"Henrietta", henriettaFab },
			{"JamesonBourned", jamesBournedFab },
			{"JoeHuman", joeHumanFab},
			{"KarateFrank", karateFrankFab},
			{"Kathy", kathyFab},
			{"KatyaCoolridge", katyaCoolridgeFab},
			{"Keith", keithFab },
			{"Ken", kenFab},
			{"lanceUnderboob", lanceUnderboobFab},
			{"LindonPoots", lindonPootsFab},
			{"LutherSloat", lutherSloatFab},
			{"MannySlender", mannySlenderFab},
			{"MsCooperSmith", msCooperSmithFab},
			{"Murph", murphFab},
			{"NewYorkEddy", newYorkEddyFab},
			{"RobinCruelmeister", robinCruelmeisterFab },
			{"rufusPacman", rufusPacmannFab },
			{"SallyLucyHopScotch", sallyLucyHopscotchFab},
			{"Satan", satanFab},
			{"ScoobyMcBride", scoobyMcbridgeFab},
			{"Scooter Pelligrino", scooterPelligrinoFab},
			{"senatorBiggs", senatorBiggsFab},
			{"Skip", skipFab},
			{"SpecialAgentFergusonNerdy", fergusonFab},
			{"Wyatt", wyattFab},

			{"Ambulance", Ambulance},
			{"ATeamVan", ATeam},
			{"Bus", bus},
			{"CarGreen", carGreen},
			{"CarOrange", carOrange},
			{"CarYellow", carYellow},
			{"GovernmentBlackCar", governmentBlackCar},
			{"Hearse", hearse},
			{"HippeVan", hippieVan},
			{"PoliceCar", policeCar},
			{"StationWagonGreen", stationWagonGreen},
			{"StationWagonYellow", stationWagonYellow},
			{"Taxi", taxi},
			{"TruckBlue", truckBlue},
			{"TruckRed", truckRed},
			{"VWVan", VWVan},
			{"VWVanGreen", VWVanGreen},

			{"Hotdog", hotdog },
			{"Hamburger", hamburger },
			{"DownvoteLong", downVoteLong },
			{"DownVoteShort", downVoteShort },
			{ "ferrisCar", ferrisCar }
		};

		// Keys are StatueSettings item names, so StatueItemInstanceForTag must be given the same
		// strings; any other tag takes the solo-statue path.
		statueItemPrefabDictionary = new Dictionary<string, GameObject>(){
			{StatueSettings.bazookaPose, bazookaFab },
			{StatueSettings.handwearBeer, beerBottleFab },
			{StatueSettings.headwearCrown, crownFab },
			{StatueSettings.heavyMetalPose, guitarFab },
			{StatueSettings.napoleanPose, horseFab },
			{StatueSettings.headwearJasonMask, jasonMaskFab },
			{StatueSettings.handwearLazerSword, lazerSwordFab },
			{StatueSettings.headwearLibertyCrown, liberyCrownFab },
			{StatueSettings.headwearMadTopHat, madTopHatFab },
			{StatueSettings.handwearHammer, mjolnirHammerFab },
			{StatueSettings.handwearMaraca, maracaFab },
			{StatueSettings.handwearPersonalMassager, personalMassagerFab },
			{StatueSettings.kickflipPose, skaterboardFab },
			{StatueSettings.handwearSkullAndSpine, skullAndSpineFab },
			{StatueSettings.headwearSombrero, sombreroFab },
			{StatueSettings.handwearDefaultStopSign, stopSignFab },
			{StatueSettings.handwearSword, swordFab },
			{StatueSettings.thronePose, throneFab },
			{StatueSettings.handwearTorch, torchFab },
			{StatueSettings.headwearVikingHelmet, vikingHelmetFab },
			{StatueSettings.waynesawPose, wayneSawFab },
			{StatueSettings.headwearZanyArrowHat, zanyArrowHat}
		};

	}

	/// <summary>
	/// Both branches instantiate, so the caller always receives a new scene object to own.
	/// </summary>
	public GameObject StatueItemInstanceForTag(string tag) {
		
		GameObject prefabInstance = null;

		// Tags with no prop prefab are shown on a full statue instead: a default StatueSettings is
		// built and the one slot matching the item's type is replaced.
		if (!instance.statueItemPrefabDictionary.ContainsKey (tag)) {

			prefabInstance = GameObject.Instantiate (instance.soloStatueFab);

			StatueSettings settings = StatueSettings.DefaultStatueSettings ();

			prefabInstance.transform.position = prefabInstance.transform.position;

			// If the item's type matches none of the four checked types, the statue keeps the
			// default settings unchanged.
			StatueItem statueItem = StatueItem.StatueItemWithTag (tag);

			if (statueItem.type == StatueSettings.statueItemTypePose) {
				settings.pose = statueItem;
			} else if (statueItem.type == StatueSettings.statueItemTypeHandwear) {
				settings.handwear = statueItem;
			} else if (statueItem.type == StatueSettings.statueItemTypeHeadwear) {
				settings.headwear = statueItem;
			} else if (statueItem.type == StatueSettings.statueItemTypeMaterial) {
				settings.material = statueItem;
			}

			// Applies the settings to the new statue, so the instance is returned already
			// configured.
			prefabInstance.GetComponent<GuardStatuePoseController> ().DisplayForStatueSettings (settings);

		} else {

			// A mapped tag yields a fresh copy of its prop prefab with no statue around it.
			prefabInstance = GameObject.Instantiate(instance.statueItemPrefabDictionary[tag]);
		}

		return prefabInstance;
	}
}
