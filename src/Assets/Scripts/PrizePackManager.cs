/*
 * Works out rank-up score thresholds and draws random statue-item prizes. A prize draw rebuilds
 * per-item weights from the static item list, setting to zero any item the inventory already
 * unlocks. It lays the weights out as consecutive slices of [0, 1] and picks the slice a random
 * number falls in. GetRankUp ties the two together: when the cumulative score reaches the next
 * rank's requirement, it draws an item, adds it to the inventory unlocks, saves the inventory and
 * the rank-up record, and reports analytics. The item list, tag lookup, weight table and slices
 * are static state shared by every call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PrizePackManager {

	/// <summary>
	/// Built on first use and reused after that; holds poses, handwear, headwear and materials in
	/// that order, which is also the order of the probability slices.
	/// </summary>
	static private List<StatueItem> allItems = null;
	/// <summary>
	/// Tag-to-item lookup over allItems; if two items share a tag, the later one wins.
	/// </summary>
	static private Dictionary<string, StatueItem> allItemsDictionary = null;
	/// <summary>
	/// Weights for the latest draw, keyed by tag; rebuilt on every UpdateProbabilities call.
	/// </summary>
	static private Dictionary<string, float> probabilities = null;
	static private List<ProbabilityBucket> buckets = null;

	static private List<StatueItem> GetAllItems() {
		if (allItems == null) {
			allItems = new List<StatueItem>();
			allItems.AddRange(StatueItem.AllPoses());
			allItems.AddRange(StatueItem.AllHandwear());
			allItems.AddRange(StatueItem.AllHeadwear());
			allItems.AddRange(StatueItem.AllMaterials());
		}
		return allItems;
	}

	static private Dictionary<string, StatueItem> GetAllItemsDictionary() {
		if (allItemsDictionary == null) {
			allItemsDictionary = new Dictionary<string, StatueItem>();
			List<StatueItem> all = GetAllItems();
			foreach (StatueItem item in all) {
				allItemsDictionary[item.tag] = item;
			}
		}
		return allItemsDictionary;
	}

	/// <summary>
	/// Price grows with u, the number of unlocked items that have a positive probability: 10 * (5 *
	/// (u + 1) + 20 * u), so 0 unlocked costs 50, 1 costs 300 and 2 costs 550.
	/// </summary>
	static public int PriceForNextPrizePack() {
		List<StatueItem> all = StatueItem.AllItems();
		int totalItems = 0;
		int unlockedItems = 0;
		foreach (StatueItem item in all) {
			if (item.probability > 0) {
				totalItems += 1;
				if (PersistenceController.Inventory().HasUnlockedItemWithTag(item.tag)) {
					unlockedItems += 1;
				}
			}
		}
		return 10 * (5 * (unlockedItems + 1) + 20 * unlockedItems);
	}

	// Ranking system

	static public int TotalRanks() {
		int total = 0;
		List<StatueItem> all = StatueItem.AllItems();
		foreach (StatueItem item in all) {
			// Items tied to an achievement, or with zero probability, don't add a rank.
			if (item.achievementTag == null && item.probability > 0) {
				total += 1;
			}
		}
		return total;
	}

	static public int MinRank() {
		return 1;
	}

	/// <summary>
	/// One more than TotalRanks because ranks start at 1, e.g. 10 rank items give ranks 1 to 11.
	/// </summary>
	static public int MaxRank() {
		return TotalRanks() + 1;
	}

	static public bool CanRankUp(float cumulativeScore, int currentRank) {
		bool canRankUp = true;
		float requiredScore = RequiredScoreForRank(currentRank + 1);
		// Only the next rank is checked, so one call allows at most one step even if the score
		// covers several ranks.
		if (currentRank == MaxRank()) {
			canRankUp = false;
		} else if (requiredScore > cumulativeScore) {
			canRankUp = false;
		} else {
			canRankUp = true;
		}
		return canRankUp;
	}

	/*
			Returns required cumulative score for a given rank. Rank n + 1 adds
			100 * (5 * n + 20 * (n - 1)) to the score required for rank n.
	 */
	static public float RequiredScoreForRank(int rank) {
		// Requires rank >= 1, since the recursion only stops at 1 or 2.
		if (rank == 1) {
			return 0.0f;
		}
		// Worked values: rank 2 = 500, rank 3 = 3000 + 500 = 3500, rank 4 = 5500 + 3500 = 9000.
		float requiredScore = 100 * (5 * (rank - 1) + 20 * (rank - 2));
		if (rank == 2) {
			return requiredScore;
		} else {
			return requiredScore + RequiredScoreForRank(rank - 1);
		}
	}

	// For verifying required scores
	static public void TestRequiredScoresForRanks(int numRanks) {
		string results = String.Empty;
		for (int i = 1; i <= numRanks; i++) {
			results += "Rank " + i.ToString() + ": " + RequiredScoreForRank(i).ToString() + "\n";
		}
		Debug.Log(results);
	}

	// For testing rankups with arbitrary score values
	static public void TestRankUps() {
		int rank = 1;
		bool canRankUp = true;
		float cumulativeScore = 0.0f;
		float cumulativeScoreBeforeEarned = 0.0f;
		// Each pass adds 1000 to the score and goes through GetRankUp, so it really unlocks items
		// and saves rank-ups; the loop ends once rank reaches MaxRank.
		while (canRankUp) {
			cumulativeScore += 1000.0f;
			RankUp rankUp = GetRankUp(cumulativeScore, cumulativeScoreBeforeEarned, cumulativeScore, rank);
			if (rankUp != null) {
				rank += 1;
				Debug.Log("RankUp: " + rankUp.rank.ToString() + RankUp.NameForRank(rankUp.rank) + " statue item" + rankUp.statueItemTag);
				rank = rankUp.rank;
			}
			canRankUp = rank < MaxRank();
		}
	}

	// Prize pack system

	static public bool PrizePackAvailable() {
		List<StatueItem> all = StatueItem.AllItems();
		bool available = false;
		foreach (StatueItem item in all) {
			// True as soon as any item with positive probability is still locked.
			available = available || (item.probability > 0 && !PersistenceController.Inventory().HasUnlockedItemWithTag(item.tag));
		}
		return available;
	}

	//
	// Call this when a new prize is required, eg. when a prize pack is earned
	//

	// Returns a random StatueItem, using the buckets of probabilities array
	static public StatueItem GetRandomStatueItem() {
		// Weights are rebuilt on every draw, so items unlocked since the last draw can no longer
		// be won.
		UpdateProbabilities();
		float r = UnityEngine.Random.value;
		string identifier = null;
		// Buckets are half-open [min, max), so the zero-width slices of unlocked or
		// zero-probability items never match.
		for (int i = 0; (identifier == null) && i < buckets.Count; i++) {
			ProbabilityBucket bucket = buckets[i];
			if (r >= bucket.min && r < bucket.max) {
				identifier = bucket.identifier;
			}
		}
		// r at 1, or past a sum that rounding left short of 1, falls to the last item that can still be won
		for (int i = buckets.Count - 1; (identifier == null) && i >= 0; i--) {
			if (buckets[i].max > buckets[i].min) {
				identifier = buckets[i].identifier;
			}
		}
		// With no items, or every weight zero, the total is 0 and each slice bound becomes NaN (0
		// / 0), so neither loop matches and null is returned.
		if (identifier == null) {
			return null;
		}
		return GetAllItemsDictionary()[identifier];
	}

	/// <summary>
	/// Only cumulativeScore decides eligibility; the before and when-earned values are just copied
	/// onto the result.
	/// </summary>
	static public RankUp GetRankUp(float cumulativeScore, float cumulativeScoreBeforeEarned, float cumulativeScoreWhenEarned, int currentRank) {
		if (!CanRankUp(cumulativeScore, currentRank)) {
			return null; // No rank up for you
		} else {
			int newRank = currentRank + 1;
			StatueItem statueItem = GetRandomStatueItem();
			ItemUnlock itemUnlock = new ItemUnlock();
			itemUnlock.tag = statueItem.tag;
			// The unlock is saved before the rank-up record, and the record is then sent to
			// analytics.
			Inventory inventory = PersistenceController.Inventory();
			inventory.unlocks.Add(itemUnlock);
			PersistenceController.SaveInventory();
			RankUp rankUpResult = new RankUp();
			rankUpResult.rank = newRank;
			rankUpResult.statueItemTag = statueItem.tag;
			rankUpResult.requiredCumulativeScore = RequiredScoreForRank(newRank);
			rankUpResult.cumulativeScoreWhenEarned = cumulativeScoreWhenEarned;
			rankUpResult.cumulativeScoreBeforeEarned = cumulativeScoreBeforeEarned;
			PersistenceController.SaveRankUp(rankUpResult);
			AnalyticsManager.RankUp(rankUpResult);
			return rankUpResult;
		}
	}

	static private void UpdateProbabilities() {
		probabilities = new Dictionary<string, float>();
		List<StatueItem> all = GetAllItems();

		foreach (StatueItem item in all) {
			bool unlocked = PersistenceController.Inventory().HasUnlockedItemWithTag(item.tag);
			// Already-unlocked items get a slice of zero width.
			if (unlocked) {
				probabilities[item.tag] = 0;
			} else {
				probabilities[item.tag] = (float)item.probability;
			}
		}
		float total = CumulativeProb();
		buckets = new List<ProbabilityBucket>();

		float a = 0;
		float b = 0;

		foreach (StatueItem item in all) {
			// Example: weights 1 and 3 (total 4) give slices [0, 0.25) and [0.25, 1.0).
			float proportion = probabilities[item.tag] / total;
			ProbabilityBucket bucket = new ProbabilityBucket();
			bucket.identifier = item.tag;
			// Each slice starts where the previous one ended, so the slices leave no gaps.
			a = b;
			b = a + proportion;
			bucket.min = a;
			bucket.max = b;
			buckets.Add(bucket);
		}
	}

	/// <summary>
	/// Sums the weights in probabilities, so UpdateProbabilities must fill them before this is
	/// called.
	/// </summary>
	static private float CumulativeProb() {
		float total = 0f;
		List<float> values = new List<float>();
		values.AddRange(probabilities.Values);
		for (int i = 0; i < values.Count; i++) {
			total += values[i];
		}
		return total;
	}

}
