/*
 * Editor asset holding one ordered item list, sliced by fixed ranges: poses 0–3, handwear 4–15,
 * headwear 16–30, materials 31–40. GetRange throws unless the list has at least 41 entries.
 */
using UnityEngine;
using UnityEditor;
using System.Collections.Generic;

public class StatueItemAssetContainer : ScriptableObject {

	public List<StatueItem> items;

	public List<StatueItem> handwearItems {
		get {
			return items.GetRange(4, 12);
		}
	}

	public List<StatueItem> headwearItems {
		get {
			return items.GetRange(16, 15);
		}
	}

	public List<StatueItem> materialItems {
		get {
			return items.GetRange(31, 10);
		}
	}

	public List<StatueItem> poseItems {
		get {
			return items.GetRange(0, 4);
		}
	}
}
