/*
 * Returns a random element, since Unity's int Range excludes Count; an empty list throws.
 */
using System.Collections.Generic;

public static class ListExtensions {

	public static T PickRandom<T>(this List<T> list) {
		return list[UnityEngine.Random.Range(0, list.Count)];
	}
}
