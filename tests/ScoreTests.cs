/*
 * Calls ScoreCalculator's static methods directly with lists of pedestrian saves and checks the
 * exact multipliers, score deltas and streak bonuses they return. The first argument is null and
 * the float is zero in every call.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

[Collection ("Game")]
public class ScoreTests
{
	/// <summary>
	/// Builds count saves, all with the same tag.
	/// </summary>
	static List<PedestrianSave> Saves (int count, string tag = "Andy")
	{
		return Enumerable.Range (0, count).Select (i => new PedestrianSave { pedestrianTag = tag }).ToList ();
	}

	[Fact]
	public void MultiplierRisesEveryFiveSavesAndSatanDoesNotCount ()
	{
		// Worked numbers: 4 saves give 1, 5 give 2, 15 give 8 and 100 give 120, while 9 saves
		// tagged Satan still give 1.
		Assert.Equal (1f, ScoreCalculator.ScoreMultiplierForSaved (Saves (4), 0f));
		Assert.Equal (2f, ScoreCalculator.ScoreMultiplierForSaved (Saves (5), 0f));
		Assert.Equal (8f, ScoreCalculator.ScoreMultiplierForSaved (Saves (15), 0f));
		Assert.Equal (120f, ScoreCalculator.ScoreMultiplierForSaved (Saves (100), 0f));
		Assert.Equal (1f, ScoreCalculator.ScoreMultiplierForSaved (Saves (9, "Satan"), 0f));
		// With 5 saves, so a multiplier of 2, a save scores 20.
		Assert.Equal (20, ScoreCalculator.ScoreDeltaForSaved (null, Saves (5), 0f, false));
	}

	[Fact]
	public void HellModeTurnsTheScoreAroundAndStreaksGiveBonuses ()
	{
		// With the fourth argument true, a save costs 5 and a death earns 100; a normal death
		// costs 6.
		Assert.Equal (-5, ScoreCalculator.ScoreDeltaForSaved (null, Saves (5), 0f, true));
		Assert.Equal (100, ScoreCalculator.ScoreDeltaForDead (null, Saves (5), 0f, true));
		Assert.Equal (-6, ScoreCalculator.ScoreDeltaForDead (null, Saves (5), 0f, false));
		// A streak of 2 gives Recovery with the fourth argument true and Double without it, a
		// streak of 3 gives Triple, and a streak of 1 gives none.
		Assert.Equal (Bonus.Recovery ().name, ScoreCalculator.BonusForSaved (null, Saves (1), 0f, true, 2, false).name);
		Assert.Equal (Bonus.Double ().name, ScoreCalculator.BonusForSaved (null, Saves (1), 0f, false, 2, false).name);
		Assert.Equal (Bonus.Triple ().name, ScoreCalculator.BonusForSaved (null, Saves (1), 0f, false, 3, false).name);
		Assert.Null (ScoreCalculator.BonusForSaved (null, Saves (1), 0f, false, 1, false));
		// With the last argument true, no bonus is given even for a streak of 3.
		Assert.Null (ScoreCalculator.BonusForSaved (null, Saves (1), 0f, true, 3, true));
	}
}
