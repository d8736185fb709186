/*
 * Shows a horizontally scrolling picker of statue items in one category, lets the player equip an
 * unlocked or default item, and moves the main camera to frame the statue. SetMode must run first:
 * it picks the list and title, loads view history and inventory, and builds one scroll cell per
 * item. When the centred cell changes, the button, title and description update and an owned item
 * is marked as viewed. Selecting an item equips it through the statue controller and redraws every
 * cell. Saving the inventory rebuilds the set of unlocked tags, and Hide saves the view history.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StatueItemPickerViewController : UIViewController {
	public Sprite arrowHat;
	public Sprite goldCrown;
	public Sprite bazooka;
	public Sprite bottle;
	public Sprite lotus;
	public Sprite mask;
	public Sprite guitar;
	public Sprite lightening;
	public Sprite hammer;
	public Sprite horse;
	public Sprite laserSword;
	public Sprite hat;
	public Sprite ponytail;
	public Sprite skateboard;
	public Sprite skull;
	public Sprite stopSign;
	public Sprite sword;
	public Sprite flame;
	public Sprite slug;
	public Sprite wayneSaw;
	public Sprite sexy1;
	public Sprite sexy2;
	public Sprite maracca;
	public Sprite sombrero;
	public Sprite torch;
	public Sprite massager;
	public Sprite viking;
	public Sprite liberty;
	public Sprite plainHead;
	public Sprite concrete;
	public Sprite wood;
	public Sprite marble;
	public Sprite meat;
	public Sprite silver;
	public Sprite bubblegum;
	public Sprite fur;
	public Sprite snakeskin;
	public Sprite diamond;
	public Sprite gold;
	public Sprite twitter;
	public Sprite catears;
	public Sprite fedora;
	public Sprite hotDogKing;

	public enum StatueItemPickerMode {
		poses,
		materials,
		headware,
		handware,
		all,
	}

	/// <summary>
	/// Category last passed to SetMode.
	/// </summary>
	StatueItemPickerMode mode;

	Inventory inventory;
	/// <summary>
	/// Set of unlocked tags (the value is always 1), rebuilt by LoadInventory and used by the cells
	/// and the centre callback.
	/// </summary>
	Dictionary<string,int> inventoryDictionary;
		
	public GameObject itemImageFab;
	public GameObject scrollContainer;
	public Text title;
	public Button selectButton;
	public Text itemTitle;
	public Text itemDescriptionText;

	/// <summary>
	/// Items in scroll order. An index here is also the HorizontalScrollView index, which the
	/// centre callback and LoadStatueItem both rely on.
	/// </summary>
	List <StatueItem> statueItems;

	/// <summary>
	/// Last centred item. SelectButtonTouched reads it, so an item must have been centred first.
	/// </summary>
	StatueItem highlightedItem;

	/// <summary>
	/// Tag-to-sprite cache, built on the first SpriteForItem call from the sprite fields as they
	/// are at that moment.
	/// </summary>
	Dictionary <string, Sprite> spritesForItems;

	GuardStatuePoseController statueController;
	GameObject mainCamera;
	CensusViewHistory viewHistory;
	/// <summary>
	/// Camera resting point worked out in Show. Bounce snaps away from it and eases back to it.
	/// </summary>
	Vector3 cameraBounceStart;

	void Awake () {
		// Requires an object named "Statue" with a GuardStatuePoseController.
		statueController = GameObject.Find("Statue").GetComponent<GuardStatuePoseController>();
	}

	void Start () {
		base.Start();

		if (selectButton != null) {
			selectButton.onClick.AddListener(() => SelectButtonTouched());
		}

		selectButton.EnableTouchSound(false);
		// Listens to the HorizontalScrollView on this same object.
		this.GetComponent<HorizontalScrollView>().OnCenterItemChanged += ScrollViewCenterItemChanged;
	}

	void OnEnable () {
		PersistenceController.OnInventorySaved += OnInventorySaved;
	}

	void OnDisable () {
		PersistenceController.OnInventorySaved -= OnInventorySaved;
	}

	/// <summary>
	/// Only the unlocked-tag set is rebuilt here. Cells show the new state the next time
	/// LoadStatueItem runs on them.
	/// </summary>
	void OnInventorySaved (Inventory inventory) {
		LoadInventory();
	}

	#region UIViewController overrides

	/// <summary>
	/// Saves the view history so viewed items keep their cleared badges, then hides the panel by
	/// setting alpha to 0 only. The animated and completion arguments are not used.
	/// </summary>
	public override void Hide (bool animated, ViewControllerAnimationCompletion completion) {

		if (viewHistory != null) {
			PersistenceController.SaveCensusViewHistory(viewHistory);
		}

		this.GetComponent<CanvasGroup>().alpha = 0;
	}

	public override bool HidesCoinsView () {
		return false;
	}

	public override void Show (bool animated, ViewControllerAnimationCompletion completion) {
		// Rest point is the StatueCamera position moved 1 unit down in x and 1.5 units up in y.
		// This is the same offset the MoveTo below targets, so a bounce settles exactly where the
		// show animation ends.
		cameraBounceStart = new Vector3(GameObject.FindGameObjectWithTag("StatueCamera").transform.position.x - 1f, GameObject.FindGameObjectWithTag("StatueCamera").transform.position.y + 1.5f, GameObject.FindGameObjectWithTag("StatueCamera").transform.position.z);

		// From() makes each tween start from the given value and animate back to the current
		// layout. The back button comes from two widths left and the select button from one height
		// below, both after 0.25 s. The scroll container starts at y = 0 and takes 0.5 s.
		backButton.GetComponent<RectTransform>().DOAnchorPosX(-2f * backButton.GetComponent<RectTransform>().rect.width, 0.25f).From().SetDelay(0.25f);
		selectButton.GetComponent<RectTransform>().DOAnchorPosY(-selectButton.GetComponent<RectTransform>().rect.height, 0.25f).From().SetDelay(0.25f);
		scrollContainer.GetComponent<RectTransform>().DOAnchorPosY(0, 0.5f).From();

		mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		// The camera eases to the rest point over 0.75 s and tilts 18 degrees further in x than
		// the StatueCamera.
		iTween.MoveTo(mainCamera, iTween.Hash("x", GameObject.FindGameObjectWithTag("StatueCamera").transform.position.x - 1f, "y", GameObject.FindGameObjectWithTag("StatueCamera").transform.position.y + 1.5f, "z", GameObject.FindGameObjectWithTag("StatueCamera").transform.position.z, "easeType", "easeOutExpo", "time", 0.75f, "islocal", false));
		iTween.RotateTo(mainCamera, iTween.Hash("x", GameObject.FindGameObjectWithTag("StatueCamera").transform.eulerAngles.x + 18f, "y", GameObject.FindGameObjectWithTag("StatueCamera").transform.eulerAngles.y, "z", GameObject.FindGameObjectWithTag("StatueCamera").transform.eulerAngles.z, "easeType", "easeOutExpo", "time", 0.75f, "islocal", false));

		this.GetComponent<CanvasGroup>().alpha = 1;
	}

	#endregion
		
	/// <summary>
	/// Rebuilt from scratch rather than updated, so unlocks that were removed also drop out.
	/// </summary>
	void LoadInventory() {
		inventory = PersistenceController.Inventory();
		inventoryDictionary = new Dictionary<string, int>();

		foreach (ItemUnlock unlock in inventory.unlocks) {
			inventoryDictionary[unlock.tag] = 1;
		}
	}

	/// <summary>
	/// Ownership is checked again here, and a locked item that is not a default does nothing.
	/// </summary>
	void SelectButtonTouched() {
		bool hasItem = inventory.HasUnlockedItemWithTag(highlightedItem.tag);
		bool isDefault = highlightedItem.isDefaultItem;
		if (hasItem || isDefault) {
			SoundEffectsController.instance.PlayStatuePartChange();
			Bounce();
			statueController.UpdateStatueSettingsWithItem(highlightedItem);
			AnalyticsManager.EquipStatueItem(highlightedItem.tag);
			// Every cell is redrawn because equipping one item moves the equipped circle away from
			// another cell.
			foreach (StatueItem item in statueItems) {
				LoadStatueItem(item);
			}
		}
	}

	/// <summary>
	/// Snaps the camera 2 units right of rest, then eases it back over 0.3 s. For example, a rest x
	/// of 4 jumps to 6 and returns to 4.
	/// </summary>
	void Bounce () {

		Vector3 b = cameraBounceStart;
		b.x = cameraBounceStart.x + 2f;
		mainCamera.transform.position = b;

		ReBound();
	}

	void ReBound () {
		iTween.MoveTo(mainCamera, iTween.Hash("position", cameraBounceStart, "easeType", "easeOutExpo", "time", 0.3, "delay", 0.0));
	}

	#region Horizontal scroll view callbacks

	void ScrollViewCenterItemChanged (HorizontalScrollView scrollView, int idx) {
		StatueItem item = statueItems[idx];
		// An item counts as owned when its tag is unlocked or it is a default item.
		bool hasItem = inventoryDictionary.ContainsKey(item.tag) || item.isDefaultItem;
		if (hasItem) {
			selectButton.gameObject.SetAlpha(1.0f);
			selectButton.enabled = true;
			selectButton.GetComponentInChildren<Text>().text = "Select";
			itemTitle.text = item.displayName;
		} else {
			// Locked state: the button is dimmed to 0.8 alpha, disabled and labelled "Locked", and
			// the title is cleared.
			selectButton.gameObject.SetAlpha(0.8f);
			selectButton.enabled = false;
			selectButton.GetComponentInChildren<Text>().text = "Locked";
			itemTitle.text = "";
		}

		// An owned item shows its ability's display name, or "Special Ability TBD" when no ability
		// maps to it. Default items show a blank description.
		if (hasItem) {
			string itemDescription = "Special Ability TBD";
			string specialAbility = SpecialAbility.SpecialAbilityForStatueItem(item.tag);
			if (specialAbility != null) {
				itemDescription = SpecialAbility.DisplayNameForSpecialAbility(specialAbility);
			}

			itemDescriptionText.text = itemDescription;
			if (item.isDefaultItem) {
				itemDescriptionText.text = "";
			}

		} else {
			// A locked item shows the name of the achievement that unlocks it, or "Prize Pack
			// Only" if it has none.
			if (item.achievementTag != null) {
				Achievement achievement = Achievement.AchievementWithTag(item.achievementTag);
				itemDescriptionText.text = achievement.displayName;
			} else {
				itemDescriptionText.text = "Prize Pack Only";
			}

		}

		highlightedItem = item;



		// Only owned items are marked as viewed. viewHistory is loaded by SetMode, so it must have
		// run first.
		if (inventory.HasUnlockedItemWithTag(highlightedItem.tag) || highlightedItem.isDefaultItem) {
			viewHistory.ViewStatueItem(highlightedItem.tag);
		}

	}

	#endregion

	#region Public

	/// <summary>
	/// A mode that matches no branch keeps the title "Title" and an empty list.
	/// </summary>
	public void SetMode(StatueItemPickerMode mode) {
		this.mode = mode;
		string title = "Title";
		List<StatueItem> items = new List<StatueItem>();
		if (mode == StatueItemPickerMode.poses) {
			title = "Poses";
			items = StatueItem.AllPoses();
		} else if (mode == StatueItemPickerMode.handware) {
			title = "Stuff";
			items = StatueItem.AllHandwear();
		} else if (mode == StatueItemPickerMode.headware) {
			title = "Head";
			items = StatueItem.AllHeadwear();
		} else if (mode == StatueItemPickerMode.materials) {
			title = "Materials";
			items = StatueItem.AllMaterials();
		} else if (mode == StatueItemPickerMode.all) {
			title = "Statue";
			items = StatueItem.AllItems();
		}

		this.title.text = title;
		this.statueItems = items;

		// View history and inventory must be loaded before the cells are built, because
		// LoadStatueItem reads both.
		viewHistory = PersistenceController.LoadCensusViewHistory();

		LoadInventory();

		List<ScrollViewItem> scrollItems = ScrollViewItemsForStatueItems(statueItems);
		this.GetComponent<HorizontalScrollView>().SetItems(scrollItems);
	}

	List<ScrollViewItem> ScrollViewItemsForStatueItems (List<StatueItem> statueItems) {
		List<ScrollViewItem> scrollViewItems = new List<ScrollViewItem>();

		foreach (StatueItem statueItem in statueItems) {

			ScrollViewItem scrollItem = new ScrollViewItem();
			scrollItem.width = 200; // Fixing the width of the scroll view items to make things easier

			GameObject itemImage = Instantiate(itemImageFab);
			StatueItemAssetController assetController = itemImage.GetComponent<StatueItemAssetController>();
			// Tags missing from the sprite map get a null sprite.
			assetController.itemImage.sprite = SpriteForItem(statueItem.tag);

			scrollItem.itemView = itemImage;

			scrollViewItems.Add(scrollItem);

			// Draws the lock tint, equipped circle and badge as soon as the cell is created.
			LoadStatueItem(statueItem, itemImage);
		}

		return scrollViewItems;
	}

	void LoadStatueItem (StatueItem statueItem) {
		// Finds the cell at the item's position, relying on statueItems matching the scroll order.
		int idx = statueItems.IndexOf(statueItem);
		ScrollViewItem item = GetComponent<HorizontalScrollView>().ItemAtIndex(idx);
		LoadStatueItem(statueItem, item.itemView);
	}

	void LoadStatueItem (StatueItem statueItem, GameObject itemView) {
		bool hasItem = inventoryDictionary.ContainsKey(statueItem.tag) || statueItem.isDefaultItem;
		StatueItemAssetController assetController = itemView.GetComponent<StatueItemAssetController>();
		if (hasItem == false) {
			// Locked items are tinted black as silhouettes. Owned items get a white, untinted
			// image.
			assetController.itemImage.color = new Color(0, 0, 0);
		} else {
			assetController.itemImage.color = new Color(1, 1, 1);
		}

		// The circle marks the equipped item. The badge marks an owned item that is not a default
		// and has not been viewed yet.
		assetController.backgroundCircle.SetActive(statueController.ItemEquipped(statueItem));
		assetController.badge.SetActive(hasItem && !viewHistory.HasViewedStatueItem(statueItem.tag) && !statueItem.isDefaultItem);
	}

	#endregion

	Sprite SpriteForItem (string itemTag) {
		// Built once. Sprite fields changed later are not picked up.
		if (spritesForItems == null) {
			spritesForItems = new Dictionary<string, Sprite>() {
				{ StatueSettings.headwearZanyArrowHat, arrowHat },
				{ StatueSettings.headwearCrown, goldCrown },
				{ StatueSettings.bazookaPose, bazooka },
				{ StatueSettings.handwearBeer, bottle },
				{ StatueSettings.meditationPose, lotus },
				{ StatueSettings.headwearJasonMask, mask },
				{ StatueSettings.heavyMetalPose, guitar },
				{ StatueSettings.jojoPose, lightening },
				{ StatueSettings.handwearHammer, hammer },
				{ StatueSettings.napoleanPose, horse },
				{ StatueSettings.handwearLazerSword, laserSword },
				{ StatueSettings.headwearMadTopHat, hat },
				{ StatueSettings.headwearPonytail, ponytail },
				{ StatueSettings.kickflipPose, skateboard },
				{ StatueSettings.handwearSkullAndSpine, skull },
				{ StatueSettings.handwearDefaultStopSign, stopSign },
				{ StatueSettings.handwearSword, sword },
				{ StatueSettings.thronePose, flame },
				{ StatueSettings.godSlugPose, slug },
				{ StatueSettings.waynesawPose, wayneSaw },
				{ StatueSettings.sexy1Pose, sexy1 },
				{ StatueSettings.sexy2Pose, sexy2 },
				{ StatueSettings.handwearMaraca, maracca },
				{ StatueSettings.headwearSombrero, sombrero },
				{ StatueSettings.handwearTorch, torch },
				{ StatueSettings.handwearPersonalMassager, massager },
				{ StatueSettings.headwearVikingHelmet, viking },
				{ StatueSettings.headwearLibertyCrown, liberty },
				{ StatueSettings.headwearPlain, plainHead },
				{ StatueSettings.materialConcrete, concrete },
				{ StatueSettings.materialWood, wood },
				{ StatueSettings.materialMarble, marble },
				{ StatueSettings.materialMeat, meat },
				{ StatueSettings.materialSilver, silver },
				{ StatueSettings.materialBubblegum, bubblegum },
				{ StatueSettings.materialFur, fur },
				{ StatueSettings.materialSnakeskin, snakeskin },
				{ StatueSettings.materialDiamond, diamond },
				{ StatueSettings.materialGold, gold },
				{ StatueSettings.headwearBird, twitter },
				{ StatueSettings.headwearCatEars , catears},
				{ StatueSettings.headwearFedora , fedora},
				{ StatueSettings.handwearHotdog , hotDogKing}
			};
		}

		Sprite sprite = null;
		// A tag that is not in the map returns null instead of throwing.
		if (spritesForItems.ContainsKey(itemTag)) {
			sprite = spritesForItems[itemTag];
		}

		return sprite;
	}

}
