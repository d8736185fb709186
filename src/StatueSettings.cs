/*
 * Holds the four items a statue wears, string tags for every item and item type, the default
 * outfit, and a two-way map between item tags and the achievements that unlock them. Lookups
 * compare the string values, not the field names. Several values differ from their names, such as
 * the "headware" spelling and "materialSnakeSkin". The forward map is fixed when the type loads.
 * The reverse map is built from it on the first ItemForAchievement call and cached in a public
 * static field.
 */
using System.Collections.Generic;
using UnityEngine;

// StatueSettings reference item names since we want to lock these once they are released,
// and assume these tags will never change

// StatueSettings also handles default items since these settings are used to pick between the special ability

public class StatueSettings {

	// Poses
	public static string bazookaPose = "bazookaPose";
	public static string kickflipPose = "kickflipPose";
	public static string heavyMetalPose = "heavyMetalPose";
	public static string thronePose = "thronePose";
	public static string meditationPose = "meditationPose";
	public static string napoleanPose = "napoleanPose";
	public static string sexy1Pose = "sexy1Pose";
	public static string sexy2Pose = "sexy2Pose";
	public static string waynesawPose = "waynesawPose";
	public static string jojoPose = "jojoPose";
	public static string godSlugPose = "godSlugPose";

	// Handwear
	public static string handwearBeer = "handwearBeer";
	public static string handwearDefaultStopSign = "handwearDefaultStopSign";
	public static string handwearLazerSword = "handwearLazerSword";
	public static string handwearHammer = "handwearHammer";
	public static string handwearSkullAndSpine = "handwearSkullAndSpine";
	public static string handwearSword = "handwearSword";
	public static string handwearMaraca = "handwearMaraca";
	public static string handwearPersonalMassager = "handwearPersonalMassager";
	public static string handwearTorch = "handwearTorch";
	public static string handwearHotdog = "handwearHotdog";

	// Headwear
	public static string headwearPlain = "headwarePlain";
	public static string headwearCrown = "headwareCrown";
	public static string headwearJasonMask = "headwareJasonMask";
	/// <summary>
	/// The value's casing ("PonyTail") differs from the field name, and matching uses the exact
	/// value.
	/// </summary>
	public static string headwearPonytail = "headwarePonyTail";
	public static string headwearMadTopHat = "headwareMadTopHat";
	public static string headwearZanyArrowHat = "headwareZanyArrowHat";
	public static string headwearLibertyCrown = "headwareLibertyCrown";
	public static string headwearSombrero = "headwareSombrero";
	public static string headwearVikingHelmet = "headwareVikingHelmet";
	public static string headwearCatEars = "headwareCatEars";
	public static string headwearFedora = "headwareFedora";
	public static string headwearBird = "headwareBird";

	// Material
	public static string materialBubblegum = "materialBubblegum";
	public static string materialConcrete = "materialConcrete";
	public static string materialDiamond = "materialDiamond";
	public static string materialFur = "materialFur";
	public static string materialGold = "materialGold";
	public static string materialMarble = "materialMarble";
	public static string materialMeat = "materialMeat";
	public static string materialSilver = "materialSilver";
	public static string materialSnakeskin = "materialSnakeSkin";
	public static string materialWood = "materialWood";

	// Item Type
	public static string statueItemTypePose = "statueItemTypePose";
	public static string statueItemTypeHandwear = "statueItemTypeHandwear";
	public static string statueItemTypeHeadwear = "statueItemTypeHeadwear";
	public static string statueItemTypeMaterial = "statueItemTypeMaterial";

	/// <summary>
	/// The four equipped slots. SpecialAbilityManager reads the tag of every slot, so none may be
	/// null there.
	/// </summary>
	public StatueItem pose;
	public StatueItem handwear;
	public StatueItem headwear;
	public StatueItem material;

	/// <summary>
	/// Returns a new instance each call: bazooka pose, plain head, stop sign and concrete.
	/// </summary>
	public static StatueSettings DefaultStatueSettings () {
		return new StatueSettings() {
			pose = StatueItem.BazookaPose(),
			headwear = StatueItem.PlainHead(),
			handwear = StatueItem.DefaultStopSign(),
			material = StatueItem.ConcreteMaterial()
		};
	}

	// Achievement Map

	public static string AchievementForItem (string item) {
		// The indexer throws KeyNotFoundException for an item with no achievement, while
		// ItemForAchievement returns null in that case.
		return AchievementForItemMap[item];
	}

	public static string ItemForAchievement (string achievement) {
		// Built on first use as the inverse of the forward map. If two items shared an achievement
		// value, the later one enumerated would win.
		if (ItemForAchievementMap == null) {
			ItemForAchievementMap = new Dictionary<string, string>();
			foreach (string item in AchievementForItemMap.Keys) {
				ItemForAchievementMap[AchievementForItemMap[item]] = item;
			}
		}

		// An unknown achievement returns null.
		if (ItemForAchievementMap.ContainsKey(achievement)) {
			return ItemForAchievementMap[achievement];
		}

		return null;
	}

	/// <summary>
	/// A null value is what makes ItemForAchievement rebuild the cache.
	/// </summary>
	public static Dictionary<string, string> ItemForAchievementMap;

	/// <summary>
	/// Eighteen entries, and items not listed here (such as the defaults) have no achievement. This
	/// initializer must stay below the tag fields: static initializers run in source order, so it
	/// would otherwise read null keys, which Dictionary rejects.
	/// </summary>
	static Dictionary<string, string> AchievementForItemMap = new Dictionary<string, string>() {
		{ kickflipPose, Achievement.achievementScore10000 },
		{ meditationPose, Achievement.achievementMultiplier120 },
		{ handwearSkullAndSpine, Achievement.achievement250PedosSquished },
		{ handwearHammer, Achievement.achievementSave30PeopleOneRun },
		{ headwearCrown, Achievement.achievementSaveWholeTown },
		{ headwearJasonMask, Achievement.achievementDestroy1000Cars },
		{ jojoPose, Achievement.achievementDestroy100Cars },
		{ headwearVikingHelmet, Achievement.achievement30DemonsSquishedOneRun },
		{ handwearTorch, Achievement.achievementSaveNobody },
		{ handwearMaraca, Achievement.achievementDrunkTwice },
		{ handwearPersonalMassager, Achievement.achievement5Recoveries },
		{ sexy2Pose, Achievement.achievementSave500LifetimePeople },
		{ headwearCatEars , Achievement.achievementSave60PeopleOneRun},
		{ headwearFedora , Achievement.achievementScore50000},
		{ headwearBird , Achievement.achievementSave250LifetimePeople}, 
		{ handwearHotdog , Achievement.achievementSaveHalfTown},
		{ waynesawPose , Achievement.achievementMultiplier64},
		{ godSlugPose , Achievement.achievement500PedosSquished}
	};
}
