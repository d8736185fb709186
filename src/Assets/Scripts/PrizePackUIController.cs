/*
 * Runs the prize reveal screen, showing a queue of rank-ups followed by achievements one entry at
 * a time. Each entry appears as a randomly chosen spinning prize pack drawn through a
 * render-texture camera. SetRankUps or SetAchievements must fill the queue before Start, which
 * wires the buttons and shows the first entry. The player taps the pack: early taps shake it, and
 * the last one bursts it and swaps in a model of the won statue item with its name and ability.
 * Done then moves to the next entry, and after the final one Keep Playing and Edit Loadout hand
 * control back through the two delegates.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class PrizePackUIController : UIViewController {

	public GameObject lightFab;

	public GameObject contentView;
	public Button tapButton;
	/// <summary>
	/// Taps 1 and 2 shake the pack; tap 3 opens it.
	/// </summary>
	private int tapsRequired = 3;
	public GameObject foundPrizeLabel;
	public GameObject tapLabel;
	public Button doneButton;
	public Button editLoadOutButton;
	public Button keepPlayingButton;

	public GameObject unlockedItemLabel;
	public Text unlockedGameObjectText;
	public Text unlockedAbilityText;

	public RawImage renderTextureImage;

	public Text foundPrizeText;
	public Text achievementUnlockedText;
	public Text achievementDescriptionText;

	public GameObject backgroundGreen;
	private GameObject stars;
	public GameObject starsFab;

	public GameObject prizePack;
	public GameObject unlockedObject;
	private Light light;

	private bool hasLayedOut = false;
	private int tapCount;
	private bool exploding = false;

	private float explosionDuration = 0.5f;
	private float explosionTime;
	private bool rotating = true;

	Vector3 unlockedItemNormalScale;
	Vector3 prizePackNormalScale;

	private List<GameObject> prizePackOptions;

	private List<Achievement> achievements = null;
	private List<RankUp> rankUps = null;
	/// <summary>
	/// Starts at -1 so the first ShowNextItem moves to index 0.
	/// </summary>
	private int currentlyShownItemIdx = -1;

	/// <summary>
	/// At most one of these two is set at a time; TapButtonTouched reads whichever is non-null to
	/// find the prize.
	/// </summary>
	Achievement currentAchievement = null;
	RankUp currentRankUp = null;

	/// <summary>
	/// Tag that AdjustRenderObject places objects by; null while the closed pack is showing.
	/// </summary>
	private string currentDisplayedObjectTag = null;

	/// <summary>
	/// Holds rank-ups first, then achievements; LoadItemsToShow rebuilds it whole.
	/// </summary>
	private List<System.Object> itemsToShow;

	void SetCurrentAchievement(Achievement achievement) {
		currentRankUp = null;
		currentAchievement = achievement;
		foundPrizeText.gameObject.SetActive(false);
		achievementDescriptionText.gameObject.SetActive(true);
		achievementUnlockedText.gameObject.SetActive(true);
		achievementDescriptionText.text = achievement.displayName;
	}

	void SetCurrentRankUp(RankUp rankUp) {
		currentAchievement = null;
		currentRankUp = rankUp;
		foundPrizeText.gameObject.SetActive(true);
		achievementDescriptionText.gameObject.SetActive(false);
		achievementUnlockedText.gameObject.SetActive(false);
	}

	public void SetAchievements(List<Achievement> achievements) {
		this.achievements = achievements;
		LoadItemsToShow();
	}

	public void SetRankUps(List<RankUp> rankUps) {
		this.rankUps = rankUps;
		LoadItemsToShow();
	}

	/// <summary>
	/// Rebuilt from both lists on every setter call, so the setters can run in either order and a
	/// null list just adds nothing.
	/// </summary>
	void LoadItemsToShow() {
		itemsToShow = new List<System.Object>();
		if (rankUps != null) {
			for (int i = 0; i < rankUps.Count; i++) {
				itemsToShow.Add(rankUps[i]);
			}
		}
		if (achievements != null) {
			for (int i = 0; i < achievements.Count; i++) {
				itemsToShow.Add(achievements[i]);
			}
		}
	}

	public override void Start() {
		base.Start();
		if (tapButton != null) {
			tapButton.onClick.AddListener(delegate { TapButtonTouched(); });
		}
		if (doneButton != null) {
			doneButton.onClick.AddListener(delegate { DoneButtonTouched(); });
		}
		keepPlayingButton.onClick.AddListener(delegate { KeepPlayingButtonTouched(); });
		editLoadOutButton.onClick.AddListener(delegate { EditLoadoutButtonTouched(); });
		// itemsToShow must hold at least one entry here, so a setter has to have run with a
		// non-empty list.
		ShowNextItem();
		light = Instantiate(lightFab).GetComponent<Light>();
	}

	public override void Show(bool animated, ViewControllerAnimationCompletion completion) {
		// Need to wait for the RenderTextureController to set the RectTransform's size
		if (!hasLayedOut) {
			SetHidden(true);
			// Runs once: after the callback sets hasLayedOut, later Show calls skip this block.
			WaitForLayoutComplete(renderTextureImage.GetComponent<RectTransform>(), 3, delegate {
				this.hasLayedOut = true;
				SetHidden(false);
				renderTextureImage.GetComponent<RenderTextureController>().CreateRenderTextureForImage();
			});
		}
	}

	public delegate void PrizePackUIDelegate(PrizePackUIController controller);

	public PrizePackUIDelegate OnEditLoadoutSelected;
	public PrizePackUIDelegate OnKeepPlayingSelected;

	private bool IsLastItem() {
		// True at the final entry, e.g. index 2 of 3 entries.
		return (currentlyShownItemIdx == (itemsToShow.Count - 1));
	}

	// Show the next item
	void ShowNextItem() {
		currentlyShownItemIdx += 1;
		ShowTapUI();
		HideUnlockedUI();
		tapCount = 0;
		// Cleared before LoadNewPrizePack so the pack's placement in AdjustRenderObject doesn't
		// follow the previous prize's tag.
		currentDisplayedObjectTag = null;
		System.Object rankUpOrAchievement = itemsToShow[currentlyShownItemIdx];
		if (rankUpOrAchievement is Achievement) {
			SetCurrentAchievement((Achievement)rankUpOrAchievement);
		} else if (rankUpOrAchievement is RankUp) {
			SetCurrentRankUp((RankUp)rankUpOrAchievement);
		}
		LoadNewPrizePack();
		ShowPrizePack(prizePack, true);
		// unlockedObject can be null before any pack has been opened; after that, the previous
		// prize shrinks away while the new pack grows.
		if (unlockedObject != null) {
			HideUnlockedObject(true);
		}
	}

	void LoadNewPrizePack() {
		prizePackOptions = new List<GameObject>() {
			PrefabFetcher.instance.lunchBoxFab,
			PrefabFetcher.instance.milkFab,
			PrefabFetcher.instance.prizeBoxFab,
			PrefabFetcher.instance.prizeGroceriesFab,
			PrefabFetcher.instance.prizePurseFab,
			PrefabFetcher.instance.walletFab
		};
		// One of six pack prefabs at random, with a shake component added for tap feedback.
		prizePack = GameObject.Instantiate(prizePackOptions.PickRandom());
		prizePack.AddComponent<PrizePackShake>();
		// Scale is recorded before ShowPrizePack sets it to zero, so the grow tween has its
		// target.
		prizePackNormalScale = prizePack.transform.localScale;
		AddRenderTextureObject(prizePack);
		Camera camFab = PrefabFetcher.instance.prizePackCam;
		// A new pack camera is made for each entry and handed to the render texture controller.
		Camera cam = Instantiate(camFab);
		Camera realCam = cam.GetComponent<Camera>();
		renderTextureImage.GetComponent<RenderTextureController>().SetCamera(realCam);

	}

	// Shows a newly-awarded prize pack
	void ShowPrizePack(GameObject prizePack, bool animated) {
		// The earned sound plays whether or not the pack animates.
		SoundEffectsController.instance.PlayPrizePackEarned();
		if (!animated) {
			prizePack.transform.localScale = prizePackNormalScale;
			return;
		}
		// Starts at zero and grows to the recorded scale over 0.5 s.
		prizePack.transform.localScale = new Vector3(0, 0, 0);
		iTween.ScaleTo(prizePack, iTween.Hash(
														  "scale", prizePackNormalScale,
														  "time", 0.5f
													  ));
	}

	// Hides a newly-awarded prize pack
	void HidePrizePack(GameObject prizePack, bool animated) {
		if (!animated) {
			prizePack.transform.localScale = new Vector3(0, 0, 0);
			return;
		}
		// Snaps to full scale first, so the shrink always starts from the normal size.
		prizePack.transform.localScale = prizePackNormalScale;
		iTween.ScaleTo(prizePack, iTween.Hash(
														  "scale", new Vector3(0, 0, 0),
														  "time", 0.5f
													  ));
	}

	// Shows a prize pack after it has been opened
	void ShowUnlockedObject(bool animated) {
		if (!animated) {
			unlockedObject.transform.localScale = unlockedItemNormalScale;
			return;
		}
		// Grows over 0.2 s after a 0.1 s delay.
		unlockedObject.transform.localScale = new Vector3(0, 0, 0);
		iTween.ScaleTo(unlockedObject, iTween.Hash(
															  "scale", unlockedItemNormalScale,
															  "time", 0.2f,
															  "delay", 0.1f
														  ));
	}

	// Hides a prize pack after it has been opened
	void HideUnlockedObject(bool animated) {
		if (!animated) {
			unlockedObject.transform.localScale = new Vector3(0, 0, 0);
			return;
		}
		unlockedObject.transform.localScale = unlockedItemNormalScale;
		iTween.ScaleTo(unlockedObject, iTween.Hash(
															  "scale", new Vector3(0, 0, 0),
															  "time", 0.2f
														  ));
	}

	// Spin objects
	void Update() {
		// Turns each visible object 1 degree about y per frame, so speed follows the frame rate
		// (60 fps gives 60 degrees per second); the pack stops once the burst deactivates it.
		if (prizePack.activeSelf) {
			Vector3 rotation = prizePack.transform.rotation.eulerAngles;
			rotation.y += 1;
			prizePack.transform.rotation = Quaternion.Euler(rotation);
		}
		if (unlockedObject != null && unlockedObject.activeSelf) {
			Vector3 rotation = unlockedObject.transform.rotation.eulerAngles;
			rotation.y += 1;
			unlockedObject.transform.rotation = Quaternion.Euler(rotation);
		}
	}

	void OnDestroy() {
		GameObject.Destroy(light.gameObject);
		GameObject.Destroy(prizePack);
		GameObject.Destroy(unlockedObject);
	}

	private void ShowTapUI() {
		tapLabel.SetActive(true);
		foundPrizeLabel.SetActive(true);
		// Re-enabled here because HideTapUI disables the button once a pack is opened.
		tapButton.enabled = true;
		foundPrizeLabel.GetComponent<RectTransform>().ShowFromLeft(0.25f, 0.0f, 0.2f);
		// The label starts turned 90 degrees on z and bounces back to its set rotation.
		iTween.RotateFrom(tapLabel, iTween.Hash(
																   "z", 90f,
																   "time", 0.5f,
																   "easetype", "easeOutBounce"
															   ));
	}

	private void HideTapUI() {
		tapLabel.SetActive(false);
		foundPrizeLabel.SetActive(false);
		tapButton.enabled = false;
	}

	private void ShowUnlockedUI() {
		// Buttons
		if (!IsLastItem()) {
			doneButton.gameObject.SetActive(true);
			doneButton.enabled = true;
			iTween.RotateFrom(doneButton.gameObject, iTween.Hash(
																					"z", 90f,
																					"time", 0.5f,
																					"delay", 0.5f,
																					"easetype", "easeOutBounce"
																				));
		} else {
			keepPlayingButton.gameObject.SetActive(true);
			editLoadOutButton.gameObject.SetActive(true);
			keepPlayingButton.GetComponent<RectTransform>().ShowFromRight(0.25f, 0.75f, 0.5f);
			editLoadOutButton.GetComponent<RectTransform>().ShowFromRight(0.25f, 0.5f, 0.5f);
		}
		// Item label
		unlockedItemLabel.SetActive(true);
		backgroundGreen.SetActive(true);
		unlockedItemLabel.GetComponent<RectTransform>().ShowFromRight(0.25f, 0.25f, 0.5f);
		// A new stars object is made on each reveal; stars keeps only the latest one for
		// HideUnlockedUI.
		stars = Instantiate(starsFab);
		stars.SetActive(true);
		renderTextureImage.GetComponent<RenderTextureController>().AddRenderObject(stars);
	}

	private void HideUnlockedUI() {
		doneButton.gameObject.SetActive(false);
		editLoadOutButton.gameObject.SetActive(false);
		keepPlayingButton.gameObject.SetActive(false);
		unlockedItemLabel.SetActive(false);
		// Null until the first reveal has made stars.
		if (stars != null) {
			stars.SetActive(false);
		}
	}

	// Handle taps on prize packs
	void TapButtonTouched() {
		tapCount++;
		// Taps before the third only shake the pack and play a tap sound.
		if (tapCount < tapsRequired) {
			prizePack.GetComponent<PrizePackShake>().DoLargeShake();
			SoundEffectsController.instance.PlayPrizePackTap();
		} else {

			SoundEffectsController.instance.PlayPrizePackOpen();

			StatueItem statueItem = null;
			// An achievement supplies its item directly, while a rank-up only carries a tag to
			// look up; if no item is found, the labels keep their earlier text.
			if (currentAchievement != null) {
				statueItem = currentAchievement.GetStatueItem();
			} else {
				statueItem = StatueItem.StatueItemWithTag(currentRankUp.statueItemTag);
			}
			if (statueItem != null) {
				unlockedGameObjectText.text = TextForStatueItem(statueItem);
				unlockedAbilityText.text = AbilityTextForStatueItem(statueItem);
			}

			// Start explosion
			exploding = true;
			explosionTime = Time.time;
			// The pack doubles in scale over 0.05 s and is then deactivated, which also stops
			// Update from spinning it.
			SimpleAnimation explodeAnimation = new SimpleAnimation(prizePack);
			explodeAnimation.duration = 0.05f;
			explodeAnimation.endLocalScale = 2.0f * prizePack.transform.localScale;
			explodeAnimation.completion += delegate {
				prizePack.SetActive(false);
			};
			explodeAnimation.Run();

			// Explosion fake object
			AddRenderTextureObject(GameObject.Instantiate(PrefabFetcher.instance.prizePackExplosion));

			// Start showing the prize pack contents
			string ItemTag = String.Empty;
			if (currentAchievement != null) {
				ItemTag = currentAchievement.GetStatueItem().tag;
			} else if (currentRankUp != null) {
				ItemTag = currentRankUp.statueItemTag;
			}
			unlockedObject = ObjectForStatueItem(ItemTag);
			// Set before AddRenderTextureObject so the prize is placed by its own tag; the
			// explosion above was placed while the tag was still null.
			currentDisplayedObjectTag = ItemTag;
			AddRenderTextureObject(unlockedObject);
			// Scale is taken before ShowUnlockedObject sets it to zero, since the grow tween
			// targets it.
			unlockedItemNormalScale = unlockedObject.transform.localScale;
			ShowUnlockedObject(true);

			// Show Unlocked UI
			HideTapUI();
			// HideTapUI disables the tap button, so further taps are ignored until ShowTapUI runs
			// for the next entry.
			ShowUnlockedUI();
		}
	}

	public void AddRenderTextureObject(GameObject renderObject) {
		renderTextureImage.GetComponent<RenderTextureController>().AddRenderObject(renderObject);
		AdjustRenderObject(renderObject);
	}

	/// <summary>
	/// Sets only the world y, chosen by the current tag. If no item matches (the closed pack and
	/// the explosion) or the tag is in smallObjects, y is 0.65. Other items get 0.4, and a few
	/// poses have their own heights, e.g. meditationPose 0.2 and sexy1Pose 0.5.
	/// </summary>
	private void AdjustRenderObject(GameObject renderObject) {
		Vector3 position = renderObject.transform.position;
		StatueItem statueItem = StatueItem.StatueItemWithTag(currentDisplayedObjectTag);
		if (statueItem == null) { // camera
			position.y = 0.65f;
		}
		List<String> smallObjects = new List<string> {
			StatueSettings.bazookaPose,
			StatueSettings.handwearBeer,
			StatueSettings.headwearCrown,
			StatueSettings.heavyMetalPose,
			StatueSettings.napoleanPose,
			StatueSettings.headwearJasonMask,
			StatueSettings.handwearLazerSword,
			StatueSettings.headwearLibertyCrown,
			StatueSettings.headwearMadTopHat,
			StatueSettings.handwearMaraca,
			StatueSettings.handwearHammer,
			StatueSettings.handwearPersonalMassager,
			StatueSettings.headwearPonytail,
			StatueSettings.kickflipPose,
			StatueSettings.handwearSkullAndSpine,
			StatueSettings.headwearSombrero,
			StatueSettings.handwearDefaultStopSign,
			StatueSettings.handwearSword,
			StatueSettings.thronePose,
			StatueSettings.handwearTorch,
			StatueSettings.headwearVikingHelmet,
			StatueSettings.waynesawPose,
			StatueSettings.headwearZanyArrowHat
		};

		if (smallObjects.Contains(currentDisplayedObjectTag)) {
			position.y = 0.65f;
		} else if (statueItem != null) {
			position.y = 0.4f;
			// Poses override the 0.4 default; jojoPose keeps 0.4.
			if (statueItem.type == StatueSettings.statueItemTypePose) {
				if (currentDisplayedObjectTag == StatueSettings.meditationPose) {
					position.y = 0.2f;
				} else if (currentDisplayedObjectTag == StatueSettings.sexy1Pose) {
					position.y = 0.5f;
				} else if (currentDisplayedObjectTag == StatueSettings.sexy2Pose) {
					position.y = 0.5f;
				} else if (currentDisplayedObjectTag == StatueSettings.jojoPose) {
					position.y = 0.4f;
				} else if (currentDisplayedObjectTag == StatueSettings.godSlugPose) {
					position.y = 0.2f;
				}
			}
		}
		renderObject.transform.position = position;
	}

	GameObject ObjectForStatueItem(string statueItemTag) {
		return PrefabFetcher.instance.StatueItemInstanceForTag(statueItemTag);
	}

	string TextForStatueItem(StatueItem item) {
		return item.displayName;
	}

	string AbilityTextForStatueItem(StatueItem item) {
		// Two lookups: item tag to ability identifier, then identifier to its display name.
		string abilityIdentifier = SpecialAbility.SpecialAbilityForStatueItem(item.tag);
		return SpecialAbility.DisplayNameForSpecialAbility(abilityIdentifier);
	}

	// Handle done events
	void DoneButtonTouched() {
		// Done is only shown while more entries remain, so the next index exists.
		ShowNextItem();
	}

	void EditLoadoutButtonTouched() {
		// Listeners are optional; the controller passes itself so the receiver can act on this
		// screen.
		if (OnEditLoadoutSelected != null) {
			OnEditLoadoutSelected(this);
		}
	}

	void KeepPlayingButtonTouched() {
		if (OnKeepPlayingSelected != null) {
			OnKeepPlayingSelected(this);
		}
	}

}
