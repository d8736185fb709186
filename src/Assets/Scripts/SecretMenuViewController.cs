/*
 * A debug menu wires its buttons to persistence calls. One button marks every statue item unlocked
 * and records a rank-up for every rank. One wipes saved data but keeps the intro tutorial marked
 * done, and one makes the intro tutorial run again. The handlers keep no state of their own.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SecretMenuViewController : UIViewController {

    public Button coinsButton;
    public Button unlockEverythingButton;
    public Button resetInventoryButton;
    public Button introTutorialButton;

	// Use this for initialization
	void Start () {
        base.Start();
        // The first three buttons are wired only when they are assigned in the inspector.
        if(coinsButton != null) { coinsButton.onClick.AddListener( delegate { this.CoinsButtonTouched(); }); }
        if (unlockEverythingButton != null) { unlockEverythingButton.onClick.AddListener(delegate { this.UnlockEverythingButtonTouched(); }); }
        if (resetInventoryButton != null) { resetInventoryButton.onClick.AddListener(delegate { this.ResetInventory(); }); }
        introTutorialButton.onClick.AddListener(delegate { this.IntroButtonTouched(); });
    }

    void CoinsButtonTouched()
    {
    }

    void UnlockEverythingButtonTouched()
    {
        Inventory inv = PersistenceController.Inventory();

        List<StatueItem> allItems = StatueItem.AllItems();
        List<ItemUnlock> unlocks = new List<ItemUnlock>();
        foreach(StatueItem item in allItems)
        {
            ItemUnlock unlock = new ItemUnlock();
            unlock.tag = item.tag;
            unlocks.Add(unlock);
        }
        
        // The new list replaces the saved one outright, and each entry carries only the item tag.
        inv.unlocks = unlocks;

        PersistenceController.SaveInventory();
        
        // Rank-up records are reset before the loop saves one per rank, from MinRank to MaxRank
        // inclusive, each credited to the godSlugPose item.
        PersistenceController.ResetRankUps();

        int minRank = PrizePackManager.MinRank();
        int maxRank = PrizePackManager.MaxRank();
        for (int i = minRank; i <= maxRank; i++)
        {
            RankUp rankup = new RankUp();
            rankup.rank = i;
            rankup.statueItemTag = StatueSettings.godSlugPose;
            // Rank 1 starts from zero; any other rank starts at the previous rank's required
            // score. For example, rank 3 spans RequiredScoreForRank(2) to RequiredScoreForRank(3).
            if (i == 1)
            {
                rankup.cumulativeScoreBeforeEarned = 0.0f;
            }
            else
            {
                rankup.cumulativeScoreBeforeEarned = PrizePackManager.RequiredScoreForRank(i - 1);
            }
            rankup.cumulativeScoreWhenEarned = PrizePackManager.RequiredScoreForRank(i);
            PersistenceController.SaveRankUp(rankup);
        }
    }

    void IntroButtonTouched()
    {
        PersistenceController.SetHasCompletedIntroTutorial(false);
    }

    void ResetInventory()
    {
        PersistenceController.ResetAll();
        // The flag is set after ResetAll, so whatever the reset does, the intro tutorial ends up
        // marked complete.
        PersistenceController.SetHasCompletedIntroTutorial(true);
    }
}
