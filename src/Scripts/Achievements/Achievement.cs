/*
 * Defines the achievement catalogue, where each achievement is a tag and display name built by a
 * static factory and AllAchievements fixes their order. RemainingAchievements checks a freshly
 * built copy of that list against the tags PersistenceController reports as earned.
 * NextAchievement takes the first unearned entry, so list order is the order goals are offered.
 * AchievementWithTag finds tags through a dictionary built lazily from AllAchievements, and
 * GetStatueItem maps an achievement to its reward item through StatueSettings.
 */
using System.Collections.Generic;

using UnityEngine;

public class Achievement {
    /// <summary>
    /// These tag strings are what earned records are matched against, in RemainingAchievements and
    /// AchievementWithTag. Changing a value means earns saved under the old string no longer match
    /// anything.
    /// </summary>
    public static string achievementSaveWholeTown = "achievementSaveWholeTown";
    public static string achievementSaveHalfTown = "achievementSaveHalfTown";
    public static string achievementDestroy100Cars = "achievementDestroy100Cars";
    public static string achievementDestroy1000Cars = "achievementDestroy1000Cars";
    public static string achievementSave30PeopleOneRun = "achievementSave30PeopleOneRun";
    public static string achievementSave60PeopleOneRun = "achievementSave60PeopleOneRun";
    public static string achievementSave500LifetimePeople = "achievementSave500LifetimePeople";
    public static string achievementSave250LifetimePeople = "achievementSave250LifetimePeople";
    public static string achievement250PedosSquished = "achievement250PedosSquished";
    public static string achievement500PedosSquished = "achievement500PedosSquished";
    public static string achievementSaveNobody = "achievementSaveNobody";
    public static string achievementScore10000 = "achievementScore10000";
    public static string achievementScore50000 = "achievementScore50000";
    public static string achievementMultiplier120 = "achievementMultiplier120";
    public static string achievementMultiplier64 = "achievementMultiplier64";
    public static string achievement30DemonsSquishedOneRun = "achievement30DemonsSquishedOneRun";
    public static string achievementDrunkTwice = "achievementDrunkTwice";
    public static string achievement5Recoveries = "achievement5Recoveries";

    public string tag;
    public string displayName;

    /// <summary>
    /// Stays null until the first AchievementWithTag call fills it; from then on it holds the same
    /// instances as AllAchievements.
    /// </summary>
    static Dictionary<string, Achievement> AchievementDictionary = null;

    /// <summary>
    /// This order is the order NextAchievement offers goals in. RemainingAchievements repeats the
    /// list separately, so both lists must be changed together.
    /// </summary>
    public static List<Achievement> AllAchievements = new List<Achievement>() {
        SaveNobody(),
        Save30PeopleOnRun(),
        SaveHalfTown(),
        Score10000(),
        Multiplier64(),
        PedoSquished250(),
        Destroy100Cars(),
        Save250LifetimePeople(),
        Recover5Times(),
        Save60PeopleOnRun(),
        Save500LifetimePeople(),
        Squish30DemonsInOneRun(),
        SaveWholeTown(),
        PedoSquished500(),
        DrunkTwice(),
        Destroy1000Cars(),
        Multiplier120(),
        Score50000()
    };

    /// <summary>
    /// Returns new Achievement instances in catalogue order, minus any whose tag appears among the
    /// earned records. With nothing earned it returns all eighteen; with every tag earned it
    /// returns an empty list. Example: with SaveNobody and Save30PeopleOnRun earned, the result
    /// starts at SaveHalfTown.
    /// </summary>
    public static List<Achievement> RemainingAchievements() {
        List<Achievement> allAchievements = new List<Achievement>() {
            SaveNobody(),
            Save30PeopleOnRun(),
            SaveHalfTown(),
            Score10000(),
            Multiplier64(),
            PedoSquished250(),
            Destroy100Cars(),
            Save250LifetimePeople(),
            Recover5Times(),
            Save60PeopleOnRun(),
            Save500LifetimePeople(),
            Squish30DemonsInOneRun(),
            SaveWholeTown(),
            PedoSquished500(),
            DrunkTwice(),
            Destroy1000Cars(),
            Multiplier120(),
            Score50000()
        };

        List<AchievementEarn> earnedAchievements = PersistenceController.AchievementsEarned();

        // Earned tags are collected first so each catalogue entry needs only one Contains check.
        // Duplicate earn records just repeat a tag and change nothing.
        List<string> earnedIdentifiers = new List<string>();
        foreach (AchievementEarn e in earnedAchievements) {
            earnedIdentifiers.Add(e.tag);
        }

        List<Achievement> remainingAchievements = new List<Achievement>();

        for (int i = 0; i < allAchievements.Count; i++) {
            Achievement a = allAchievements[i];
            bool hasAlready = earnedIdentifiers.Contains(a.tag);
            if (!hasAlready) {
                remainingAchievements.Add(a);
            }
        }

        return remainingAchievements;
    }

    /// <summary>
    /// Returns null once every achievement has been earned, so callers must handle null. Earning a
    /// later entry does not skip earlier ones: with only Score10000 earned, SaveNobody is still
    /// next.
    /// </summary>
    public static Achievement NextAchievement() {
        Achievement achievement = null;
        List<Achievement> remaining = RemainingAchievements();

        if (remaining != null && remaining.Count > 0) {
            achievement = remaining[0];
        }

        return achievement;
    }

    /// <summary>
    /// Does two lookups. StatueSettings turns this tag into an item tag, then StatueItem resolves
    /// that item tag. A null result is logged and still returned.
    /// </summary>
    public StatueItem GetStatueItem() {
        StatueItem item = StatueItem.StatueItemWithTag(StatueSettings.ItemForAchievement(this.tag));

        if (item == null) {
            Debug.Log("No item for achievement " + this.tag);
        }

        return item;
    }

    /// <summary>
    /// Unknown tags give null, and if two entries shared a tag the later one in AllAchievements
    /// would win. The returned objects are the shared catalogue instances, unlike the factories
    /// below, which create a new object on each call.
    /// </summary>
    public static Achievement AchievementWithTag(string tag) {

        if (AchievementDictionary == null) {

            //Compose Dictionary once
            AchievementDictionary = new Dictionary<string, Achievement>();

            foreach (Achievement achievement in AllAchievements) {
                AchievementDictionary[achievement.tag] = achievement;
            }
        }

        if (AchievementDictionary.ContainsKey(tag)) {
            return AchievementDictionary[tag];
        }

        return null;

    }

    /// <summary>
    /// Each factory call makes a new instance, and the class does not override equality, so compare
    /// achievements by tag rather than by reference.
    /// </summary>
    public static Achievement SaveHalfTown() {
        return new Achievement() { tag = Achievement.achievementSaveHalfTown, displayName = "Save half the town" };
    }
    public static Achievement SaveWholeTown() {
        return new Achievement() { tag = Achievement.achievementSaveWholeTown, displayName = "Save the whole town" };
    }
    public static Achievement Destroy100Cars() {
        return new Achievement() { tag = Achievement.achievementDestroy100Cars, displayName = "Destroy 100 cars" };
    }
    public static Achievement Destroy1000Cars() {
        return new Achievement() { tag = Achievement.achievementDestroy1000Cars, displayName = "Destroy 1000 cars" };
    }
    public static Achievement Save30PeopleOnRun() {
        return new Achievement() { tag = Achievement.achievementSave30PeopleOneRun, displayName = "Save 30 citizens in one run" };
    }
    public static Achievement Save60PeopleOnRun() {
        return new Achievement() { tag = Achievement.achievementSave60PeopleOneRun, displayName = "Save 60 citizens in one run" };
    }
    public static Achievement Save500LifetimePeople() {
        return new Achievement() { tag = Achievement.achievementSave500LifetimePeople, displayName = "Save 500 lifetime citizens" };
    }
    public static Achievement Save250LifetimePeople() {
        return new Achievement() { tag = Achievement.achievementSave250LifetimePeople, displayName = "Save 250 lifetime citizens" };
    }
    public static Achievement PedoSquished250() {
        return new Achievement() { tag = Achievement.achievement250PedosSquished, displayName = "250 citizens squished" };
    }
    public static Achievement PedoSquished500() {
        return new Achievement() { tag = Achievement.achievement500PedosSquished, displayName = "500 citizens squished" };
    }
    public static Achievement SaveNobody() {
        return new Achievement() { tag = Achievement.achievementSaveNobody, displayName = "Save no one in a game" };
    }
    public static Achievement Score10000() {
        return new Achievement() { tag = Achievement.achievementScore10000, displayName = "Get a score of 10000" };
    }
    public static Achievement Score50000() {
        return new Achievement() { tag = Achievement.achievementScore50000, displayName = "Get a score of 50000" };
    }
    public static Achievement Multiplier120() {
        return new Achievement() { tag = Achievement.achievementMultiplier120, displayName = "Get a 120x bonus" };
    }
    public static Achievement Multiplier64() {
        return new Achievement() { tag = Achievement.achievementMultiplier64, displayName = "Get a 64x bonus" };
    }
    public static Achievement Squish30DemonsInOneRun() {
        return new Achievement() { tag = Achievement.achievement30DemonsSquishedOneRun, displayName = "Squash 30 demons in one run" };
    }
    public static Achievement DrunkTwice() {
        return new Achievement() { tag = Achievement.achievementDrunkTwice, displayName = "Cough syrup twice in one game" };
    }
    public static Achievement Recover5Times() {
        return new Achievement() { tag = Achievement.achievement5Recoveries, displayName = "Get 5 recoveries in one game" };
    }
}
