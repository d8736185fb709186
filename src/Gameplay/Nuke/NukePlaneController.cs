/*
 * Animates a bomber that flies in, drops six nukes one after another, climbs away and then
 * destroys itself. Start places the plane at startPosition and launches the DropNukes coroutine,
 * while Update moves it each frame. Each nuke falls in its own DropNuke coroutine, straight down
 * from where the plane was when that nuke spawned. ExplodeNuke then turns the nuke's collider on
 * and hides its mesh. It plays the explosion sound, spawns the explosion effect, shakes the camera
 * and destroys the nuke half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NukePlaneController : MonoBehaviour {

    public GameObject nukeFab;
	
    private Vector3 startPosition = new Vector3(0.5f, 10.7f, 16.81f);
    private Vector3 dropPosition = new Vector3(0.5f, 10.7f, -27.26f);
    private Vector3 nukeExplodePosition = new Vector3(0.5f, 0, -27.6f);
    private float startTime = 0;
    private float flyAnimationDuration = 1;
    private float dropAnimationDuration = 0.5f;
    private float dropTime = 0;
    private bool droppedNuke = false;
    private bool explodedNuke = false;
    
    void Start () {
        transform.position = startPosition;
        startTime = Time.time;
        StartCoroutine(DropNukes());
	}

	void Update () {
        // With flyAnimationDuration 1, at 0.4 s progress is 0.4, so the plane sits 40% of the way
        // from startPosition to dropPosition.
        var progress = (Time.time - startTime) / flyAnimationDuration;

        if (progress < 1) {
            Vector3 position = Vector3.Lerp(startPosition, dropPosition, progress);
            transform.position = position;
        }
        else {
            // After the fly-in, z falls and y rises by the same amount each frame, so the plane
            // leaves at 45 degrees, 30 units per second on each axis.
            var flySpeed = 30.0f;
            Vector3 position = transform.position;
            position.z -= flySpeed * Time.deltaTime;
            position.y += flySpeed * Time.deltaTime;
            transform.position = position;
        }
	}

    IEnumerator DropNukes () {
        yield return new WaitForSeconds(0.5f);
        // Nukes spawn at 0.5, 0.65, 0.8, 0.95, 1.1 and 1.25 s. After the last wait, DestroySelf
        // starts at 1.4 s and removes the plane at 4.4 s, well after each 0.5 s drop ends.
        for (int i=0; i<6; i++) {
            GameObject nuke = Instantiate(nukeFab);
            // The collider stays off while the nuke falls, so no car is hit in mid-air;
            // ExplodeNuke turns it back on at ground level.
            nuke.GetComponent<Collider>().enabled = false;
            StartCoroutine(DropNuke(nuke));
            yield return new WaitForSeconds(0.15f);
        }

        StartCoroutine(DestroySelf(3));
    }

    IEnumerator DestroySelf (float delay) {
        yield return new WaitForSeconds(delay);
        Destroy(gameObject);
    }

    IEnumerator DropNuke (GameObject nuke) {
        Vector3 start = transform.position;
        // Only y changes during the fall, so each nuke lands under the plane's position at spawn
        // time and the six impacts spread along the flight path.
        Vector3 end = new Vector3(start.x, nukeExplodePosition.y, start.z);

        float dropTime = Time.time;
        float t = 0;

        while (t < 1) {
            // On the final frame t can pass 1, but Vector3.Lerp clamps it, so the nuke stops
            // exactly at end.
            t = (Time.time - dropTime) / dropAnimationDuration;

            Vector3 position = Vector3.Lerp(start, end, t);
            nuke.transform.position = position;

            yield return null;
        }
        ExplodeNuke(nuke);
    }

    void ExplodeNuke(GameObject nuke) {
        nuke.GetComponent<Collider>().enabled = true;
        nuke.transform.Find("Mesh").GetComponent<Renderer>().enabled = false;
        StartCoroutine(DeactivateNuke(nuke, 0.5f));

        SoundEffectsController.instance.PlayExplosion();

        var nukeExplosion = Instantiate(PrefabFetcher.instance.nukeExplosion);
        nukeExplosion.transform.position = nuke.transform.position;

        Camera.main.GetComponent<CameraShake>().DoLargeShake();
    }

    IEnumerator DeactivateNuke (GameObject nuke, float delay) {
        yield return new WaitForSeconds(delay);
        Destroy(nuke);
    }
}
