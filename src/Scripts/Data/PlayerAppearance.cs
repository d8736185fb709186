/*
 * Names the player appearances as string identifiers and gathers all ten in AllAppearances, whose
 * order differs from the field order because king comes ninth.
 */
using System.Collections.Generic;

public class PlayerAppearance {

    public static string normal = "normal";
    public static string cheerleader = "cheerleader";
    public static string chef = "chef";
    public static string king = "king";
    public static string knight = "knight";
    public static string elvis = "elvis";
    public static string greek = "greek";
    public static string lumberjack = "lumberjack";
    public static string monopoly = "monopoly";
    public static string daveyCrockett = "daveyCrockett";

    /// <summary>
    /// Static initializers run in textual order, so this list must stay below the fields or it
    /// would be filled with nulls.
    /// </summary>
    public static List<string> AllAppearances = new List<string> {
        normal,
        cheerleader,
        chef,
        knight,
        elvis,
        greek,
        lumberjack,
        monopoly,
        king,
        daveyCrockett
    };
}
