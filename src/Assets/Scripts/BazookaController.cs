/*
 * Fires rockets from a bazooka child object and enforces a cooldown between shots. Awake finds the
 * bazooka and its rocket spawn point under PlayerModel and takes its material. Shoot shakes the
 * camera, plays sounds and spawns a rocket whose type depends on the enabled special abilities. It
 * then tints the bazooka red and fades it back to white. CanShoot reports false until
 * EndRefractory clears the lock.
 */
using UnityEngine;
using DG.Tweening;

public class BazookaController : MonoBehaviour {
	private bool duringRefractoryPeriod;
	private GameObject bazooka;
	private GameObject rocketSpawnPoint;
	private Material bazookaMaterial;

	private float defaultRefractoryPeriod = 1.0f;
	private float shortRefractoryPeriod = 0.75f;

	void Awake () 
	{
		bazooka = transform.FindChild("PlayerModel").FindChild("Bazooka").gameObject;
		rocketSpawnPoint = bazooka.transform.FindChild("RocketSpawn").gameObject;
		bazookaMaterial = bazooka.GetComponent<Renderer>().material;
		bazookaMaterial.color = Color.white;
	}

	float RefractoryPeriod()
	{
		// The shorter-cooldown ability cuts the lock from 1 s to 0.75 s. The same value drives
		// both the colour fade and the unlock timer.
		return SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityShorterBazookaCooldown) ? shortRefractoryPeriod : defaultRefractoryPeriod;
	}

	void Start()
	{
		ShowBazooka();
	}
	
	public bool CanShoot()
	{
		return !duringRefractoryPeriod;
	}

	public GameObject GetBazooka()
	{
		return bazooka;
	}

	public void Shoot()
	{
		Camera.main.GetComponent<CameraShake>().DoSmallShake();
		SoundEffectsController.instance.PlayRocketFire();
		SoundEffectsController.instance.PlayMissileEngine();

		var bazookaFab = PrefabFetcher.instance.bazookaRocketFab;
		var rocket = Instantiate(bazookaFab);
		var rocketType = RocketType.bazookaRocket;

		// Electric rockets win when both abilities are enabled; with neither, the plain bazooka
		// rocket is used.
		if (SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityFireElectricRockets))
		{
			rocketType = RocketType.electricityBall;
		}
		else if (SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityFireChainsaws))
		{
			rocketType = RocketType.chainSaw;
		}

		rocket.GetComponent<RocketController>().SetRocketType(rocketType);

		rocket.transform.position = rocketSpawnPoint.transform.position;
		    
		duringRefractoryPeriod = true;

		bazookaMaterial.color = Color.red;

		bazookaMaterial.DOColor(Color.white, RefractoryPeriod()).SetEase(Ease.InExpo);

		// Invoke finds the method by its string name, so renaming EndRefractory would leave the
		// cooldown lock in place.
		Invoke("EndRefractory", RefractoryPeriod());
	}

	void ShowBazooka()
	{

	}

	void HideBazooka()
	{

	}

	void EndRefractory()
	{
		bazookaMaterial.color = Color.white;
		duringRefractoryPeriod = false;
	}
}
