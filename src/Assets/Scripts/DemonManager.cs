/*
 * Shows or hides the player and statue demons according to whether the hell-on-earth special
 * ability is enabled. The check runs at start and again whenever the ability manager reports an
 * update.
 */
using System.Collections.Generic;
using UnityEngine;

public class DemonManager : MonoBehaviour {
	public GameObject playerDemon;
	public GameObject statueDemon;

	bool demonsActive;

	// Use this for initialization
	void Start () {
		bool active = SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityHellOnEarth);
		// The initial state is applied without explosions.
		SetDemonsActive(active, false);
	}

	void OnEnable () {
		SpecialAbilityManager.OnSpecialAbilitiesUpdated += OnSpecialAbilitiesUpdated;
	}

	void OnDisable () {
		SpecialAbilityManager.OnSpecialAbilitiesUpdated -= OnSpecialAbilitiesUpdated;
	}

	void OnSpecialAbilitiesUpdated (SpecialAbilityManager abilityManager) {
		bool active = SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityHellOnEarth);
		SetDemonsActive(active, true);
	}
	
	/// <summary>
	/// An explosion is spawned at each demon's position only when the call is animated and the
	/// state differs from the previous call; demonsActive holds that previous state.
	/// </summary>
	void SetDemonsActive(bool active, bool animated) {

		// Check if we should do a change animation
		bool previouslyEnabled = demonsActive;
		demonsActive = active;

		Debug.Log ("DEMONS");

		// Loop over all demons that should be enabled/disabled
		var changingDemons = new List<GameObject>() {playerDemon, statueDemon};
		foreach (GameObject demon in changingDemons) {
			if (animated && previouslyEnabled != active) {
				GameObject explosion = GameObject.Instantiate(PrefabFetcher.instance.demonExplosion);
				explosion.transform.position = demon.transform.position;
			}
			demon.SetActive(active);
		}
	}
}
