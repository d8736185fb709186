/*
 * Picks one object at random, with a chance in proportion to its weight. The weights become
 * adjacent [min, max) slices of the range 0 to 1. The slices are rebuilt on the next pick after
 * any weight changes, and a Unity random value chooses the slice it falls in.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeightedRandomizer
{
	private List<ProbabilityBucket> buckets;
	private bool dirty;

	private Dictionary<object, float> weightedElements = new Dictionary<object, float>();


	public WeightedRandomizer()
	{ 
	}

	/// <summary>
	/// Keeps a reference to the given dictionary rather than a copy, and marks the slices to be
	/// rebuilt.
	/// </summary>
	public void SetWeightedElements(Dictionary<object, float> weighted)
	{
		weightedElements = weighted;
		dirty = true;
	}

	public void SetWeightForElement(object obj, float weight)
	{
		weightedElements[obj] = weight;
		dirty = true;
	}

	public object PickElement()
	{
		if (dirty)
		{
			UpdateBuckets();
		}

		float r = UnityEngine.Random.value;
		int noBuckets = buckets.Count;
		int i = 0;

		object returnObj = null;
		while (returnObj == null && i < noBuckets)
		{
			ProbabilityBucket bucket = buckets[i];
			// Weights A=1 and B=3 give the slices [0, 0.25) and [0.25, 1), so r = 0.6 picks B.
			if (r >= bucket.min && r < bucket.max)
			{
				returnObj = bucket.obj;
			}
			i++;
		}

		//a value of exactly 1, or one that rounding left above the last max, falls past the last bucket: use the last non-empty one
		for (i = noBuckets - 1; returnObj == null && i >= 0; i--)
		{
			if (buckets[i].max > buckets[i].min)
			{
				returnObj = buckets[i].obj;
			}
		}

		return returnObj;
	}

	private void UpdateBuckets()
	{
		// Generate some probability buckets
		float cumulativeProb = CumulativeProb();
        // Slices follow the dictionary's enumeration order, and each min is the previous max, so
        // the slices leave no gaps between them.
        buckets = new List<ProbabilityBucket>();
		float lastMax = 0;
		float max = 0;
		foreach (KeyValuePair<object, float> kp in weightedElements)
		{
			float weight = kp.Value / cumulativeProb;
			ProbabilityBucket pb = new ProbabilityBucket();
			pb.obj = kp.Key;
			lastMax = max;
			max = lastMax + weight;

			pb.min = lastMax;
			pb.max = max;

			buckets.Add(pb);
		}
		dirty = false;
	}

	private float CumulativeProb()
	{
		float total = 0;
		List<float> probs = new List<float>();
		probs.AddRange(weightedElements.Values);

		for (int i = 0; i < probs.Count; i++)
		{
			total += probs[i];
		}

		return total;
	}
}
