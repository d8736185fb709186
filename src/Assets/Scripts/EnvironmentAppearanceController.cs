/*
 * Chooses the road material, normal or rainbow, from the rainbow-road special ability. The choice
 * is applied at start and whenever the ability manager reports an update. The appearance is
 * tracked as a string, and both road pieces get new materials only when it changes.
 */
using UnityEngine;

public class EnvironmentRoadAppearance {
	public static string normal = "normal";
	public static string rainbow = "rainbow";
}

public class EnvironmentAppearanceController : MonoBehaviour {
	
	public Material roadMaterialNormal;
	public Material roadMaterialRainbow;

	public GameObject road;
	public GameObject roadCurved;

	/// <summary>
	/// Null until the first call, so the first SetRoadAppearance call always differs and applies a
	/// material.
	/// </summary>
	string roadAppearance;

	// Use this for initialization
	void Start () {
		SetRoadAppearance(RoadAppearanceFromSpecialAbilities(SpecialAbilityManager.instance));
	}

	string RoadAppearanceFromSpecialAbilities(SpecialAbilityManager specialAbilityManager) {
		string appearance = EnvironmentRoadAppearance.normal;
		
		// The road is normal unless rainbow road is enabled.
		if (specialAbilityManager.SpecialAbilityEnabled (SpecialAbility.specialAbilityRainbowRoad)) {
			appearance = EnvironmentRoadAppearance.rainbow;
		}
		
		return appearance;
	}

	void OnEnable () {
		SpecialAbilityManager.OnSpecialAbilitiesUpdated += UpdateAppearanceFromSpecialAbilities;
	}
	
	void OnDisable () {
		SpecialAbilityManager.OnSpecialAbilitiesUpdated -= UpdateAppearanceFromSpecialAbilities;
	}

	void UpdateAppearanceFromSpecialAbilities(SpecialAbilityManager specialAbilitiesManager) {
		SetRoadAppearance(RoadAppearanceFromSpecialAbilities(specialAbilitiesManager));
	}
	
	public void SetRoadAppearance(string appearance) {
		string oldAppearance = roadAppearance;
		roadAppearance = appearance;
		
		Renderer roadRenderer = road.GetComponent<Renderer>();
		Renderer roadCurvedRenderer = roadCurved.GetComponent<Renderer>();
		
		// String == compares by value here; an appearance other than the two known ones is stored
		// but leaves both materials as they were.
		if (oldAppearance != roadAppearance) {
			if (roadAppearance == EnvironmentRoadAppearance.rainbow) {
				roadRenderer.material = roadMaterialRainbow;
				roadCurvedRenderer.material = roadMaterialRainbow;
			} else if (roadAppearance == EnvironmentRoadAppearance.normal) {
				roadRenderer.material = roadMaterialNormal;
				roadCurvedRenderer.material = roadMaterialNormal;
			}
		}
	}
}
