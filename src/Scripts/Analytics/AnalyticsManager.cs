/*
 * Static helpers that turn game events into a name plus a key-value dictionary and pass them to
 * PostEvent. PostEvent sends each event to Unity Analytics and also, as a form, to the API's
 * events path through APIManager. The API response is never read.
 */
using System.Collections.Generic;

using MiniJSON;

using UnityEngine;

using UnityEngine.Analytics;

public class AnalyticsManager : MonoBehaviour {

	public static void FinishedGame(GameSession session, List<Achievement> earnedAchievements) {

        Dictionary<string, object> eventValues = new Dictionary<string, object>();

        eventValues.Add("length", session.sessionLength);
        eventValues.Add("saved", session.numberSaved);
        eventValues.Add("died", session.numberDied);
        eventValues.Add("bazooka", session.usedBazooka);
        eventValues.Add("score", session.score);
        eventValues.Add("vehicles_destroyed", session.vehiclesDestroyed);

        // When nothing was earned, the achievements key is left out entirely rather than sent as
        // an empty list.
        if (earnedAchievements != null && earnedAchievements.Count > 0) {
            eventValues.Add("achievements", AchievementsList(earnedAchievements));
        }

        PostEvent("game_session", eventValues);
    }

    public static void RankUp(RankUp rankUp) {

        Dictionary<string, object> eventValues = new Dictionary<string, object>();

        eventValues.Add("item", rankUp.statueItemTag);
        eventValues.Add("rank", rankUp.rank);

        PostEvent("rankUp", eventValues);
    }

    public static void BazookaRented() {
        PostEvent("bazooka_rented", null);
    }

    public static void BazookaPurchased() {
        PostEvent("bazooka_purchased", null);
    }

    public static void PurchaseItemWithTag(string tag, int coinBalance) {
        Dictionary<string, object> eventValues = new Dictionary<string, object>();

        eventValues.Add("item", tag);
        eventValues.Add("coin_balance", coinBalance);

        PostEvent("purchase_item", eventValues);
    }

    public static void EquipStatueItem(string tag) {
        Dictionary<string, object> eventValues = new Dictionary<string, object>();

        eventValues.Add("item", tag);

        PostEvent("equip_statue_item", eventValues);
    }

    public static List<string> AchievementsList(List<Achievement> achievements) {
        List<string> achievementIDs = new List<string>();

        foreach (Achievement achievement in achievements) {
            achievementIDs.Add(achievement.tag);
        }

        return achievementIDs;
    }

	public static void PostEvent(string name, Dictionary<string, object> data) {

        // In the editor, events go to neither Unity Analytics nor the API.
        if (Application.isEditor) {
            return;
        }

        Analytics.CustomEvent(name, data);

        // The form carries the event name, the data serialized to JSON under value (left out for
        // null data) and the device identifier. It also carries user_name when the stored email
        // preference is non-empty.
        WWWForm form = new WWWForm();
        form.AddField("name", name);

        if (data != null) {
            form.AddField("value", MiniJSON.Json.Serialize(data));
        }

        form.AddField("device_id", SystemInfo.deviceUniqueIdentifier);
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("email"))) {
            form.AddField("user_name", PlayerPrefs.GetString("email"));
        }

        // Needs APIManager.instance to exist already. The null callback means the response is not
        // read.
        APIManager.instance.PerformRequest("events/", form, null);
    }
}
