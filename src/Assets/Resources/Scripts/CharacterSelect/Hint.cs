/*
 * Produces hint strings: a tagged traffic-cone hint object, achievement progress lines, a
 * pause-screen hint and a between-games hint. GetHint gives whole string lists to a
 * WeightedRandomizer, weighting each group by how many games have been played, then picks one
 * string from the chosen list. The achievement group is only entered when
 * Achievement.NextAchievement returns something, and its text comes from HintForAchievement, which
 * reads counts from the saved game. TestHints runs the selection over 100 simulated games and
 * writes earned achievements to the save as it goes, so it changes persistent data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Hint {
	
	public static string MidGameTrafficConesHintTag = "MidGameTrafficConesHintTag";
	public static string MidGameTrafficConesHintText = "Swipe down to use traffic cones and block traffic!";

	/// <summary>
	/// These static lists are handed to the randomizer as whole lists, so each group competes as
	/// one entry however many strings it holds.
	/// </summary>
	public static List<string> importantHints = new List<string>() { "Hint: Customize your statue for in-game special abilities" };

	public static List<string> unimportantHints = new List<string>() {
		"Hint: Blow up cars with the unlockable bazooka!",
		"Hint: Try stomping cars in Big Guy mode!",
		"Hint: Save five pedestrians to level up your bonus multiplier!",
		"Hint: Saving just one pedestrian resets the timer!",
		"Hint: When the timer runs out, save a pedestrian or it’s game over!",
		"Hint: Go to the home screen to read about the people you saved!",
	};

	public static List<string> fakeHints = new List<string>() {
		"Hint: Anything is edible if you never give up!",
		"Hint: Lizard people are controlling the government!",
		"Hint: If your pants have belt loops, you should wear a belt. ",
		"Hint: Moray eels can change their gender! Crazy!",
		"Hint: Sea cucumbers eat through their feet!",
		"Hint: It’s polite to cover your mouth when barfing!",
		"Hint: Scratch cat behind ears for maximum pleasure!",
		"Hint: Ask lots of questions to appear engaged in conversation!",
		"Hint: Abraham Lincoln was the 45th President of the United States!",
		"Hint: Threaten violence to get your way!",
		"Hint: When your clothes get dirty, put them in the laundry! ",
		"Hint: No one can steal your bike if you don’t have one!",
		"Hint: Looking for a cute baby name? Try “Princifer!”",
		"Hint: Cast the Aura of Unholy Decay to slow Bixphaast’s minions!",
		"Hint: Santa may not be real, but the Easter Bunny is!",
		"Hint: Treat others as you want them to treat you, unless they’re jerks.",
		"Hint: Shirts are like pants for your chest!",
		"Hint: Microwave a grapefruit to practice “kissing!”",
		"Hint: Use lifehacks if you have trouble functioning as a normal person!",
		"Hint: Video games are a great way to avoid social activity!",
		"Hint: When a problem comes along, trying whipping it! Whip it good.",
		"Hint: Throw out a little garbage each time you leave the house!",
		"Hint: Polar bears’ fur is actually transparent, their skin makes them look white!",
		"Hint: Revenge is a dish best served in a way that doesn’t get you arrested.",	
		"Hint: The second shooter is on the grassy knoll! ",	
		"Hint: If you eat your slice crust-first, you save the cheesiest bite for last!",
		"Hint: Marrying your sibling is still illegal even if they’re adopted.",
		"Hint: I think you’re cute <3",
		"Hint: Keep the crossing guard out of sunlight, never feed him after midnight, and never ever get him wet.",
		"Hint: The Don can’t deny you a favor on the day of his daughter’s wedding!",
		"Hint: If you spill seltzer on carpet, pour a little red wine on it to get it out.",
		"Hint: Playing this video game makes you more attractive.",
		"Hint: If you beat the game, your entire family will get into Heaven.",
		"Hint: Whisper “Bloody Mary” three times into a mirror to make a new friend!",
		"Hint: You left the windows down in your car.",
		"Hint: Remember where you parked by setting your car on fire.",
		"Hint: Vote in elections to pretend you have control over society.",
		"Hint: The moon landing was a hoax, it was actually Mars.",
		"Hint: Every zoo is a petting zoo if you’re not a coward.",
		"Hint: Socks and sandals are coming back.",
		"Hint: If you don’t know how to dance, pretend you’re on fire.",
		"Hint: Baby carrots are actually horribly mutilated regular carrots.",
		"Hint: The robot uprising will happen in six months.",
		"Hint: Most TV finales are pretty underwhelming.",
		"Hint: Climb the tallest tree in a lightning storm to shake hands with God.",
		"Hint: You can get free dental work if you fall down the stairs right.",
		"Hint: Auctions are the original Pay-To-Win.",
		"Hint: The Illuminati aren’t real and they wish you’d stop being paranoid.",
	};

	public string text;
	public string tag;

	/// <summary>
	/// Builds a new Hint on each call, pairing the traffic-cone text with the tag that identifies
	/// it.
	/// </summary>
	public static Hint MidGameTrafficConesHint() {
		Hint hint = new Hint();
		hint.text = MidGameTrafficConesHintText;
		hint.tag = MidGameTrafficConesHintTag;
		
		return hint;
	}

	public static string HintForAchievement(Achievement achievement) {
		string hint = "Next achievememt: " + achievement.displayName;
		// Only these two achievements get a progress suffix; any other tag returns just the prefix
		// and display name. Progress is the number of entries in the matching saved list.
		if (achievement.tag == Achievement.achievement250PedosSquished) { //pedo squish
			int progress = PersistenceController.GameSave().pedestrianKill.Count;
			int total = 250;
			hint += ProgressString(progress, total);
		}
		else if (achievement.tag == Achievement.achievementSave500LifetimePeople) { //save pedestrians
			int progress = PersistenceController.GameSave().pedestrianSaves.Count;
			int total = 500;
			hint += ProgressString(progress, total);
		}
		return hint;
	}

	public static string ProgressString(int progress, int total ) {
		// N0 formats with no decimals and with the culture's group separators, so 1234 of 500
		// becomes " (1,234/500)" in an English culture.
		return " (" + progress.ToString("N0") + "/" + total.ToString("N0") + ")";
	}

	public static string NextAchievementHint() {
		// Stays null when there is no next achievement, which callers treat as having no
		// achievement hint.
		string hint = null;
		Achievement achievement = Achievement.NextAchievement();
		if (achievement != null) {
			hint = HintForAchievement(achievement);
		}
		return hint;
	}

	public static string GetPauseScreenHint() {
		string hint = NextAchievementHint();
		if (hint == null) {
			// Without a next achievement the pause screen falls back to a random entry from
			// fakeHints.
			hint = fakeHints.PickRandom();
		}
		return hint;
	}

	public static string GetHint(int gamesPlayed, int gamesSinceLastShowedHint, string lastHint) {
		string hint = null;
		//never show a N game in a row
		if (gamesSinceLastShowedHint < 1) {
			return null;
		}
		WeightedRandomizer randomizer = new WeightedRandomizer();
		string achievementHint = NextAchievementHint();

		float importantHintWeight = 0f;
		float unimportantHintWeight = 0f;
		float fakeHintWeight = 0;
		float achievementHintWeight = 0;

		// Weights depend on games played. Under 10 games they are important 10, achievement 10,
		// unimportant 2 and fake 1. From 10 to 19 they are 1, 2, 1 and 2. From 20 on only
		// achievement and fake hints remain, at 5 each. For example, at 5 games with an
		// achievement pending the weights sum to 23, and 10 of them are on the important list.
		if (gamesPlayed < 10) {
			importantHintWeight = 10f;
			achievementHintWeight = 10f;
			unimportantHintWeight = 2f;
			fakeHintWeight = 1f;
		} else if (gamesPlayed < 20) {
			importantHintWeight = 1f;
			achievementHintWeight = 2f;
			unimportantHintWeight = 1f;
			fakeHintWeight = 2f;
		} else {
			importantHintWeight = 0f;
			achievementHintWeight = 5f;
			unimportantHintWeight = 0f;
			fakeHintWeight = 5f;
		}

		// The single achievement hint is wrapped in its own list so every group is drawn the same
		// way; when this list wins, the pick from it is always that one hint.
		if (achievementHint != null) {
			List<string> achievementHints =  new List<string>(){achievementHint};
			randomizer.SetWeightForElement(achievementHints, achievementHintWeight);
		}
		randomizer.SetWeightForElement(importantHints, importantHintWeight);
		randomizer.SetWeightForElement(unimportantHints, unimportantHintWeight);
		randomizer.SetWeightForElement(fakeHints, fakeHintWeight);
		
		// The cast holds because only List<string> values are registered with this randomizer.
		List<string> hintsToPickFrom = (List<string>)randomizer.PickElement();
		hint = hintsToPickFrom.PickRandom();

		return hint;
	}
	
	public static void TestHints() {
		string str = string.Empty;
		int gamesPlayed = 0;
		// Starting at zero means game 0 gets no hint. Resetting to zero after each hint makes the
		// next game get none too, so the log shows hints at most every other game.
		int gamesSinceHint = 0;
		string lastHint = string.Empty;
		
		for (int i = 0; i < 100; i++) {
			gamesPlayed = i;
			str += "game " + gamesPlayed.ToString() + ": ";
			string hint = Hint.GetHint(gamesPlayed, gamesSinceHint, lastHint);
			if (hint != null) {
				str += hint;
				gamesSinceHint = 0;
				lastHint = hint;
				// A match by text against the current achievement hint marks that achievement
				// earned with the current date, so later iterations move on to the next
				// achievement.
				if (hint == Hint.NextAchievementHint()) {
					AchievementEarn achievementEarn = new AchievementEarn();
					achievementEarn.tag = Achievement.NextAchievement().tag;
					achievementEarn.date = DateTime.Now.FormattedString();
					
					List<AchievementEarn> achievementEarns =  new List<AchievementEarn>(){achievementEarn};
					PersistenceController.SaveAdditionalAchievementsEarned(achievementEarns);
				}
			} else {
				gamesSinceHint++;
			}

			str += "\n";
		}
		
		Debug.Log(str);
	}

}
