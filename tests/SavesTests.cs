/*
 * Launches the game as its own process for each run, each with a fresh data folder, and feeds it
 * scripted taps, swipes and waits while reading back the printed screens and analytics log.
 * Records are checked across restarts by running again on the same folder and by reading the saved
 * .dat files directly. One test serves a local HTTP endpoint and collects what the game posts
 * there. SavesInGameTests instead drives the shared in-process game through GameFixture, checking
 * its persisted files, PlayerPrefs, swipe events and scene objects.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Saves across restarts, analytics events and the old screens, played as a player would.</summary>
public class SavesTests
{
	/// <summary>Plays a started game to its end: the in-game tutorial's and the revive offer's buttons are tapped when they show.</summary>
	static string[] ToTheEnd (params string[] before)
	{
		// The five-step block is repeated 60 times, so 300 lines are appended after the given
		// ones; any tap whose button is not on screen at that moment simply finds nothing.
		return before.Concat (Enumerable.Repeat (new[] { "wait 5", "tap directionsButton1", "wait 1", "tap directionsButton2", "tap cancelButton" }, 60).SelectMany (l => l)).ToArray ();
	}

	/// <summary>
	/// Names the player Alice, rents the bazooka from its screen, goes back, starts a game and
	/// plays the intro tutorial, so a rental and its ad are recorded before play.
	/// </summary>
	static readonly string[] rentAndPlay = new[] { "type nameField Alice", "tap Done", "wait 15", "tap bazookaButton", "wait 2", "tap rentButton", "wait 2",
		"tap backButton", "wait 2", "tap playButton", "wait 4" }.Concat (Play.IntroTutorial).ToArray ();

	/// <summary>
	/// Group 1 is the saved count and group 2 the score, which may be negative.
	/// </summary>
	static Match Session (string output) { return Regex.Match (output, @"Analytics event game_session .*saved=(\d+) .*score=(-?\d+)"); }

	static object Saved (string data, string file) { return PersistenceController.LoadAndDeserialize (Path.Combine (data, file)); }

	[Fact]
	public void AGamesRecordsComeBackAfterARestart ()
	{
		string data = Play.NewDataFolder ();
		// First launch: a whole rented game is played, and its session event gives the numbers the
		// later launches must show.
		Match session = Session (Play.Run (data, ToTheEnd (rentAndPlay)));
		Assert.True (session.Success);
		// A negative score is shown as zero, and thousands are grouped with commas: 1234 becomes
		// 1,234 and -5 becomes 0.
		string highScore = Math.Max (0, int.Parse (session.Groups[2].Value)).ToString ("N0", CultureInfo.InvariantCulture);

		// An hour after the install the daily reward shows once; the intro tutorial is not shown again.
		string prefs = Path.Combine (data, "PlayerPrefs.json");
		// Only the InstallDate value is rewritten, set two hours back in the format the prefs file
		// holds, and every other key is kept.
		File.WriteAllText (prefs, Regex.Replace (File.ReadAllText (prefs), "\"InstallDate\":\"[^\"]*\"", "\"InstallDate\":\"" + DateTime.Now.AddHours (-2).ToString ("yyyy-MM-dd HH:mm:ss") + "\""));
		// Splitting on the echoed screen command leaves the text before the first screen at index
		// 0, so index 1 is the first screen, index 2 the second and index 3 the third.
		string[] second = Play.Run (data, "wait 15", "screen", "tap touchAnywhereButton", "wait 3", "screen", "tap playButton", "wait 4", "screen").Split ("> screen");
		Assert.Contains ("rewardText: ", second[1]);
		Assert.Contains ("High Score / " + highScore, second[2]);
		if (int.Parse (session.Groups[1].Value) > 1) Assert.DoesNotContain ("Completion / 0%", second[2]); // one citizen of 54 rounds to 0%
		// The intro tutorial's start button not showing after Play means the tutorial is
		// remembered as done.
		Assert.DoesNotContain ("[startButton]", second[3]);

		// Third launch on the same folder: the reward was already shown, so a countdown replaces
		// it.
		string third = Play.Run (data, "wait 15", "screen");
		Assert.Contains ("High Score / " + highScore, third);
		Assert.Contains ("Next Reward / 00:5", third);
		Assert.DoesNotContain ("rewardText: ", third);

		// Single fails unless exactly one purchase was saved, and the rental must have expired by
		// the time the game ended.
		Purchase rental = ((PurchaseHistory)Saved (data, "purchaseHistory6.dat")).purchases.Single ();
		Assert.True (rental.isRental && rental.isExpired ());
		// The context string is matched exactly as the game writes it.
		Assert.Contains ((List<ShownAd>)Saved (data, "ads.dat"), ad => ad.context == "adContenxtBazooka");
		// The shown reward was saved once and not yet used.
		Assert.False (((List<DailyReward>)Saved (data, "dailyRewards.dat")).Single ().hasUsed);
	}

	[Fact]
	public void AnEndedGameSessionIsPostedToTheEventsServer ()
	{
		// Binding port zero makes the system pick a free port, which is read and released so the
		// HTTP listener can take it.
		TcpListener probe = new TcpListener (IPAddress.Loopback, 0);
		probe.Start ();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop ();
		List<(string path, NameValueCollection form)> posts = new List<(string, NameValueCollection)> ();
		using HttpListener listener = new HttpListener ();
		listener.Prefixes.Add ("http://127.0.0.1:" + port + "/");
		listener.Start ();
		// Each request's path and form-decoded body are recorded and answered with an empty
		// response; GetContext throws once the listener is stopped, which ends the loop.
		Task serving = Task.Run (() => {
			while (true) {
				HttpListenerContext context;
				try { context = listener.GetContext (); } catch (Exception) { return; }
				string body = new StreamReader (context.Request.InputStream).ReadToEnd ();
				// The list is filled on this background task and read on the test thread, so
				// additions are locked.
				lock (posts) posts.Add ((context.Request.Url.AbsolutePath, System.Web.HttpUtility.ParseQueryString (body)));
				context.Response.Close ();
			}
		});
		// The child process inherits this process's environment, so the game posts to the local
		// listener.
		Environment.SetEnvironmentVariable ("API_BASE_URL", "http://127.0.0.1:" + port + "/");
		string output;
		try {
			// The trailing wait keeps the game running for two more seconds after the last
			// scripted step.
			output = Play.Run (Play.NewDataFolder (), ToTheEnd (rentAndPlay).Append ("wait 2").ToArray ());
		} finally {
			// Clearing the variable in finally keeps later launches from posting here even if the
			// run throws.
			Environment.SetEnvironmentVariable ("API_BASE_URL", null);
			listener.Stop ();
		}

		// Assert.All passes on an empty list, but the Single calls below fail unless each expected
		// event was posted exactly once.
		Assert.All (posts, post => Assert.Equal ("/events/", post.path));
		Assert.All (posts, post => Assert.Equal ("Alice", post.form["user_name"]));
		Assert.All (posts, post => Assert.Equal (SystemInfo.deviceUniqueIdentifier, post.form["device_id"]));
		// The rental event carries no value field.
		Assert.Null (posts.Single (post => post.form["name"] == "bazooka_rented").form["value"]);
		string value = posts.Single (post => post.form["name"] == "game_session").form["value"];
		Dictionary<string, object> fields = (Dictionary<string, object>)MiniJSON.Json.Deserialize (value);
		// The first six keys must come in exactly this order.
		Assert.Equal (new[] { "length", "saved", "died", "bazooka", "score", "vehicles_destroyed" }, fields.Keys.Take (6));
		Assert.Equal (true, fields["bazooka"]);
		Match session = Session (output);
		// The parsed JSON number is boxed as a long, so the logged count is parsed as one to
		// compare equal.
		Assert.Equal (long.Parse (session.Groups[1].Value), fields["saved"]);
		// The score is checked in the raw text with its trailing comma, so a logged 12 cannot
		// match a posted 123.
		Assert.Contains ("\"score\":" + session.Groups[2].Value + ",", value);
	}

	[Fact]
	public void TheOldScreensLoadScenesAndShowTheLastAndBestRun ()
	{
		string data = Play.NewDataFolder ();
		string output = Play.Run (data, ToTheEnd (new[] { "wait 1", "screen", "tap CensusButton", "wait 1", "screen", "tap Back", "wait 1", "screen",
			"tap PlayButton", "wait 15", "screen", "tap playButton", "wait 4" }.Concat (Play.IntroTutorial).ToArray ()));
		// Index 1 is the first menu, 2 the census screen, 3 the menu after Back and 4 the screen
		// after Play and its wait.
		string[] screens = output.Split ("> screen");
		Assert.Contains ("[PlayButton]", screens[1]);
		Assert.Contains ("[CensusButton]", screens[1]);
		Assert.DoesNotContain ("lastRunText", screens[1]);
		Assert.Contains ("[Back]", screens[2]);
		Assert.Contains ("completionCountText: 0/54", screens[2]);
		// Only the output before Play is checked for exceptions.
		Assert.DoesNotContain ("Exception", output.Substring (0, output.IndexOf ("> tap PlayButton")));
		Assert.DoesNotContain ("[Done]", screens[2]);
		Assert.Contains ("[Done]", screens[3]);
		Assert.Contains ("[playButton]", screens[4]);
		// The saved count from this game's session event must reappear as both the last and the
		// best run on the next launch.
		string saved = Session (output).Groups[1].Value;

		// Second launch on the same folder types a different name, which replaces the stored one.
		string[] again = Play.Run (data, "wait 1", "screen", "type nameField Bob", "tap Done", "wait 15", "screen").Split ("> screen");
		Assert.Contains ("lastRunText: Last Run: " + saved + " saved", again[1]);
		Assert.Contains ("bestRunText: Best Run: " + saved + " saved", again[1]);
		Assert.Contains ("currencyText: ", again[1]);
		Assert.DoesNotContain ("[Done]", again[2]);
		// The typed name is kept in PlayerPrefs under the email key.
		Assert.Contains ("\"email\":\"Bob\"", File.ReadAllText (Path.Combine (data, "PlayerPrefs.json")));
	}
}

/// <summary>The secret menu, the handheld touch path and the decorations, in the shared game.</summary>
[Collection ("Game")]
public class SavesInGameTests
{
	/// <summary>
	/// Reads from the shared game's persistent data path, so these checks see what the running game
	/// just wrote.
	/// </summary>
	static object Saved (string file) { return PersistenceController.LoadAndDeserialize (Application.persistentDataPath + "/" + file); }

	[Fact]
	public void TheSecretMenuStaysBehindItsFlagAndUnlocksAndResetsWhenOpened ()
	{
		// The settings screen must not offer the secret menu's buttons.
		GameFixture.Run ("tap settingsButton", "wait 2");
		Assert.Contains ("[graphicsButton]", GameFixture.Screen ());
		Assert.DoesNotContain ("[unlockEverythingButton]", GameFixture.Screen ());
		GameFixture.Run ("tap backButton", "wait 2");

		// The secret menu is pushed directly, since no screen leads to it.
		UnityEngine.Object.FindObjectOfType<SceneController> ().PushViewController (ViewControllerManager.instance.SecretMenuViewController ());
		GameFixture.Run ("wait 2", "tap unlockEverythingButton");
		Assert.Equal (StatueItem.AllItems ().Count, ((Inventory)Saved ("inventory14.dat")).unlocks.Count);
		Assert.Equal (PrizePackManager.MaxRank (), ((List<RankUp>)Saved ("rankUps4.dat")).Last ().rank);
		// Every rank-up after the first records the required score of the rank below it: a rank-up
		// to rank 3 must hold RequiredScoreForRank(2).
		Assert.All (((List<RankUp>)Saved ("rankUps4.dat")).Skip (1), rankUp => Assert.Equal (PrizePackManager.RequiredScoreForRank (rankUp.rank - 1), rankUp.cumulativeScoreBeforeEarned));

		// The reset empties the inventory, rank-ups and game sessions and removes the email, but
		// leaves the intro tutorial marked completed.
		GameFixture.Run ("tap resetInventoryButton");
		Assert.Empty (((Inventory)Saved ("inventory14.dat")).unlocks);
		Assert.Empty ((List<RankUp>)Saved ("rankUps4.dat"));
		Assert.Empty (((GameSave)Saved ("gameSave11.dat")).gameSessions);
		Assert.False (PlayerPrefs.HasKey ("email"));
		Assert.True (PersistenceController.HasCompletedIntroTutorial ());
		GameFixture.Run ("tap introTutorialButton");
		Assert.False (PersistenceController.HasCompletedIntroTutorial ());

		// An email is set again before going back, and the menu must then show the gameplay play
		// button.
		PlayerPrefs.SetString ("email", "Tester");
		GameFixture.Run ("tap backButton", "wait 2");
		Assert.Contains ("[playButton]", GameFixture.Screen ());
	}

	[Fact]
	public void SwipesOnAHandheldAreTouchesForBothSwipeReaders ()
	{
		// Swipe events are gathered from the static OnSwipe event while the guard's x position is
		// read after each swipe.
		List<ControlsSwipeDirection> heard = new List<ControlsSwipeDirection> ();
		ControlsManager.ControlsSwipeDelegate listen = heard.Add;
		Transform guard = GameObject.FindGameObjectWithTag ("CrossGuard").transform;
		// The guard starts at x 2, so the left swipe must move it to 6 and the right swipe back to
		// 2.
		guard.position = new Vector3 (2f, guard.position.y, guard.position.z);
		List<float> lanes = new List<float> ();
		ControlsManager.OnSwipe += listen;
		// Handheld is set only around the swipes; the finally block clears it and unsubscribes so
		// later tests use the default input path.
		Environment.SetEnvironmentVariable ("DEVICE_TYPE", "Handheld");
		try {
			foreach (string swipe in new[] { "swipe left", "swipe right" }) {
				GameFixture.Run (swipe, "wait 0.3");
				lanes.Add (guard.position.x);
			}
		} finally {
			Environment.SetEnvironmentVariable ("DEVICE_TYPE", null);
			ControlsManager.OnSwipe -= listen;
		}
		Assert.Equal (new[] { ControlsSwipeDirection.left, ControlsSwipeDirection.right }, heard);
		Assert.Equal (new[] { 6f, 2f }, lanes);
	}

	[Fact]
	public void TheDecorationsRunAndMove ()
	{
		Assert.Matches ("MarqueeText: \\S", GameFixture.Screen ());
		Assert.NotEmpty (UnityEngine.Object.FindObjectsOfType<BirdController> ());
		Assert.NotEmpty (UnityEngine.Object.FindObjectsOfType<CatController> ());

		PrefabFetcher fetcher = PrefabFetcher.instance;
		Transform siren = UnityEngine.Object.Instantiate (fetcher.policeCar).GetComponentInChildren<SirenSpin> ().transform;
		Light blinking = UnityEngine.Object.Instantiate (fetcher.Ambulance).GetComponentInChildren<BlinkingLight> ().GetComponent<Light> ();
		Light flash = UnityEngine.Object.Instantiate (fetcher.carExplosionFab).GetComponentInChildren<LightFlicker> ().GetComponent<Light> ();
		GameObject ufo = UnityEngine.Object.Instantiate (fetcher.UFO);
		PlaneController plane = UnityEngine.Object.Instantiate (fetcher.biplane).GetComponent<PlaneController> ();
		plane.ShowFromRight ();
		GameObject tutorial = UnityEngine.Object.Instantiate (ViewControllerManager.instance.gamePlayUICanvasFab.GetComponent<GameplayUIController> ()
			.tuturialControllerFab.GetComponent<TutorialController> ().tutorialCanvas);
		Transform hand = tutorial.GetComponentInChildren<UIElementAnimation> ().transform;
		Image reward = UnityEngine.Object.FindObjectOfType<MainMenuUIController> ().newRewardButton.GetComponent<Image> ();
		// The reward button's active state is remembered so it can be restored once the colour
		// check is done.
		bool rewardShown = reward.gameObject.activeSelf;
		reward.gameObject.SetActive (true);

		Quaternion sirenStart = siren.rotation, ufoStart = ufo.transform.rotation;
		Vector3 handStart = hand.position;
		float planeStart = plane.transform.position.x;
		Color rewardStart = reward.color;
		HashSet<bool> blinks = new HashSet<bool> ();
		// Fifteen waits of 0.1 seconds cover 1.5 seconds, and the blinking light's enabled state
		// is collected each time.
		for (int i = 0; i < 15; i++) { Program.Wait (0.1f); blinks.Add (blinking.enabled); }

		Assert.NotEqual (sirenStart, siren.rotation);
		Assert.NotEqual (ufoStart, ufo.transform.rotation);
		Assert.NotEqual (handStart, hand.position);
		Assert.True (plane.transform.position.x > planeStart);
		Assert.Contains (plane.banner.GetComponent<Renderer> ().material.mainTexture, plane.bannerTextures);
		Assert.NotEqual (rewardStart, reward.color);
		// Two distinct values mean the light was seen both on and off.
		Assert.Equal (2, blinks.Count);
		// The explosion's flicker light has faded to zero by the end of the waits.
		Assert.Equal (0f, flash.intensity);

		reward.gameObject.SetActive (rewardShown);
		// Each check object's whole root is destroyed; the bool test skips any that is already
		// destroyed.
		foreach (Component c in new Component[] { siren, blinking, flash, ufo.transform, plane, tutorial.transform }) if (c) UnityEngine.Object.Destroy (c.transform.root.gameObject);
		// Destroy takes effect at the end of the frame, so one short wait clears them before the
		// next test.
		Program.Wait (0.1f);
	}
}
