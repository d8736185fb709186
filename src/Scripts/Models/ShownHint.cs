/*
 * Records a hint shown to the player with its text, tag, context and the time it was shown, and
 * offers static filters over a list of such records by tag and context. The two static strings
 * name a start-of-game context and a mid-game context.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ShownHint
{
    public string hintText;
    public string tag;
    public string shownDate;
    public string context;

    public static string HintContextStartGame = "StartGame";
    public static string HintContextMidGame = "MidGame";

    public ShownHint (Hint hint, string context)
    {
        this.hintText = hint.text;
        this.tag = hint.tag;
        this.context = context;

        // The time is taken at construction, so the record should be created when the hint is
        // displayed.
        this.shownDate = DateTime.Now.FormattedString ();
    }
    public static List<ShownHint> ShownHintsWithTag (List<ShownHint> hints, string tag, string context)
    {
        List<ShownHint> specifiedHints = new List<ShownHint> ();

        foreach (ShownHint shownHint in hints) {
            // Both tag and context must match.
            if (shownHint.tag == tag && shownHint.context == context) {
                specifiedHints.Add (shownHint);
            }
        }
        return specifiedHints;
    }

    /*
     Returns null, if no ShownHint in hints has the tag
    */
    public static DateTime? LastDateShownHint (List<ShownHint> hints, string tag, string context)
    {
        DateTime? lastDate = null;

        foreach (ShownHint shownHint in hints) {
            // Every record's date is parsed, including those that do not match.
            DateTime shownDate = shownHint.shownDate.DateFromString ();

            // Keeps the latest date among the matching records.
            if (shownHint.tag == tag && shownHint.context == context && (!lastDate.HasValue || shownDate> lastDate)) {
                lastDate = shownDate;
            }
        }
        return lastDate;
    }
}
