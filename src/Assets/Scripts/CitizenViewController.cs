/*
 * Fills one census card from a pedestrian. The name is always shown. When unlocked, the card shows
 * the occupation, the bio in quotes and a full-colour portrait; when locked, it shows a lock
 * overlay and a dark tint instead. SetActive switches the portrait's render texture controller
 * together with the card.
 */
using UnityEngine;
using UnityEngine.UI;

public class CitizenViewController : MonoBehaviour {
	
	public Text nameText;
	public Text occupationText;
	public Text descriptionText;
	public RawImage renderTexture;
	public GameObject lockContainer;
	public GameObject badge;

	Pedestrian pedo;
	bool locked;

	// Use this for initialization
	void Start () {
	
	}

	public void SetPedo(Pedestrian pedo, bool locked) {
		this.locked = locked;
		this.pedo = pedo;
		nameText.text = pedo.displayName;

		if (!locked) {
			occupationText.text = pedo.occupation;
			descriptionText.text = "\"" + pedo.bio + "\"";
			lockContainer.SetActive(false);
		} else {
			lockContainer.SetActive(true);
			occupationText.gameObject.SetActive(false);
			descriptionText.gameObject.SetActive(false);
		}

		renderTexture.GetComponent<RenderTextureController>().LoadForPedo(pedo.tag);

        if (locked) {
            // 25/255 is about 0.1, so the RawImage multiplies the portrait down to a near-black
            // silhouette; white leaves the texture colours unchanged.
            renderTexture.color = new Color(25f / 255f, 25f / 255f, 25f / 255f);
        } else {
            renderTexture.color = Color.white;
        }
	}

    public void SetShowsBadge (bool showsBadge) {
        badge.SetActive(showsBadge);
    }

	public void SetActive(bool active) {
		// Portrait rendering is switched along with the card's game object so a hidden card stops
		// driving its render texture.
		renderTexture.GetComponent<RenderTextureController>().SetActive(active);
		gameObject.SetActive(active);
	}
}
