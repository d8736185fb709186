/*
 * Fills the menu's last-run, best-run and goal texts from saved game sessions at start, then posts
 * all session data as a form.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using TouchScript;

public class MenuController : MonoBehaviour
{
    public Text lastRunText;
    public Text bestRunText;
    public Text currencyText;

	// Use this for initialization
	void Start ()
	{
		var gameSave = PersistenceController.GameSave ();
		
		var gameSessions = gameSave.gameSessions;
		// With no saved sessions the texts are left unchanged and nothing is sent.
		if (gameSessions.Count > 0) {
			// The last element of the list is shown as the last run.
			var gameSession = gameSessions[gameSessions.Count-1];
			lastRunText.text = "Last Run: " + GameSessionString(gameSession);
		
			// Calculate best run
			var bestGameSession = gameSession;
			// The strict > keeps the earliest of tied sessions; if no session saved anyone, the
			// best run falls back to the last session.
			float bestGameSessionCount = 0;
			for (var i=0; i < gameSessions.Count; i++) {
				var timeAndDeath = gameSessions[i];
				if (timeAndDeath.numberSaved > bestGameSessionCount) {
					bestGameSession = timeAndDeath;
					bestGameSessionCount = timeAndDeath.numberSaved;
				}
			}
		
			bestRunText.text = "Best Run: " + GameSessionString(bestGameSession);
			
			var lowestGoal = 20;
			var currencyString = "Save "+lowestGoal+" and you WIN!";
			// A best of 20 or more saved switches to the win message.
			if (bestGameSessionCount >= lowestGoal) {
				currencyString = "You WON! Our best is 40, can you beat that?";
			}
			
			currencyText.text = currencyString;
		}
		
		if (gameSessions.Count > 0) {
			logData();
		}
		
	}
	
	string GameSessionString(GameSession gameSession) {
		return gameSession.numberSaved.ToString()+" saved";
	}

	void Update () 
	{

	}
	
	/// <summary>
	/// Each session becomes a dictionary of its index, length, saved and died counts. The list is
	/// serialized to JSON and posted with the device identifier and the stored email. The WWW
	/// object starts the request when it is constructed, and its response is not read here.
	/// </summary>
	public void logData() {
		var form = new WWWForm();
		var save = PersistenceController.GameSave();
	
		var serializableAchievementData = new List<object>();
		
		for (var i = 0; i < save.gameSessions.Count; i++) {
			var ses = save.gameSessions[i];
			
			var gameData = new Dictionary<object, object>();
			gameData.Add("session", i);
			gameData.Add("length", ses.sessionLength);
			gameData.Add("saved", ses.numberSaved);
			gameData.Add("died", ses.numberDied);
			
			serializableAchievementData.Add(gameData);
		}
		
		form.AddField("name", "gameOver");
		form.AddField("value", MiniJSON.Json.Serialize(serializableAchievementData));
		form.AddField("device_id", SystemInfo.deviceUniqueIdentifier);
		form.AddField("user_name", PlayerPrefs.GetString("email"));
		var www = new WWW ("https://stats.example/events/", form);

		
	}
}
