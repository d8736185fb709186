/*
 * Removes the explosion object three seconds after it starts, using a coroutine started in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarExplosionController : MonoBehaviour {

    // Use this for initialization
    void Start () {
        StartCoroutine(DestroySelf(3));
	}

    IEnumerator DestroySelf(float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(gameObject);
    }

}
