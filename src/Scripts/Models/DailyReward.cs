/*
 * Chooses, saves and tracks timed rewards that unlock a special ability. Rewards are appended to
 * the list from PersistenceController, and the last entry is treated as the current one, which
 * stays active until marked used. A new reward becomes available once rewardInterval seconds have
 * passed since the latest reward, or since install if there is none. GetNewReward prefers
 * abilities that have not been granted yet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DailyReward
{
    /// <summary>
    /// Interval between rewards, in seconds.
    /// </summary>
    public static float rewardInterval = 3600;

    public string specialAbilityTag;
    /// <summary>
    /// Written with FormattedString and read back with DateFromString.
    /// </summary>
    public string date;
    public bool hasUsed;

    public static List<String> PotentialRewardAbilities ()
    {
        List<String> potentialRewardAbilities = new List<String> { SpecialAbility.specialAbilityCats, SpecialAbility.specialAbilityDoFlip,
            SpecialAbility.specialAbilityMoreBirds, SpecialAbility.specialAbilityDoubleBazooka,
            SpecialAbility.specialAbility2XMultiplier, SpecialAbility.specialAbilityUFOHelper, SpecialAbility.specialAbilityAlwaysAirstrikes };

        PurchaseHistory purchaseHistory = PersistenceController.PurchaseHistory ();

        // The free bazooka joins the pool only for players who neither own nor rent one, giving
        // eight candidates instead of seven.
        bool playerHasAccessToBazooka = purchaseHistory.OwnsBazooka () || purchaseHistory.RentingBazooka ();
        if (!playerHasAccessToBazooka) {
            potentialRewardAbilities.Add (SpecialAbility.specialAbilityFreeBazooka);
        }

        return potentialRewardAbilities;
    }

    /*
     * Returns null if there is no reward (eg. reward has never been gotten, or cleared)
    */
    public static DailyReward MostRecentReward ()
    {
        List<DailyReward> dailyRewards = PersistenceController.DailyRewards ();
        if (dailyRewards.Count > 0) {
            // Relies on rewards being appended in order, so the last entry is the newest.
            return dailyRewards [dailyRewards.Count - 1];
        }
        return null;
    }

    /*
     * Returns null if there is no most recent reward or it has already been used
    */
    public static DailyReward CurrentActiveReward ()
    {
        DailyReward dailyReward = MostRecentReward ();
        if (dailyReward != null && dailyReward.hasUsed) {
            return null;
        }
        return dailyReward;
    }

    public static bool BazookaRequiredForCurrentReward ()
    {
        bool bazookaRequired = false;
        DailyReward dailyReward = CurrentActiveReward ();
        if (dailyReward != null) {
            // Both the free bazooka and the double bazooka rewards count as needing a bazooka.
            bazookaRequired = dailyReward.specialAbilityTag == SpecialAbility.specialAbilityFreeBazooka || dailyReward.specialAbilityTag == SpecialAbility.specialAbilityDoubleBazooka;
        }
        return bazookaRequired;
    }

    public static void MarkCurrentRewardAsUsed ()
    {
        DailyReward dailyReward = CurrentActiveReward ();
        if (dailyReward == null) {
            return;
        }
        dailyReward.hasUsed = true;
        // Saves the whole reward list after the flag is set.
        PersistenceController.SaveDailyRewards ();
    }

    public static DailyReward GetNewReward ()
    {
        List<DailyReward> dailyRewards = PersistenceController.DailyRewards ();

        // Duplicates do no harm here because only membership is checked.
        List<String> rewardsUsed = new List<String> ();
        foreach (DailyReward reward in dailyRewards) {
            rewardsUsed.Add (reward.specialAbilityTag);
        }

        int usedCount = 0;
        List<String> potentialRewards = PotentialRewardAbilities ();
        foreach (string rewardTag in potentialRewards) {
            if (rewardsUsed.Contains (rewardTag)) {
                usedCount++;
            }
        }

        // If every candidate has been granted before, any candidate may repeat; otherwise the pick
        // is limited to unused ones, a list that cannot be empty in that branch (for example, 7
        // candidates with 3 granted leave 4 to choose from).
        bool noMorePotentialRewards = usedCount == potentialRewards.Count;

        string chosenReward = null;
        if (noMorePotentialRewards) {
            // Just choose one randomly
            chosenReward = potentialRewards.PickRandom ();
        } else {
            List<string> notUsedPotentialRewards = new List<string> ();
            foreach (string rewardTag in potentialRewards) {
                if (!rewardsUsed.Contains (rewardTag)) {
                    notUsedPotentialRewards.Add (rewardTag);
                }
            }
            chosenReward = notUsedPotentialRewards.PickRandom ();
        }

        DailyReward dailyReward = new DailyReward ();
        dailyReward.specialAbilityTag = chosenReward;
        dailyReward.date = DateTime.Now.FormattedString ();
        // Saved at once with hasUsed false, so it becomes the current active reward.
        PersistenceController.SaveAdditionalDailyReward (dailyReward);

        return dailyReward;
    }

    public static bool RewardAvailable ()
    {
        return TimeUntilNextReward () <= 0;
    }

    public static float TimeUntilNextReward ()
    {
        float timeInSeconds = 0;
        DailyReward mostRecentReward = MostRecentReward ();
        if (mostRecentReward != null) {
            DateTime rewardDate = mostRecentReward.date.DateFromString ();
            float elapsedTime = (float)(DateTime.Now - rewardDate).TotalSeconds;
            // Not clamped here, so the result can be negative: a reward 4000 s old gives 3600 -
            // 4000 = -400, which RewardAvailable treats as available.
            timeInSeconds = rewardInterval - elapsedTime;
        } else {
            DateTime installDate = PersistenceController.GetInstallDate ();
            float elapsedTime = (float)(DateTime.Now - installDate).TotalSeconds;
            timeInSeconds = rewardInterval - elapsedTime;
            // With no reward yet, an install 1000 s ago leaves 2600 s to wait, and any older
            // install is clamped to 0.
            if (timeInSeconds < 0) {
                timeInSeconds = 0;
            }
        }
        return timeInSeconds;
    }

    public static TimeSpan TimeSpanUntilNextReward ()
    {
        return TimeSpan.FromSeconds (TimeUntilNextReward ());
    }
}
