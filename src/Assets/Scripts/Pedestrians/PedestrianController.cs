/*
 * Moves a pedestrian across the road by its velocity each frame and handles being saved or being
 * hit by a car. GameUpdate advances the position, and once hasCrossed reports a bound reached it
 * raises OnPedestrianSaved and starts Celebrate, which sets celebrating so GameUpdate stops moving
 * it, walks it off, then destroys it. A trigger contact with a "Car"-tagged collider explodes the
 * pedestrian, adds a blood splat, disables its collider and raises OnPedestrianDied. SetPedestrian
 * must be called before either path, since both read pedestrian.tag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PedestrianController : MonoBehaviour {

	public bool backgroundCarnage;

	public bool loadingMode;
	public Vector3 velocity;
	private Animator animator;
	private Pedestrian pedestrian;
	private WorldGenerator worldGen;
	private bool celebrating;
	private GameObject meshObject;

	public static event PedestrianEvent OnPedestrianSaved;
	public static event PedestrianEvent OnPedestrianDied;


	private int celebratingHash = Animator.StringToHash("celebrating");
	// Use this for initialization
	void Awake () { 
		// Requires a child named "Mesh" carrying the Animator that SetVelocity and Celebrate
		// drive.
		meshObject = gameObject.transform.FindChild("Mesh").gameObject;


		animator = meshObject.GetComponent<Animator>();

		// The mesh is hidden rather than removed, so the animator stays assigned and SetVelocity
		// still works under the upvote visual.
		if(SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityRedditTheme)){
			meshObject.SetActive(false);
			GameObject upVote = Instantiate(PrefabFetcher.instance.upvoteFab);
			upVote.transform.SetParent(gameObject.transform);
			upVote.transform.localPosition = new Vector3(0f,0f,0f);
		}
	}

	void Start(){
		worldGen = GameObject.FindGameObjectWithTag("World").GetComponent<WorldGenerator>();
	}

	public void SetPedestrian(Pedestrian pedo){
		pedestrian = pedo;
	}

	public Pedestrian GetPedestrian()
	{
		return pedestrian;
	}

	public void SetLoadingMode()
	{
		loadingMode = true;
		GetComponent<Collider>().enabled = false;
	}

	public void SetVelocity (Vector3 velocity)
	{	
		this.velocity = velocity;

		// Animation speed follows walking speed, e.g. a velocity of magnitude 3 plays at 1.5.
		animator.speed = velocity.magnitude/2f;

		Vector3 forwardVectorCar = new Vector3(0f, 0f, 1f);
		// Signed angle from +z to the velocity about the y axis; it is negated for the Euler
		// rotation below.
		float angle = VectorHelper.SignedAngle ((velocity), forwardVectorCar, new Vector3 (0f, 1f, 0f));


		if(SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityPedosMoonwalk))
		{
			// Turns the model to face backwards while it keeps moving along the same velocity.
			angle += 180;
		}

		transform.rotation = Quaternion.Euler (0f, (-angle), 0);
	}

	IEnumerator Celebrate()
	{
		celebrating = true;
		animator.SetTrigger(celebratingHash);

		GameObject stars = Instantiate(PrefabFetcher.instance.savedPedoStars);


		if(pedestrian.tag != "Satan"){
			
			SoundEffectsController.instance.PlayPedoSaved();
		}
		
	
		stars.transform.SetParent(transform);
		stars.transform.localPosition = new Vector3(0f, 0f, 0f);

		// Frame counts, not durations: 30 frames at half speed, then 60 frames at double speed,
		// whatever the frame rate.
		for (int i = 0; i < 30; i++) {
			Vector3 pos = transform.position;
			float speed = 0.5f;

			pos += speed * velocity * Time.deltaTime;
			transform.position = pos;
			yield return null;
		}

		for (int i = 0; i < 60; i++) {
			Vector3 pos = transform.position;
			float speed = 2;

			pos += speed * velocity * Time.deltaTime;
			transform.position = pos;
			yield return null;
		}

		if (gameObject != null) {
			Destroy (gameObject);
		}
	}

	// Update is called once per frame
	void Update () {
		// Background pedestrians only drift and are never checked for crossing; loading mode
		// freezes movement altogether.
		if (backgroundCarnage) {
			BackgroundCarnageUpdate();
		}else if(!loadingMode){		
			GameUpdate();
		}
	}

	void BackgroundCarnageUpdate()
	{
		Vector3 pos = transform.position;
		pos += velocity * Time.deltaTime;
		transform.position = pos;

	}

	void GameUpdate()
	{
		if (celebrating) {
			return;
		}
		Vector3 pos = transform.position;
		pos += velocity * Time.deltaTime;
		transform.position = pos;

		// hasCrossed stays true after crossing, but Celebrate sets celebrating before its first
		// yield, so the saved event fires only once.
		if (hasCrossed ()) {
			if (OnPedestrianSaved != null) {
				OnPedestrianSaved(this.pedestrian, this);
			}
			this.StartCoroutine ("Celebrate");
		}
	}


	public void Explode(bool canFlyTowardsScreen) {

		GameObject fab = PrefabFetcher.instance.redBloodExplosion;
		
		if (SpecialAbilityManager.instance.SpecialAbilityEnabled (SpecialAbility.specialAbilityPeopleConfettiDeath)) {
			fab = PrefabFetcher.instance.pedoConfettiExplosion;
		} else if (pedestrian.tag == "Satan") {
			fab = PrefabFetcher.instance.demonExplosion;
		} else if (pedestrian.tag == "JoeHuman") {
			fab = PrefabFetcher.instance.alienBloodExplosion;
		}

		GameObject pedPixels = Instantiate (fab);
		
		pedPixels.transform.position = this.transform.position;

		if (SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityExtraGore)) {
			GameObject gorePedoExplosion = Instantiate (PrefabFetcher.instance.extaGorePedoExplosion);
			gorePedoExplosion.transform.position = transform.position;
		}

		if (pedestrian.tag != "Satan") {
			SoundEffectsController.instance.PlayRandomSplat ();
		} else {
			SoundEffectsController.instance.PlayDemonSplat ();
		}

		// When flying is allowed, one hit in five sends the body to 2 units past the camera and 1
		// unit up over 2 seconds; iTween's oncomplete then calls DestroySelf.
		if (canFlyTowardsScreen && UnityEngine.Random.value < 0.2f) {
			TurnOffCastShadows ();
			Vector3 screenDirection = (UnityEngine.Camera.main.transform.position - this.transform.position).normalized;
			Vector3 destination = UnityEngine.Camera.main.transform.position + screenDirection * 2;
			destination.y += 1;
			iTween.MoveTo (this.gameObject, iTween.Hash ("position", destination, "time", 2f, "oncomplete", "DestroySelf"));
			iTween.RotateBy (this.gameObject, iTween.Hash ("amount", new Vector3 (1, 1, 1), "time", 1));
		} else {
			DestroySelf ();
		}
	}

	void TurnOffCastShadows()
	{
		Renderer[] renderers = this.gameObject.GetComponentsInChildren<Renderer>(true);
		foreach (Renderer childRend in renderers)
		{
			childRend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		}
	}

	public void Abduct()
	{
		GameObject fab = Instantiate(PrefabFetcher.instance.abductionEffectFab);
		
		Vector3 pedoPos = transform.position;
		pedoPos.y = 1.5f;
		fab.transform.position = pedoPos;
		DestroySelf();
	}

	public void AddBloodSplatter(Collider carCollider){

		// These tags get their own explosion and leave no splat.
		if (pedestrian.tag == "Satan" || pedestrian.tag == "JoeHuman") {
			return;
		}

		Vector3 forwardVectorCar = new Vector3 (0f, 0f, 1f);
		// Splat orientation comes from the car's velocity angle, measured the same way as in
		// SetVelocity.
		float angle = VectorHelper.SignedAngle ((carCollider.GetComponent<CarController> ().currentVelocity), forwardVectorCar, new Vector3 (0f, 1f, 0f));
		BloodSplatterManager.instance.AddSplatAtPedoKillPosition(GetComponent<BoxCollider>().bounds, carCollider.bounds, angle);
	}

	public void DestroySelf(){
		Destroy (this.gameObject);
	}

	bool hasCrossed()
	{
		bool crossed = false;
		// A pedestrian moving toward negative x has crossed once it reaches the right bound;
		// otherwise it must reach the left bound.
		if (velocity.x < 0) {
			float rightBound = worldGen.getRightBound ();
			crossed = transform.position.x <= rightBound;
		} else {
			float leftBound = worldGen.getLeftBound ();
			crossed = transform.position.x >= leftBound;
		}

		return crossed;
	}


	void OnTriggerEnter(Collider other) {
		if (other.tag == "Car") {
			// No fly-towards-screen effect for background carnage or in bird's-eye view.
			bool canFly = !backgroundCarnage && !SpecialAbilityManager.instance.SpecialAbilityEnabled(SpecialAbility.specialAbilityBirdsEyeView);
			Explode (canFly);
			AddBloodSplatter (other);
			// Disabling the collider stops a second car contact from exploding the pedestrian and
			// raising the died event again.
			GetComponent<Collider>().enabled = false;
			if (OnPedestrianDied != null) {
				OnPedestrianDied(pedestrian, this);
			}
		}
	}

	public delegate void PedestrianEvent(Pedestrian pedo, PedestrianController controller);
}
