/*
 * Keeps one persistent instance that tracks which special-ability tags are currently on, built
 * from the current daily reward and the statue's four equipped items. Awake reads the active daily
 * reward and the settings of the "Statue" object. After that, saved daily rewards and changed
 * statue settings each trigger a rebuild. Each rebuild clears the table, enables the tag of an
 * unused daily reward plus any tags mapped from the statue's handwear, headwear, material and
 * pose, then raises OnSpecialAbilitiesUpdated. Other code asks about a tag through
 * SpecialAbilityEnabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialAbilityManager : MonoBehaviour {

	public delegate void SpecialAbilitiesUpdatedDelegate(SpecialAbilityManager abilityManager);
	public static event SpecialAbilitiesUpdatedDelegate OnSpecialAbilitiesUpdated;

	public static SpecialAbilityManager instance;

	StatueSettings statueSettings;
	DailyReward dailyReward;

	/// <summary>
	/// Maps an ability tag to its flag. Reload clears the table and writes only true entries, so a
	/// tag that is absent reads as disabled.
	/// </summary>
	Dictionary<string, bool> enabledSpecialAbilities = new Dictionary<string, bool>();

	void Awake() {
		// singleton
		if (instance != null) {
			Destroy(this);
		} else {
			instance = this;
			DontDestroyOnLoad(this);
		}

		// The daily reward is read before the statue settings load, so the first Reload already
		// includes it.
		dailyReward = DailyReward.CurrentActiveReward();

		// Requires an object named "Statue" with a GuardStatuePoseController in the scene when
		// Awake runs.
		GameObject statue = GameObject.Find("Statue");
		GuardStatuePoseController poseController = statue.GetComponent<GuardStatuePoseController>();

		LoadForStatueSettings(poseController.GetStatueSettings());
	}

	void OnEnable() {
		PersistenceController.OnDailyRewardsSaved += OnDailyRewardUpdate;
		GuardStatuePoseController.OnStatueSettingsChanged += OnStatueSettingsChanged;
	}

	void OnDisable() {
		PersistenceController.OnDailyRewardsSaved -= OnDailyRewardUpdate;
		GuardStatuePoseController.OnStatueSettingsChanged -= OnStatueSettingsChanged;
	}

	void OnDailyRewardUpdate (List<DailyReward> dailyRewards) {
		dailyReward = DailyReward.CurrentActiveReward();
		Reload();
	}

	void OnStatueSettingsChanged (GuardStatuePoseController poseController, StatueSettings statueSettings) {
		LoadForStatueSettings(statueSettings);
	}

	// Loading

	void LoadForStatueSettings (StatueSettings statueSettings) {
		// Null settings keep whatever settings were stored before and skip the rebuild.
		if (statueSettings == null) {
			return;
		}

		this.statueSettings = statueSettings;

		Reload();
	}

	void Reload () {
		// Clearing first drops abilities from items that are no longer equipped and from a reward
		// that has since been used.
		DisableAllSpecialAbilities();

		List<string> specialAbilityTags = new List<string>();

		// A reward counts only until it is used. A null tag from it is ignored later by
		// EnableSpecialAbility.
		if (dailyReward != null && !dailyReward.hasUsed) {
			specialAbilityTags.Add(dailyReward.specialAbilityTag);
		}

		if (statueSettings != null) {
			specialAbilityTags.AddRange(SpecialAbilitiesForStatueSettings(statueSettings));
		}

		foreach (string specialAbilityTag in specialAbilityTags) {
			EnableSpecialAbility(specialAbilityTag);
		}

		if (OnSpecialAbilitiesUpdated != null) {
			OnSpecialAbilitiesUpdated(this);
		}
	}

	/// <summary>
	/// Any lookup may return null for an item with no ability, and such items are skipped. For
	/// example, if only the pose maps to an ability, the list holds one tag. All four slots must be
	/// set, because each slot's tag is read.
	/// </summary>
	List<string> SpecialAbilitiesForStatueSettings (StatueSettings statueSettings) {
		string handwearSpecialAbility = SpecialAbility.SpecialAbilityForStatueItem(statueSettings.handwear.tag);
		string headwearSpecialAbility = SpecialAbility.SpecialAbilityForStatueItem(statueSettings.headwear.tag);
		string materialSpecialAbility = SpecialAbility.SpecialAbilityForStatueItem(statueSettings.material.tag);
		string poseSpecialAbility = SpecialAbility.SpecialAbilityForStatueItem(statueSettings.pose.tag);

		List<string> specialAbilities = new List<string>();

		if (handwearSpecialAbility != null) {
			specialAbilities.Add(handwearSpecialAbility);
		}
		if (headwearSpecialAbility != null) {
			specialAbilities.Add(headwearSpecialAbility);
		}
		if (materialSpecialAbility != null) {
			specialAbilities.Add(materialSpecialAbility);
		}
		if (poseSpecialAbility != null) {
			specialAbilities.Add(poseSpecialAbility);
		}

		return specialAbilities;
	}

	// Enabling special abilities

	void EnableSpecialAbility (string specialAbility) {
		if (specialAbility == null) {
			return;
		}

		// A duplicate tag just sets the same entry to true again.
		enabledSpecialAbilities[specialAbility] = true;
	}

	void DisableSpecialAbility (string specialAbility) {
		if (specialAbility == null) {
			return;
		}

		enabledSpecialAbilities[specialAbility] = false;
	}

	void DisableAllSpecialAbilities () {
		enabledSpecialAbilities.Clear();
	}

	// Checking special abilities

	public bool SpecialAbilityEnabled (string specialAbilityTag) {
		bool isEnabled = false;

		// TryGetValue leaves the flag false when the tag is absent. A null tag makes the
		// dictionary throw.
		enabledSpecialAbilities.TryGetValue(specialAbilityTag, out isEnabled);

		return isEnabled;
	}

}
