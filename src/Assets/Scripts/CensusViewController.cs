/*
 * Builds the census screen as a horizontal scroll list with one card per pedestrian. A card is
 * unlocked only when the game save's history dictionary holds that pedestrian. Start loads the
 * persisted view history, hooks the scroll view's events and orders pedestrians with SortedPedos.
 * It then fills the list through Load, which must run after pedos is set because ScrollViewItems
 * indexes it. The view history is the shared state: a card gets a badge when unlocked but not yet
 * viewed, centring an unlocked card records it, and the history is saved on first view and again
 * on Hide.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class CensusViewController : UIViewController {

    public GameObject citizenContainerFab;
    public Text completionCountText;

    HorizontalScrollView scrollView;
    /// <summary>
    /// Display order of all pedestrians; an index here matches the scroll view item index, which
    /// PedoForIndex and OnCenterItemChanged rely on.
    /// </summary>
    List<Pedestrian> pedos;
    Dictionary<string, PedestrianSave> historyPedestrianSaveDictionary;
    CensusViewHistory viewHistory;

	// Use this for initialization
	void Start () {
		base.Start();

        viewHistory = PersistenceController.LoadCensusViewHistory();

        scrollView = GetComponent<HorizontalScrollView>();
        scrollView.OnShownItemsChanged += OnShownItemsChanged;
        scrollView.OnCenterItemChanged += OnCenterItemChanged;

        GameSave gameSave = PersistenceController.GameSave();
        historyPedestrianSaveDictionary = gameSave.HistoryPedestrianSaves();

        pedos = SortedPedos();

        Load();

        // Shows met over total; for example, 12 history saves among 40 pedestrians gives "12/40".
        completionCountText.text = historyPedestrianSaveDictionary.Count.ToString() + "/" + pedos.Count.ToString();
	}

    /// <summary>
    /// Puts pedestrians met in firstSave first, newest parsed date first, then every other
    /// pedestrian by display name. Example: with Zed, Amy and Bob, where Zed was met before Bob,
    /// the result is Bob, Zed, Amy.
    /// </summary>
    List<Pedestrian> SortedPedos () {
        Dictionary<string, PedestrianSave> firstSaves = PersistenceController.GameSave().firstSave;

        // Most recently met pedestrians first
        List<PedestrianSave> savesByDate = new List<PedestrianSave>(firstSaves.Values)
            .OrderByDescending(save => save.ParsedDate())
            .ToList();

        // Pedestrians not met yet follow in alphabetical order
        List<string> remainingTags = Pedestrian.AllPedos()
            .OrderBy(pedestrian => pedestrian.displayName)
            .Select(pedestrian => pedestrian.tag)
            .ToList();

        List<string> sortedTags = new List<string>();

        foreach (PedestrianSave save in savesByDate) {
            sortedTags.Add(save.pedestrianTag);
            // Removing the met tag keeps it from appearing a second time in the alphabetical tail.
            remainingTags.Remove(save.pedestrianTag);
        }

        sortedTags.AddRange(remainingTags);

        List<Pedestrian> sortedPedos = new List<Pedestrian>();
        foreach (string pedoTag in sortedTags) {
            sortedPedos.Add(Pedestrian.PedestrianWithTag(pedoTag));
        }

        return sortedPedos;
    }

    public override void Hide (bool animated, ViewControllerAnimationCompletion completion) {
        // Persists the view history before hiding, so re-views made since the last save are
        // written as well.
        PersistenceController.SaveCensusViewHistory(viewHistory);
        base.Hide(animated, completion);
    }

    List<ScrollViewItem> ScrollViewItems () {
        List<ScrollViewItem> items = new List<ScrollViewItem>();

        for (int i = 0; i < pedos.Count; i++) {
            Pedestrian pedo = PedoForIndex(i);
            bool locked = PedoLocked(pedo.tag);

            ScrollViewItem item = new ScrollViewItem();
            // Every card is instantiated here up front, one per pedestrian, each 800 units wide in
            // the scroll view.
            item.width = 800f;

            GameObject citizenContainer = Instantiate<GameObject>(citizenContainerFab);
            CitizenViewController citizenViewController = citizenContainer.GetComponent<CitizenViewController>();
            citizenViewController.SetPedo(pedo, locked);
            // A badge appears only on unlocked cards whose tag is not yet in the view history.
            citizenViewController.SetShowsBadge(!locked && !viewHistory.HasViewedPedestrian(pedo.tag));

            item.itemView = citizenContainer;
            items.Add(item);
        }

        return items;
    }

    Pedestrian PedoForIndex (int idx) {
        return pedos[idx];
    }

    bool PedoLocked (string pedoTag) {
        // Locking depends on the history dictionary alone; firstSave dates only affect the order.
        return !historyPedestrianSaveDictionary.ContainsKey(pedoTag);
    }

    void OnShownItemsChanged (HorizontalScrollView scrollView, List<ScrollViewItemBucket> willShowItems, List<ScrollViewItemBucket> willHideItems) {
        // Activation follows the scroll view's visibility changes, so cards outside the shown set
        // are switched off together with their portrait rendering.
        foreach (ScrollViewItemBucket bucket in willShowItems) {
            bucket.item.itemView.GetComponent<CitizenViewController>().SetActive(true);
        }

        foreach (ScrollViewItemBucket bucket in willHideItems) {
            bucket.item.itemView.GetComponent<CitizenViewController>().SetActive(false);
        }
    }

    void OnCenterItemChanged (HorizontalScrollView scrollView, int idx) {
        Pedestrian pedo = PedoForIndex(idx);

        // Locked cards are never recorded, so they still count as unviewed once unlocked.
        if (PedoLocked(pedo.tag)) {
            return;
        }

        bool alreadyViewed = viewHistory.HasViewedPedestrian(pedo.tag);
        viewHistory.ViewPedestrian(pedo.tag);

        // Saves only on the first view of a pedestrian, so re-centring a card already seen does
        // not write again.
        if (!alreadyViewed) {
            PersistenceController.SaveCensusViewHistory(viewHistory);
        }
    }

    void Load () {
        scrollView.SetItems(ScrollViewItems());
    }
}
