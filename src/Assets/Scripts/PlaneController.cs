/*
 * Flies a banner-towing object across the scene from one side to the other. A Show call picks a
 * random banner texture, activates the object, places it at a fixed spawn point and sets a signed
 * speed. Update then moves it along x while bobbing it on y, until it passes well beyond the
 * opposite spawn point and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaneController : MonoBehaviour {

    float speed;
    Vector3 originalPosition;

    Vector3 rightSpawnPosition = new Vector3 (-26.2f, -3f, -72.3f);
    Vector3 leftSpawnPosition = new Vector3 (26.2f, -5.1f, -72.3f);

    public List<Texture> bannerTextures;
    public GameObject banner;

    void SetRandomBanner ()
    {
        Texture bannerTexture = bannerTextures.PickRandom();
        banner.GetComponent<Renderer>().material.mainTexture = bannerTexture;
    }

    public void ShowFromRight () {

        SetRandomBanner ();

        this.gameObject.SetActive(true);

        originalPosition = rightSpawnPosition;
        transform.position = originalPosition;
        transform.rotation = Quaternion.Euler (new Vector3 (0f, 90f, 0f));
        speed = 10f;
    }

    public void ShowFromLeft ()
    {
        SetRandomBanner ();

        this.gameObject.SetActive (true);

        originalPosition = leftSpawnPosition;
        transform.position = originalPosition;
        transform.rotation = Quaternion.Euler (new Vector3 (0f, - 90f, 0f));
        speed = -10f;
    }
	
	// Update is called once per frame
	void Update () {
        // Zero speed means no Show call has run yet, so the object holds still.
        if (speed == 0f) {
            return;
        }

        float newX = transform.position.x + speed * Time.deltaTime;
        // Height bobs up to 3 units around the spawn height on a cycle of about 6.28 s,
        // independent of horizontal progress.
        float newY = originalPosition.y + 3f * Mathf.Sin (Time.time);

        Vector3 position = transform.position;
        position.x = newX;
        position.y = newY;

        transform.position = position;

        // From the right spawn (x = -26.2) at +10 units per second the object is destroyed past x
        // = 76.2, which is 50 beyond the other spawn point; the left case mirrors this at x =
        // -76.2.
        if (speed > 0f && position.x > leftSpawnPosition.x + 50) {
            speed = 0f;
            Destroy (gameObject);
        } else if (speed < 0f && position.x < rightSpawnPosition.x - 50) {
            speed = 0f;
            Destroy (gameObject);
        }
	}
}
