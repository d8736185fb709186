/*
 * Exposes an AudioSource and an AudioClip as public fields for other code to read; it has no
 * behaviour of its own.
 */
using UnityEngine;

public class AudioSourceController : MonoBehaviour {

	public AudioSource audioSource;

	public AudioClip audioClip;
}
