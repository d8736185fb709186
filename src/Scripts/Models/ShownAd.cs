/*
 * Records each shown ad by context and identifier, with a stored date string; helpers find the
 * latest matching record and count the game sessions played after it.
 */
using System;

[Serializable]
public class ShownAd
{
    public string context;
    public string identifier;
    public string date;

    public ShownAd ()
    {
    }

    public static ShownAd MostRecentlyShownAd (string context, string identifier)
    {
        ShownAd mostRecentAd = null;

        foreach (ShownAd ad in PersistenceController.ShownAds()) {
            if (ad.context == context && ad.identifier == identifier) {
                if (mostRecentAd == null) {
                    mostRecentAd = ad;
                } else if (ad.date.DateFromString() > mostRecentAd.date.DateFromString()) {
                    mostRecentAd = ad;
                }
            }
        }

        return mostRecentAd;
    }

    public int GamesPlayedSinceAd ()
    {
        DateTime theDateTime = date.DateFromString ();

        int gamesSinceAd = 0;
        foreach (GameSession gameSession in PersistenceController.GameSave().gameSessions) {
            // A session at exactly the ad's date is not counted.
            if (gameSession.dateTime.DateFromString() > theDateTime) {
                gamesSinceAd++;
            }
        }
        return gamesSinceAd;
    }
}
