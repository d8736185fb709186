/*
 * Defines the catalogue of statue customisation items. Each static factory builds a fresh
 * StatueItem for one pose, headwear, handwear or material, and fills its tag and type from
 * StatueSettings constants. The four All… methods gather those factories into per-category lists,
 * and AllItems joins them into the full set of 43 items. StatueItemWithTag builds a tag-keyed
 * dictionary from AllItems on its first call and answers every later lookup from it, so lookups
 * return shared cached instances while direct factory calls return new ones. Each category has
 * exactly one item marked isDefaultItem, and every item with probability 0 is either that default
 * or carries an achievementTag.
 */
using System.Collections.Generic;

public class StatueItem
{
	/// <summary>
	/// Non-zero only on items that have neither isDefaultItem nor an achievementTag; the values run
	/// from 1 (ThronePose, LazerSword) up to 200 (WoodMaterial).
	/// </summary>
	public int probability;
	public string displayName;
	/// <summary>
	/// StatueItemWithTag matches on this field and never on displayName; if two items shared a tag,
	/// the one AllItems adds later would replace the earlier one in the cache.
	/// </summary>
	public string tag;
	/// <summary>
	/// Always one of the four StatueSettings item-type constants, matching the All… list that the
	/// item belongs to.
	/// </summary>
	public string type;
	/// <summary>
	/// Left null on items that are not achievement-gated; when set, it is the result of
	/// StatueSettings.AchievementForItem applied to the item's own tag.
	/// </summary>
	public string achievementTag;
	/// <summary>
	/// True for exactly one item per category (BazookaPose, PlainHead, DefaultStopSign,
	/// ConcreteMaterial) and false for all the others.
	/// </summary>
	public bool isDefaultItem;

	/// <summary>
	/// Lazily built tag-to-item cache that is filled on the first StatueItemWithTag call and never
	/// rebuilt, so the items it returns are shared between callers and any change to their fields
	/// persists.
	/// </summary>
	static Dictionary<string, StatueItem> _StatueItemDictionary;

	public static StatueItem BazookaPose()
	{
		return new StatueItem {
			displayName = "Bazooka",
			tag = StatueSettings.bazookaPose,
			type = StatueSettings.statueItemTypePose,
			probability = 0,
			isDefaultItem = true
		};
	}
	
	/// <summary>
	/// AchievementForItem runs on every call to this factory, because each call constructs a new
	/// object.
	/// </summary>
	public static StatueItem KickflipPose()
	{
		return new StatueItem {
			displayName = "Kickflip",
			tag = StatueSettings.kickflipPose,
			type = StatueSettings.statueItemTypePose,
			probability = 0,
			achievementTag = StatueSettings.AchievementForItem(StatueSettings.kickflipPose)
		};
	}
	
	public static StatueItem HeavyMetalPose()
	{
		return new StatueItem {
			displayName = "Heavy Metal",
			tag = StatueSettings.heavyMetalPose,
			type = StatueSettings.statueItemTypePose,
			probability = 100
		};
	}
	
	public static StatueItem ThronePose()
	{
		return new StatueItem {
			displayName = "Throne",
			tag = StatueSettings.thronePose,
			type = StatueSettings.statueItemTypePose,
			probability = 1
		};
	}
	
	public static StatueItem MeditationPose()
	{
		return new StatueItem {
			displayName = "Meditation",
			tag = StatueSettings.meditationPose,
			type = StatueSettings.statueItemTypePose,
			probability = 0,
			achievementTag = StatueSettings.AchievementForItem(StatueSettings.meditationPose)
		};
	}
	
	public static StatueItem NapoleanPose()
	{
		return new StatueItem {
			displayName = "Napolean",
			tag = StatueSettings.napoleanPose,
			type = StatueSettings.statueItemTypePose,
			probability = 5
		};
	}
	
	public static StatueItem Sexy1Pose()
	{
		return new StatueItem {
			displayName = "Seductive",
			tag = StatueSettings.sexy1Pose,
			type = StatueSettings.statueItemTypePose,
			probability = 80
		};
	}
	
	public static StatueItem Sexy2Pose()
	{
		return new StatueItem {
			displayName = "Sexy",
			tag = StatueSettings.sexy2Pose,
			type = StatueSettings.statueItemTypePose,
			probability = 0,
			achievementTag = StatueSettings.AchievementForItem(StatueSettings.sexy2Pose)
		};
	}
	
	public static StatueItem WaynesawPose()
	{
		return new StatueItem {
			displayName = "WayneSaw",
			tag = StatueSettings.waynesawPose,
			type = StatueSettings.statueItemTypePose,
			achievementTag = StatueSettings.AchievementForItem(StatueSettings.waynesawPose),
			probability = 0
		};
	}

	public static StatueItem JoJoPose()
	{
		return new StatueItem {
			displayName = "Anime",
			tag = StatueSettings.jojoPose,
			type = StatueSettings.statueItemTypePose,
			probability = 0,
			achievementTag = StatueSettings.AchievementForItem(StatueSettings.jojoPose)
		};
	}

	public static StatueItem GodSlugPose()
	{
		return new StatueItem {
			displayName = "God Slug",
			tag = StatueSettings.godSlugPose,
			type = StatueSettings.statueItemTypePose,
			probability = 0,
			achievementTag = StatueSettings.AchievementForItem(StatueSettings.godSlugPose)
		};
	}
	
	public static StatueItem DefaultStopSign()
	{
		return new StatueItem {
			displayName = "Stop Sign",
			tag = StatueSettings.handwearDefaultStopSign,
			type = StatueSettings.statueItemTypeHandwear,
			probability = 0,
			isDefaultItem = true
		};
	}
	
	/// <summary>
	/// displayName and tag are independent fields, so changing the displayed text here does not
	/// change how StatueItemWithTag finds this item.
	/// </summary>
	public static StatueItem Beer()
	{
		return new StatueItem {
			displayName = "Cough Syrup",
			tag = StatueSettings.handwearBeer,
			type = StatueSettings.statueItemTypeHandwear,
			probability = 70
		};
	}
	
	public static StatueItem LazerSword()
	{
		return new StatueItem {
			displayName = "Vape Pen",
			tag = StatueSettings.handwearLazerSword,
			type = StatueSettings.statueItemTypeHandwear,
			probability = 1
		};
	}
	
	public static StatueItem SkullAndSpine()
	{
		return new StatueItem {
			displayName = "Trophy Skull",
			tag = StatueSettings.handwearSkullAndSpine,
			type = StatueSettings.statueItemTypeHandwear,
			probability = 0,
			achievementTag = StatueSettings.AchievementForItem(StatueSettings.handwearSkullAndSpine)
		};
	}
	
	public static StatueItem Hammer()
	{
		return new StatueItem {
			displayName = "Mjolnir",
			tag = StatueSettings.handwearHammer,
			type = StatueSettings.statueItemTypeHandwear,
			probability = 0,
			achievementTag = StatueSettings.AchievementForItem(StatueSettings.handwearHammer)
		};
	}
	
	public static StatueItem Sword()
	{
		return new StatueItem {
			displayName = "Sword",
			tag = StatueSettings.handwearSword,
			type = StatueSettings.statueItemTypeHandwear,
			probability = 100
		};
	}
	
	public static StatueItem Maraca()
	{
		return new StatueItem {
			displayName = "Maraca",
			tag = StatueSettings.handwearMaraca,
			type = StatueSettings.statueItemTypeHandwear,
			probability = 0,
			achievementTag = StatueSettings.AchievementForItem(StatueSettings.handwearMaraca)
		};
	}
	
	public static StatueItem PersonalMassager()
	{
		return new StatueItem {
			displayName = "Personal Massager",
			tag = StatueSettings.handwearPersonalMassager,
			type = StatueSettings.statueItemTypeHandwear,
			probability = 0,
			achievementTag = StatueSettings.AchievementForItem(StatueSettings.handwearPersonalMassager)
		};
	}
	
	public static StatueItem Torch()
	{
		return new StatueItem {
			displayName = "Torch",
			tag = StatueSettings.handwearTorch,
			type = StatueSettings.statueItemTypeHandwear,
			probability = 0,
			achievementTag = StatueSettings.AchievementForItem(StatueSettings.handwearTorch)
		};
	}
	
	public static StatueItem Hotdog()
	{
		return new StatueItem {
			displayName = "Sausage King",
			tag = StatueSettings.handwearHotdog,
			type = StatueSettings.statueItemTypeHandwear,
			probability = 0,
			achievementTag = StatueSettings.AchievementForItem(StatueSettings.handwearHotdog)
		};
	}
	
	public static StatueItem PlainHead()
	{
		return new StatueItem {
			displayName= "Plain",
			tag = StatueSettings.headwearPlain,
			type = StatueSettings.statueItemTypeHeadwear,
			probability=0,
			isDefaultItem = true
		};
	}
	
	public static StatueItem Crown()
	{
		return new StatueItem {
			displayName= "Crown",
			tag = StatueSettings.headwearCrown,
			type = StatueSettings.statueItemTypeHeadwear,
			probability=0,
			achievementTag = StatueSettings.AchievementForItem(StatueSettings.headwearCrown)
		};
	}
	
	public static StatueItem JasonMask()
	{
		return new StatueItem {
			displayName= "Jason Mask",
			tag = StatueSettings.headwearJasonMask,
			type = StatueSettings.statueItemTypeHeadwear,
			probability=0,
			achievementTag = StatueSettings.AchievementForItem(StatueSettings.headwearJasonMask)
		};
	}
	
	public static StatueItem PonyTail()
	{
		return new StatueItem {
			displayName= "Pony Tail",
			tag = StatueSettings.headwearPonytail,
			type = StatueSettings.statueItemTypeHeadwear,
			probability=100
		};
	}
	
	public static StatueItem MadTopHat()
	{
		return new StatueItem {
			displayName= "Mad Hatter Top Hat",
			tag = StatueSettings.headwearMadTopHat,
			type = StatueSettings.statueItemTypeHeadwear,
			probability=80
		};
	}
	
	public static StatueItem ArrowHat()
	{
		return new StatueItem {
			displayName= "Arrow Hat",
			tag = StatueSettings.headwearZanyArrowHat,
			type = StatueSettings.statueItemTypeHeadwear,
			probability=40
		};
	}
	
	public static StatueItem LibertyCrown()
	{
		return new StatueItem {
			displayName= "Liberty Crown",
			tag = StatueSettings.headwearLibertyCrown,
			type = StatueSettings.statueItemTypeHeadwear,
			probability=40
		};
	}
	
	public static StatueItem Sombrero()
	{
		return new StatueItem {
			displayName= "Sombrero",
			tag = StatueSettings.headwearSombrero,
			type = StatueSettings.statueItemTypeHeadwear,
			probability=40
		};
	}
	
	public static StatueItem VikingHelmet()
	{
		return new StatueItem {
			displayName= "Viking Helmet",
			tag = StatueSettings.headwearVikingHelmet,
			type = StatueSettings.statueItemTypeHeadwear,
			probability=0,
			achievementTag = StatueSettings.AchievementForItem(StatueSettings.headwearVikingHelmet)
		};
	}
	
	public static StatueItem CatsEars()
	{
		return new StatueItem {
			displayName= "Cat Ears",
			tag = StatueSettings.headwearCatEars,
			type = StatueSettings.statueItemTypeHeadwear,
			probability=0,
			achievementTag = StatueSettings.AchievementForItem(StatueSettings.headwearCatEars)
		};
	}
	
	public static StatueItem Fedora()
	{
		return new StatueItem {
			displayName= "Fedora + Neckbeard",
			type = StatueSettings.statueItemTypeHeadwear,
			tag = StatueSettings.headwearFedora,
			probability=0,
			achievementTag = StatueSettings.AchievementForItem(StatueSettings.headwearFedora)
		};
	}
	
	public static StatueItem BirdBeak()
	{
		return new StatueItem {
			displayName= "Bird Beak",
			tag = StatueSettings.headwearBird,
			type = StatueSettings.statueItemTypeHeadwear,
			probability=0,
			achievementTag = StatueSettings.AchievementForItem(StatueSettings.headwearBird)
		};
	}
	
	public static StatueItem BubbleGumMaterial()
	{
		return new StatueItem {
			displayName = "Bubble Gum",
			tag = StatueSettings.materialBubblegum,
			type = StatueSettings.statueItemTypeMaterial,
			probability=40
		};
	}
	
	public static StatueItem ConcreteMaterial()
	{
		return new StatueItem {
			displayName = "Concrete",
			tag = StatueSettings.materialConcrete,
			type = StatueSettings.statueItemTypeMaterial,
			probability=0,
			isDefaultItem = true
		};
	}
	
	public static StatueItem DiamondMaterial()
	{
		return new StatueItem {
			displayName = "Diamond",
			tag = StatueSettings.materialDiamond,
			type = StatueSettings.statueItemTypeMaterial,
			probability=20
		};
	}

	public static StatueItem FurMaterial()
	{
		return new StatueItem {
			displayName = "Fur",
			tag = StatueSettings.materialFur,
			type = StatueSettings.statueItemTypeMaterial,
			probability=30
		};
	}
	
	public static StatueItem GoldMaterial()
	{
		return new StatueItem {
			displayName = "Gold",
			tag = StatueSettings.materialGold,
			type = StatueSettings.statueItemTypeMaterial,
			probability=30
		};
	}
	
	public static StatueItem MarbleMaterial()
	{
		return new StatueItem {
			displayName = "Marble",
			tag = StatueSettings.materialMarble,
			type = StatueSettings.statueItemTypeMaterial,
			probability=100
		};
	}
	
	public static StatueItem MeatMaterial()
	{
		return new StatueItem {
			displayName = "Meat",
			tag = StatueSettings.materialMeat,
			type = StatueSettings.statueItemTypeMaterial,
			probability=70
		};
	}
	
	public static StatueItem SilverMaterial()
	{
		return new StatueItem {
			displayName = "Silver",
			tag = StatueSettings.materialSilver,
			type = StatueSettings.statueItemTypeMaterial,
			probability=50
		};
	}
	
	public static StatueItem SnakeskinMaterial()
	{
		return new StatueItem {
			displayName = "Snakeskin",
			tag = StatueSettings.materialSnakeskin,
			type = StatueSettings.statueItemTypeMaterial,
			probability=25
		};
	}
	
	public static StatueItem WoodMaterial()
	{
		return new StatueItem {
			displayName = "Wood",
			tag = StatueSettings.materialWood,
			type = StatueSettings.statueItemTypeMaterial,
			probability=200
		};
	}

	/// <summary>
	/// Builds a new list of 11 new instances on each call; the order comes from these Add calls
	/// rather than from declaration order, and AllItems keeps this order.
	/// </summary>
	public static List<StatueItem> AllPoses()
	{
		List<StatueItem> items = new List<StatueItem>();
		
		items.Add(BazookaPose());
		items.Add(KickflipPose());
		items.Add(Sexy1Pose());
		items.Add(HeavyMetalPose());
		items.Add(ThronePose());
		items.Add(WaynesawPose());
		items.Add(MeditationPose());
		items.Add(Sexy2Pose());
		items.Add(NapoleanPose());
		items.Add(JoJoPose());
		items.Add(GodSlugPose());

		return items;
	}
	
	/// <summary>
	/// Twelve headwear items, with the default PlainHead first.
	/// </summary>
	public static List<StatueItem> AllHeadwear()
	{
		List<StatueItem> items = new List<StatueItem>();
		
		items.Add(PlainHead());
		items.Add(Crown());
		items.Add(JasonMask());
		items.Add(PonyTail());
		items.Add(MadTopHat());
		items.Add(ArrowHat());
		items.Add(LibertyCrown());
		items.Add(Sombrero());
		items.Add(VikingHelmet());
		items.Add(CatsEars());
		items.Add(Fedora());
		items.Add(BirdBeak());

		return items;
	}

	/// <summary>
	/// Ten handwear items, with the default DefaultStopSign first.
	/// </summary>
	public static List<StatueItem> AllHandwear()
	{
		List<StatueItem> items = new List<StatueItem>();
		
		items.Add(DefaultStopSign());
		items.Add(Beer());
		items.Add(LazerSword());
		items.Add(Hammer());
		items.Add(Sword());
		items.Add(SkullAndSpine());
		items.Add(Maraca());
		items.Add(PersonalMassager());
		items.Add(Torch());
		items.Add(Hotdog());

		return items;
	}

	/// <summary>
	/// Ten materials, with the default ConcreteMaterial first; the other nine probability values
	/// add up to 200+100+70+50+40+30+30+25+20 = 565.
	/// </summary>
	public static List<StatueItem> AllMaterials()
	{
		List<StatueItem> items = new List<StatueItem>();
		
		items.Add(ConcreteMaterial());
		items.Add(WoodMaterial());
		items.Add(MarbleMaterial());
		items.Add(MeatMaterial());
		items.Add(SilverMaterial());
		items.Add(BubbleGumMaterial());
		items.Add(FurMaterial());
		items.Add(GoldMaterial());
		items.Add(SnakeskinMaterial());
		items.Add(DiamondMaterial());
		
		return items;
	}

	/// <summary>
	/// Joins poses, headwear, handwear and materials in that order, giving 11 + 12 + 10 + 10 = 43
	/// freshly built items.
	/// </summary>
	public static List<StatueItem> AllItems()
	{
		List<StatueItem> items = new List<StatueItem>();
		
		items.AddRange(AllPoses());
		items.AddRange(AllHeadwear());
		items.AddRange(AllHandwear());
		items.AddRange(AllMaterials());

		return items;
	}

	/// <summary>
	/// Returns the cached item whose tag equals the argument, or null when the argument is null or
	/// when no item has that tag.
	/// </summary>
	public static StatueItem StatueItemWithTag(string tag){

		// The cache is built on first use, so callers need no setup call before their first
		// lookup.
		if (_StatueItemDictionary == null) {
			_StatueItemDictionary = new Dictionary<string, StatueItem>();

			foreach (StatueItem item in AllItems()){
				// Uses indexer assignment rather than Add, so a repeated tag overwrites the
				// earlier entry instead of throwing.
				_StatueItemDictionary[item.tag] = item;
			}
		}

		// This check is needed because Dictionary.TryGetValue throws ArgumentNullException on a
		// null key.
		if (tag != null) {
			StatueItem item = null;
			// On a miss, TryGetValue sets item to null, so an unknown tag returns null rather than
			// raising an exception.
			_StatueItemDictionary.TryGetValue(tag, out item);
			return item;
		}

		return null;
	}

}
