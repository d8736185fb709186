/*
 * Destroys its own game object delay seconds after Start; the wait uses scaled time, so a paused
 * time scale postpones it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

public class DestroyAfterDelay : MonoBehaviour {

    public float delay;

	// Use this for initialization
	void Start () {
        StartCoroutine(DestroySelf(delay));
	}

    IEnumerator DestroySelf (float delay) {
        yield return new WaitForSeconds(delay);

        if (gameObject != null) {
            Destroy(gameObject);
        }
    }
}
