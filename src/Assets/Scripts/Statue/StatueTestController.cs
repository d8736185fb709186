using UnityEngine;

/* Debugging assistant. Feed this controller a tage and it will show that pose, handwear, or headwear */

public class StatueTestController : MonoBehaviour {

	public string pose;
	public string handwear;
	public string headwear;

	GuardStatuePoseController poseController;

	void Start(){
		// The pose controller must sit on the same GameObject. Otherwise Update fails on every
		// frame.
		poseController = GetComponent<GuardStatuePoseController>();
	}

	void Update() {

		// Rebuilt every frame so tag edits in the inspector show at once. The items carry only a
		// tag, and every other field stays at its default.
		StatueSettings newSettings = new StatueSettings ();

		// Make an item with tag
		StatueItem poseItem = new StatueItem();
		poseItem.tag = pose;
		newSettings.pose = poseItem;

		// Make and item with handwear
		StatueItem handwearItem = new StatueItem();
		handwearItem.tag = handwear;
		newSettings.handwear = handwearItem;

		// Make an item with headwear
		StatueItem headwearItem = new StatueItem();
		headwearItem.tag = headwear;
		newSettings.headwear = headwearItem;

		poseController.ConfigureForStatueSettings (newSettings);

	}

}
