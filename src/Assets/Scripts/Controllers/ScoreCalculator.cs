/*
 * Holds the scoring rules for pedestrian events, together with the named bonuses they can award. A
 * save is worth 10 points times a multiplier that rises in steps of five non-"Satan" saves in the
 * session and can be doubled by a special ability. A death costs 6 points. Hell mode reverses
 * both: saves cost 5, deaths give 100 and no bonus is awarded. All members are static and keep no
 * state between calls.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Each factory returns a new instance, so changing one bonus does not affect another.
/// </summary>
public class Bonus {

	public string name;
	public int points;

	public static Bonus BackToBack() 
	{
		return new Bonus { name = "Back2Back!", points = 100 };
	}

	public static Bonus Recovery() 
	{
		return new Bonus { name = "Recovery", points = 100 };
	}

	public static Bonus Double() 
	{
		return new Bonus { name = "Double!!", points = 100 };
	}

	public static Bonus Triple() 
	{
		return new Bonus { name = "Triple!!", points = 250 };
	}

}

public static class ScoreCalculator
{

	/// <summary>
	/// The number of counted saves needed to reach each multiplier level.
	/// </summary>
	public static int pedosPerMultiplierLevel = 5;

	public static float ScoreMultiplierForSaved (List<PedestrianSave> sessionSavedPedos, float timeSinceLevelLoad)
	{
		float multiplier = 1;

		// Saves tagged "Satan" don't count toward the multiplier.
		int meaningfulPedoSaves = 0;
		for (int i = 0; i < sessionSavedPedos.Count; i++) {
			PedestrianSave pedestrianSave = sessionSavedPedos [i];
			if (pedestrianSave.pedestrianTag != "Satan") {
				meaningfulPedoSaves++;
			}
		}

		// Example: 12 counted saves give 12 / 5 = 2.4, floored to level 2, which gives a
		// multiplier of 4.
		int multiplierLevel = (int)Math.Floor ((double)meaningfulPedoSaves / (double)pedosPerMultiplierLevel);

		if (multiplierLevel == 0) {
			multiplier = 1;
		} 
		else if (multiplierLevel == 1) {
			multiplier = 2;
		}
		else if (multiplierLevel == 2) {
			multiplier = 4;
		}
		else if (multiplierLevel == 3) {
			multiplier = 8;
		}
		else if (multiplierLevel == 4) {
			multiplier = 12;
		}
		else if (multiplierLevel == 5) {
			multiplier = 16;
		}
		else if (multiplierLevel == 6) {
			multiplier = 24;
		}
		else if (multiplierLevel == 7) {
			multiplier = 32;
		}
		else if (multiplierLevel == 8) {
			multiplier = 42;
		}
		else if (multiplierLevel == 9) {
			multiplier = 56;
		}
		else if (multiplierLevel == 10) {
			multiplier = 64;
		}
		else if (multiplierLevel == 11) {
			multiplier = 72;
		}
		else if (multiplierLevel == 12) {
			multiplier = 96;
		}
		else if (multiplierLevel == 13) {
			multiplier = 108;
		}
		else {
			multiplier = 120;
		}

		// Check for 2x multiplier special ability
		if (SpecialAbilityManager.instance.SpecialAbilityEnabled (SpecialAbility.specialAbility2XMultiplier)) {
			multiplier *= 2;
		}

		return multiplier;
	}

	public static int ScoreDeltaForSaved (Pedestrian savedPedo, List<PedestrianSave> sessionSavedPedos, float timeSinceLevelLoad, bool hellMode)
	{
		if (hellMode) {
			return -5;
		}

		float multiplier = ScoreMultiplierForSaved (sessionSavedPedos, timeSinceLevelLoad);
		float unit = 10;
		// Example: a multiplier of 4 gives 40 points per save.
		float score = multiplier * unit;

		return (int)Math.Round (score);
	}

	public static int ScoreDeltaForDead (Pedestrian deadPedo, List<PedestrianSave> sessionSavedPedos, float timeSinceLevelLoad, bool hellMode)
	{
		if (hellMode) {
			return 100;
		}

		return -6;
	}

	/// <summary>
	/// A warning-mode save always gives Recovery. Otherwise only streaks of exactly 2 or 3 give a
	/// bonus, and any other streak returns null.
	/// </summary>
	public static Bonus BonusForSaved(Pedestrian savedPedo, List<PedestrianSave> sessionSavedPedos, float timeSinceLevelLoad, bool warningMode, int saveStreak, bool hellMode) 
	{
		if (hellMode) {
			return null;
		}

		Bonus bonus = null;
		if (warningMode) {
			bonus = Bonus.Recovery ();
		} 
		else {
			if (saveStreak == 2) {
				bonus = Bonus.Double ();
			}
			else if (saveStreak == 3) {
				bonus = Bonus.Triple ();
			}
		}

		return bonus;

	}
}
