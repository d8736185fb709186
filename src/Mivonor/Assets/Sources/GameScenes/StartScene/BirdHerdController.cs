/*
 * Shows or hides the moreBirds group according to the more-birds special ability. The state is
 * read from SpecialAbilityManager.instance once in Start. It is applied again whenever the manager
 * raises OnSpecialAbilitiesUpdated, which is subscribed only while the component is enabled.
 * defaultBirds is never changed here.
 */
using UnityEngine;

public class BirdHerdController : MonoBehaviour
{
    public GameObject defaultBirds;
    public GameObject moreBirds;

    bool showMoreBirds;

    void Start()
    {
        UpdateForSpecialAbilities(SpecialAbilityManager.instance);

    }

    private void OnEnable()
    {
        SpecialAbilityManager.OnSpecialAbilitiesUpdated += OnSpecialAbilitiesUpdated;
    }

    void OnDisable()
    {
        SpecialAbilityManager.OnSpecialAbilitiesUpdated -= OnSpecialAbilitiesUpdated;
    }

    void OnSpecialAbilitiesUpdated(SpecialAbilityManager abilityManager)
    {
        UpdateForSpecialAbilities(abilityManager);
    }

    void UpdateForSpecialAbilities(SpecialAbilityManager abilityManager)
    {
        SetShowMoreBirds(abilityManager.SpecialAbilityEnabled(SpecialAbility.specialAbilityMoreBirds));
    }

    public void SetShowMoreBirds(bool birds)
    {
        showMoreBirds = birds;
        moreBirds.SetActive(showMoreBirds);
    }
}
