/*
 * Holds one picker cell's item image, equipped circle and badge.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatueItemAssetController : MonoBehaviour {

	public Image itemImage;
	public GameObject backgroundCircle;
	public GameObject badge;

}
