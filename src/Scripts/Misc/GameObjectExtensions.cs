/*
 * Gives an object and, by recursion, all its descendants the same layer.
 */
using UnityEngine;

public static class GameObjectExtensions {

	public static void SetLayerRecursively(this GameObject gameObject, int layer) {
		gameObject.layer = layer;
		foreach (Transform child in gameObject.transform) {
			child.gameObject.SetLayerRecursively(layer);
		}
	}
}
