/*
 * Defines the string tags that name special abilities, plus three lookups over them: tag to
 * display name, tag to statue item tag, and item tag back to ability tag. The first two tables are
 * static readonly dictionaries filled when the class initialises. The reverse table is built from
 * the item table on the first reverse lookup and reused after that. For an unknown non-null tag,
 * the item lookup returns null and the other two return fixed fallback strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpecialAbility
{
    /// <summary>
    /// These fields are static but not readonly, and the dictionaries below take their values as
    /// keys during class initialisation. Assigning a field later therefore changes the field but
    /// not any dictionary key.
    /// </summary>
    public static string specialAbilityAllPedosVegan = "specialAbilityAllPedosVegan";
    public static string specialAbilityAlwaysNight   = "specialAbilityAlwaysNight";
    public static string specialAbilityAlwaysSunset  = "specialAbilityAlwaysSunset";
    public static string specialAbilityAlwaysDay     = "specialAbilityAlwaysDay";
    public static string specialAbilityShorterBazookaCooldown = "specialAbilityShorterBazookaCooldown";
    public static string specialAbilityScoreMultiplier10Percent = "specialAbilityScoreMultiplier10Percent";
    public static string specialAbilityBoozeIsPoints = "specialAbilityBoozeIsPoints";
    public static string specialAbilityBoozeCommon = "specialAbilityBoozeCommon";
    /// <summary>
    /// The stored string writes Airstrike with a lowercase s, unlike the field name. Lookups
    /// compare strings exactly, so callers should pass the field rather than a retyped name.
    /// </summary>
    public static string specialAbilityAirStrikeCommon = "specialAbilityAirstrikeCommon";
    /// <summary>
    /// This tag and the next two begin with a capital S, unlike the others. Dictionary keys are
    /// case-sensitive, so a lowercase variant would be a different key.
    /// </summary>
    public static string specialAbilityHellCommon = "SpecialAbilityHellCommon";
    public static string specialAbilityGiantCommon = "SpecialAbilityGiantCommon";
    public static string specialAbilityAbductionCommon = "SpecialAbilityAbductionCommon";
    public static string specialAbilityShorterConeCooldown = "specialAbilityShorterConeCooldown";
    public static string specialAbilityCoinPickupDouble = "specialAbilityCoinPickupDouble";
    public static string specialAbilityFireBlood = "specialAbilityFireBlood";
    public static string specialAbilityTrafficConeTrees = "specialAbilityTrafficConeTrees";
    public static string specialAbilityPedosMoonwalk = "specialAbilityPedosMoonwalk";
    public static string specialAbilitySmashedPedosWorth10Points = "specialAbilitySmashedPedosWorth10Points";
    public static string specialAbilityBiplanesMoreCommon = "specialAbilityBiplanesMoreCommon";
    public static string specialAbilityWhiteExplosions = "specialAbilityWhiteExplosions";
    public static string specialAbilityNoPants = "specialAbilityNoPants";
    public static string specialAbilityExtremeViolence = "specialAbilityExtremeViolence";
    public static string specialAbilityDoublePointsCarExplosion = "specialAbilityDoublePointsCarExplosion";
    public static string specialAbilityGuitarSolo = "specialAbilityGuitarSolo";
    public static string specialAbilityGuardFloats = "specialAbilityGuardFloats";
    public static string specialAbilityGreenBlood = "specialAbilityGreenBlood";
    public static string specialAbilityFireElectricRockets = "specialAbilityFireElectricRockets";
    public static string specialAbilityFireChainsaws = "specialAbilityFireChainsaws";
    public static string specialAbilityDoFlip = "specialAbilityDoFlip";
    public static string specialAbilityCarsExplodeIntoBlood = "specialAbilityCarsExplodeIntoBlood";
    public static string specialAbilityPeopleConfettiDeath = "specialAbilityPeopleConfettiDeath";
    public static string specialAbilityCarConfettiExplosion = "specialAbilityCarConfettiExplosion";
    public static string specialAbilityLumberjackCostume = "specialAbilityLumberjackCostume";
    public static string specialAbilityGreekCostume = "specialAbilityGreekCostume";
    public static string specialAbilityChefCostume = "specialAbilityChefCostume";
    public static string specialAbilityKnightCostume = "specialAbilityKnightCostume";
    /// <summary>
    /// As with the Mr Monopoly tag below, the stored string leaves out the Costume suffix that the
    /// field name carries.
    /// </summary>
    public static string specialAbilityCheerleaderCostume = "specialAbilityCheerleader";
    public static string specialAbilityKingCostume = "specialAbilityKingCostume";
    public static string specialAbilityElvisCostume = "specialAbilityElvisCostume";
    public static string specialAbilityDaveyCrockettCostume = "specialAbilityDaveyCrockettCostume";
    public static string specialAbilityMrMonopolyCostume = "specialAbilityMrMonopoly";
    public static string specialAbilityRainbowRoad = "specialAbilityRainbowRoad";
    public static string specialAbilityExtraGore = "specialAbilityExtraGore";
    public static string specialAbilityFoodCars = "specialAbilityFoodCars";
    public static string specialAbilityCats = "specialAbilityCats";
    public static string specialAbilityMoreBirds = "specialAbilityMoreBirds";
    public static string specialAbilityVibrate = "specialAbilityVibrate";
    public static string specialAbilityBirdsEyeView = "specialAbilityBirdsEyeView";
    public static string specialAbilityTrafficConesSkullSpikes = "specialAbilityTrafficConesSkullSpikes";
    public static string specialAbilityRedditTheme = "specialAbilityRedditTheme";
    public static string specialAbilityFerris = "specialAbilityFerris";
    public static string specialAbilityNoteFromMom = "specialAbilityNoteFromMom";
    public static string specialAbilityHellOnEarth = "specialAbilityHellOnEarth";
    public static string specialAbilityMariachiMusic = "specialAbilityMariachiMusic";
    /// <summary>
    /// The stored string capitalises Cones, and the 2X tag below stores a lowercase x, so both
    /// differ from their field names.
    /// </summary>
    public static string specialAbilityUnlimitedBombcones = "specialAbilityUnlimitedBombCones";
    public static string specialAbility2XMultiplier = "specialAbility2xMultiplier";
    public static string specialAbilityDoubleBazooka = "specialAbilityDoubleBazooka";
    public static string specialAbilityFreeBazooka = "specialAbilityFreeBazooka";
    public static string specialAbilityUFOHelper = "specialAbilityUFOHelper";
    public static string specialAbilityAlwaysAirstrikes = "specialAbilityAlwaysAirstrikes";

    /// <summary>
    /// Instance fields for one ability's tag and display name; the static methods here neither read
    /// nor set them.
    /// </summary>
    public string tag;
    public string displayName;

    /// <summary>
    /// Every tag constant above has exactly one entry here. The collection initialiser calls Add,
    /// so a repeated key would throw during class initialisation and leave every member of
    /// SpecialAbility unusable.
    /// </summary>
    public static readonly Dictionary<string,string> SpecialAbilityDisplayNames = new Dictionary<string,string>()
    {
        { specialAbilityAlwaysNight, "Always Night" },
        { specialAbilityAlwaysSunset,"Always Sunset" },
        { specialAbilityAlwaysDay, "Always Day" },
        { specialAbilityAllPedosVegan, "All pedestrians are vegan" },
        { specialAbilityScoreMultiplier10Percent, "Score Multiplier (+10%)" },
        { specialAbilityBoozeIsPoints, "Cough Syrup is points" },
        { specialAbilityBoozeCommon, "More Cough Syrup powerups!"},
        { specialAbilityAirStrikeCommon, "More airstrike powerups!"},
        { specialAbilityHellCommon, "More hell powerups!" },
        { specialAbilityGiantCommon, "More donut powerups!" },
        { specialAbilityAbductionCommon, "More UFO abductions!" },
        { specialAbilityShorterConeCooldown, "Traffic cones recharge faster!" },
        { specialAbilityShorterBazookaCooldown, "Shorter Bazooka Cooldown!" },
        { specialAbilityCoinPickupDouble, "Coin pickups worth 2X!" },
        { specialAbilityFireBlood, "Combustible pedestrians!"},
        { specialAbilityTrafficConeTrees, "Traffic cones are trees!"},
        { specialAbilityPedosMoonwalk, "Pedestrians do the moonwalk"},
        { specialAbilitySmashedPedosWorth10Points, "Smashed pedos worth 10 points"},
        { specialAbilityBiplanesMoreCommon, "More biplanes to shoot down"},
        { specialAbilityWhiteExplosions, "White explosions!" },
        { specialAbilityNoPants, "Play with no pants!" },
        { specialAbilityExtremeViolence, "Extreme violence" },
        { specialAbilityDoublePointsCarExplosion, "2X points for exploding cars!" },
        { specialAbilityGuitarSolo, "Guitar solo when car explodes" },
        { specialAbilityGuardFloats, "Guard floats above the ground" },
        { specialAbilityGreenBlood, "Pedestrians exlode into green mess" },
        { specialAbilityFireElectricRockets, "Bazooka fires electric rockets" },
        { specialAbilityFireChainsaws, "Bazooka fires chainsaws" },
        { specialAbilityDoFlip, "Do a Barrel Roll" },
        { specialAbilityCarsExplodeIntoBlood, "Cars explode in bloody mess" },
        { specialAbilityPeopleConfettiDeath, "People explode into confetti" },
        { specialAbilityCarConfettiExplosion, "Cars explode into confetti" },
        { specialAbilityDaveyCrockettCostume, "Davey Crockett costume" },
        { specialAbilityLumberjackCostume, "Lumberjack Costume" },
        { specialAbilityGreekCostume, "Toga Costume" },
        { specialAbilityChefCostume, "Chef Costume" },
        { specialAbilityKnightCostume, "Knight Costume" },
        { specialAbilityCheerleaderCostume, "Cheerleader Costume" },
        { specialAbilityKingCostume, "King Costume" },
        { specialAbilityElvisCostume, "Rock'n'Roll Costume" },
        { specialAbilityMrMonopolyCostume, "Rich Guy Costume" },
        { specialAbilityRainbowRoad, "Rainbow Road" },
        { specialAbilityExtraGore, "Extra Gore" },
        { specialAbilityFoodCars, "Hamburger Cars" },
        { specialAbilityCats, "Cats" },
        { specialAbilityMoreBirds, "More Birds" },
        { specialAbilityVibrate, "Vibrate on climax" },
        { specialAbilityBirdsEyeView, "Bird's Eye View" },
        { specialAbilityTrafficConesSkullSpikes, "Terrifying Traffic Cones" },
        { specialAbilityRedditTheme, "Circle Jerk Mode" },
        { specialAbilityFerris, "It Is So Choice" },
        { specialAbilityNoteFromMom, "Grandma Loves You" },
        { specialAbilityHellOnEarth, "HELL ON EARTH" },
        { specialAbilityMariachiMusic, "MARIACHI MODE" },
        { specialAbilityUnlimitedBombcones, "Unlimited traffic bomb cones" },
        { specialAbility2XMultiplier, "Double points!" },
        { specialAbilityDoubleBazooka, "Double Barrel Bazooka!" },
        { specialAbilityFreeBazooka, "Bazooka!" },
        { specialAbilityUFOHelper, "Little Alien Helpers!" },
        { specialAbilityAlwaysAirstrikes, "Always airstrike powerups!" }
    };

    /// <summary>
    /// Only abilities tied to a statue item appear here, so tags such as the always-day or
    /// double-bazooka ones map to no item. Keys are ability tags and values are StatueSettings item
    /// tags. A repeated ability tag would throw at initialisation, but a repeated item tag is
    /// accepted.
    /// </summary>
    public static readonly Dictionary<string,string> SpecialAbilityStatueItems = new Dictionary<string, string>()
    {
        { specialAbilityMariachiMusic, StatueSettings.headwearSombrero },
        { specialAbilityCoinPickupDouble, StatueSettings.headwearCrown },
        { specialAbilityPeopleConfettiDeath, StatueSettings.headwearZanyArrowHat },
        { specialAbilityExtraGore, StatueSettings.headwearJasonMask },
        { specialAbilityRainbowRoad, StatueSettings.headwearPonytail },
        { specialAbilityBoozeIsPoints, StatueSettings.handwearMaraca },
        { specialAbilityBoozeCommon, StatueSettings.handwearBeer },
        { specialAbilityAirStrikeCommon, StatueSettings.handwearSword },
        { specialAbilityHellCommon, StatueSettings.handwearSkullAndSpine },
        { specialAbilityGiantCommon, StatueSettings.handwearTorch },
        { specialAbilityAbductionCommon, StatueSettings.handwearLazerSword },
        { specialAbilityFerris, StatueSettings.handwearHotdog },
        { specialAbilityDoFlip, StatueSettings.kickflipPose },
        { specialAbilityCarsExplodeIntoBlood, StatueSettings.thronePose },
        { specialAbilityCarConfettiExplosion, StatueSettings.sexy2Pose },
        { specialAbilityPedosMoonwalk, StatueSettings.headwearMadTopHat },
        { specialAbilityFoodCars, StatueSettings.headwearLibertyCrown },
        { specialAbilityVibrate, StatueSettings.handwearPersonalMassager },
        { specialAbilityWhiteExplosions, StatueSettings.sexy1Pose },
        { specialAbilityBirdsEyeView, StatueSettings.napoleanPose },
        { specialAbilityHellOnEarth, StatueSettings.heavyMetalPose },
        { specialAbilityNoteFromMom, StatueSettings.meditationPose },
        { specialAbilityFireChainsaws, StatueSettings.waynesawPose },
        { specialAbilityAllPedosVegan, StatueSettings.godSlugPose },
        { specialAbilityLumberjackCostume, StatueSettings.materialWood },
        { specialAbilityGreekCostume, StatueSettings.materialMarble },
        { specialAbilityChefCostume, StatueSettings.materialMeat },
        { specialAbilityKnightCostume, StatueSettings.materialSilver },
        { specialAbilityCheerleaderCostume, StatueSettings.materialBubblegum },
        { specialAbilityFireElectricRockets, StatueSettings.jojoPose },
        { specialAbilityKingCostume, StatueSettings.materialGold },
        { specialAbilityElvisCostume, StatueSettings.materialSnakeskin },
        { specialAbilityMrMonopolyCostume, StatueSettings.materialDiamond },
        { specialAbilityDaveyCrockettCostume, StatueSettings.materialFur },
        { specialAbilityShorterBazookaCooldown, StatueSettings.handwearHammer },
        { specialAbilityCats, StatueSettings.headwearCatEars },
        { specialAbilityTrafficConesSkullSpikes, StatueSettings.headwearVikingHelmet },
        { specialAbilityRedditTheme, StatueSettings.headwearFedora },
        { specialAbilityMoreBirds, StatueSettings.headwearBird }
    };

    /// <summary>
    /// The reverse of SpecialAbilityStatueItems, keyed by statue item tag. It stays null until the
    /// first SpecialAbilityForStatueItem call fills it.
    /// </summary>
    public static Dictionary<string, string> StatueItemSpecialAbility;

    /// <summary>
    /// Finds the item that grants an ability. Unlike the other two lookups, it has no fallback
    /// string.
    /// </summary>
    public static string StatueItemForSpecialAbility(string specialAbilityTag)
    {
        string statueItemTag;
        // TryGetValue leaves statueItemTag null when the ability has no item, so
        // specialAbilityAlwaysDay yields null. A null argument makes TryGetValue throw
        // ArgumentNullException.
        SpecialAbilityStatueItems.TryGetValue(specialAbilityTag, out statueItemTag);
        return statueItemTag;
    }

    /// <summary>
    /// Worked trace: StatueSettings.headwearCrown maps back to specialAbilityCoinPickupDouble,
    /// whose display name is "Coin pickups worth 2X!".
    /// </summary>
    public static string SpecialAbilityForStatueItem(string statueItemTag)
    {       
        // Only a null check guards the build, so the map is filled once and later calls reuse
        // whatever map the field holds.
        if(StatueItemSpecialAbility == null)
        {
            StatueItemSpecialAbility = new Dictionary<string, string>();
            foreach(KeyValuePair<string,string> item in SpecialAbilityStatueItems)
            {
                // The indexer overwrites instead of throwing, so if two abilities share an item
                // tag, the pair enumerated last wins.
                StatueItemSpecialAbility[item.Value] = item.Key;
            }
        }

        string specialAbilityTag;
        StatueItemSpecialAbility.TryGetValue(statueItemTag, out specialAbilityTag);
        // A missing item tag falls back to "SpecialAbilityUnknown". That string is not a key in
        // SpecialAbilityDisplayNames, so passing it on yields the placeholder below.
        if(specialAbilityTag == null) { specialAbilityTag = "SpecialAbilityUnknown"; }
        return specialAbilityTag;
    }

    public static string DisplayNameForSpecialAbility(string specialAbilityTag)
    {
        string displayName;
        SpecialAbilityDisplayNames.TryGetValue(specialAbilityTag, out displayName);
        // TryGetValue sets displayName to null on a miss, so any tag without an entry, including
        // the reverse lookup's fallback, shows the placeholder text.
        if(displayName == null) { displayName = "ability display name not set"; }
        return displayName;
    }


}
