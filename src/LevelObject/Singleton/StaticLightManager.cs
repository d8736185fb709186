/*
 * Persistent singleton holding three scene spotlights. Gameplay turns off the additional statue
 * light and the title light, and the main menu turns them back on. Neither method touches the
 * upgrades light.
 */
using UnityEngine;

public class StaticLightManager : MonoBehaviour {

	public Light statueSpotLightAdditional;
	public Light statueSpotLightUpgrades;
	public Light titleSpotLight;

	public static StaticLightManager instance;

	void Awake () {
		if (instance != null) {
			Destroy(this);
		} else {
			instance = this;
			DontDestroyOnLoad(this);
		}
	}

	public void DisableStatueAndTitleLightsForGameplay () {
		statueSpotLightAdditional.gameObject.SetActive(false);
		titleSpotLight.gameObject.SetActive(false);
	}

	public void EnableStatueAndTitleLightsForMainMenu () {
		statueSpotLightAdditional.gameObject.SetActive(true);
		titleSpotLight.gameObject.SetActive(true);
	}
}
