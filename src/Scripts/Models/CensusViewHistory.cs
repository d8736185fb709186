/*
 * Records which pedestrians and statue items have been viewed, keyed by tag with the time of the
 * latest view. Both kinds share one dictionary, so a tag viewed as one kind also reads as viewed
 * for the other.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CensusViewHistory
{
    Dictionary<string, string> viewHistory;

    public CensusViewHistory ()
    {
    }

    Dictionary<string, string> GetViewHistory ()
    {
        // Created lazily because the constructor leaves the field null.
        if (viewHistory == null) {
            viewHistory = new Dictionary<string, string> ();
        }
        return viewHistory;
    }

    public void ViewPedestrian (string pedoTag)
    {
        ViewItemWithTag (pedoTag);
    }

    public void ViewStatueItem (string statueItemTag)
    {
        ViewItemWithTag (statueItemTag);
    }

    void ViewItemWithTag (string tag)
    {
        // Viewing again overwrites the stored time instead of adding an entry.
        GetViewHistory () [tag] = DateTime.Now.FormattedString ();
    }

    public bool HasViewedPedestrian (string pedoTag)
    {
        return HasViewedItemWithTag (pedoTag);
    }

    public bool HasViewedStatueItem (string statueItemTag)
    {
        return HasViewedItemWithTag (statueItemTag);
    }

    bool HasViewedItemWithTag (string tag)
    {
        return GetViewHistory ().ContainsKey (tag);
    }


}
