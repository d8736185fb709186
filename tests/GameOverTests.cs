using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Pause, the cones reminder, the revive offer, game over, the summary, prize packs and what comes after.</summary>
public class GameOverTests
{
	/// <summary>A player who has named themself and done the intro and in-game tutorials (and, unless asked, used the
	/// cones just now). Their save, written by the game's own persistence calls: the sessions played before, dated
	/// yesterday, with the given cumulative score and pedestrians run over; at the top rank when asked.</summary>
	static string Player (bool usedCones = true, int sessions = 0, float cumulativeScore = 0f, int kills = 0, bool topRank = false)
	{
		string data = Play.NewDataFolder ();
		// Cones used just now keep the mid-game cones reminder from holding the game; pass false
		// to get the reminder.
		string cones = usedCones ? ",\"LastUsedTrafficCones\":\"" + DateTime.Now.FormattedString () + "\"" : "";
		File.WriteAllText (Path.Combine (data, "PlayerPrefs.json"), "{\"email\":\"Alice\",\"HasCompletedStatueTutorial\":1,\"HasCompletedIntroTutorial\":1,\"HasCompletedInGameTutorial\":1" + cones + "}");
		string yesterday = DateTime.Now.AddDays (-1).FormattedString ();
		GameSave save = new GameSave { cumulativeScore = cumulativeScore };
		// Each session gets an equal share of the total: 3000 over one session is one game of
		// 3000. With no sessions the range is empty, so the division never runs.
		save.gameSessions.AddRange (Enumerable.Range (0, sessions).Select (i => new GameSession { score = cumulativeScore / sessions, dateTime = yesterday }));
		save.pedestrianKill.AddRange (Enumerable.Range (0, kills).Select (i => new PedestrianKill { pedestrianTag = "Andy", dateTime = yesterday }));
		PersistenceController.SaveData (Path.Combine (data, "gameSave11.dat"), save);
		// At the top rank, CanRankUp is always false, so a finished game earns no rank-up packs on
		// the summary.
		if (topRank) PersistenceController.SaveData (Path.Combine (data, "rankUps4.dat"), new List<RankUp> { new RankUp { rank = PrizePackManager.MaxRank () } });
		return data;
	}

	/// <summary>Waits in half seconds, trying the player's moves at each step, until the game gets to them.</summary>
	static string[] Meanwhile (float seconds, params string[] moves)
	{
		List<string> lines = new List<string> ();
		// Each half second, every move is tried whether or not its button is up. A missing button
		// only prints "! no button ... on screen" and the run goes on. For example, 400 seconds
		// makes 800 steps.
		for (float t = 0; t < seconds; t += 0.5f) { lines.Add ("wait 0.5"); lines.AddRange (moves); }
		return lines.ToArray ();
	}

	/// <summary>
	/// Three taps on tapButton open one pack; the last wait lets its contents show.
	/// </summary>
	static readonly string[] OpenPack = { "tap tapButton", "tap tapButton", "tap tapButton", "wait 1" };

	/// <summary>Opens the prize packs still to come, each by three taps and done.</summary>
	static readonly string[] OpenPacks = Enumerable.Repeat (Lines (OpenPack, "tap doneButton", "wait 1"), 5).SelectMany (l => l).ToArray ();

	/// <summary>From the summary's first view: on to the score, through the prize packs a good game may have earned, and
	/// keep playing.</summary>
	static readonly string[] PlayAgain = Lines ("tap nextButton", "wait 5", "tap nextButton", "wait 3", OpenPacks, "tap keepPlayingButton", "wait 3", "screen");

	/// <summary>A new game's screen: in play, or, when the summary had no prize packs and the wait for them let the game
	/// run on, at its last chance under the revive offer.</summary>
	const string InANewGame = @"\[(pauseButton|reviveButton)\]";

	static string[] Lines (params object[] parts)
	{
		// Flattens the parts: a string[] is spread out, and a string becomes one line. For
		// example, Lines("a", new[] { "b", "c" }) gives a, b, c. Any other kind of part throws on
		// the cast.
		return parts.SelectMany (p => p as string[] ?? new[] { (string)p }).ToArray ();
	}

	static T Saved<T> (string data, string file) { return (T)PersistenceController.LoadAndDeserialize (Path.Combine (data, file)); }

	/// <summary>What a screen printed, without the lines after it.</summary>
	static string Shown (string screen) { return screen.Split ("\n> ")[0]; }

	/// <summary>
	/// Split gives one more piece than there are matches: "x a x" split on "x" gives three pieces,
	/// so the count is 2.
	/// </summary>
	static int Count (string text, string part) { return text.Split (part).Length - 1; }

	[Fact]
	public void PauseShowsAHintHoldsTheGameResumesAndQuitsToTheMenu ()
	{
		string data = Player ();
		string output = Play.Run (data, Lines ("wait 15", "tap playButton", "wait 5", "tap pauseButton", "wait 1", "screen", "wait 5", "screen",
			"tap resumeButton", "wait 1", "screen", "tap pauseButton", "wait 1", "tap homeButton", "wait 5", "screen",
			"tap playButton", "wait 5", Meanwhile (400, "tap pauseButton", "tap resumeButton", "screen"), "screen"));
		// Piece 0 is everything before the first "screen" command. Piece i is the i-th screen plus
		// the output of the commands after it, up to the next screen.
		string[] screens = output.Split ("> screen");
		Assert.Contains ("[resumeButton]", screens[1]);
		Assert.Contains ("[homeButton]", screens[1]);
		Assert.Contains ("hintText: Next achievememt: Save no one in a game", screens[1]);
		// Two screens five seconds apart print the same thing only if the pause really holds the
		// game.
		Assert.Equal (Shown (screens[1]), Shown (screens[2]));
		Assert.DoesNotContain ("[resumeButton]", screens[3]);
		Assert.Contains ("[pauseButton]", screens[3]);
		Assert.Contains ("[playButton]", screens[4]);
		Assert.Contains ("statsTextRight: High Score", screens[4]);
		// A resume tapped at once after the pause still lets the game run on to its end; the revive offer covers the pause button.
		Assert.Equal (1, Count (output, "Analytics event game_session"));
		Assert.Contains (screens, s => s.Contains ("[reviveButton]"));
		Assert.DoesNotContain (screens, s => s.Contains ("[reviveButton]") && s.Contains ("[pauseButton]"));
		Assert.Contains ("[nextButton]", screens.Last ());
		// The game quit from the pause screen is not saved as a session; only the one played to
		// its end is.
		Assert.Single (Saved<GameSave> (data, "gameSave11.dat").gameSessions);
	}

	[Fact]
	public void ConesReminderHoldsTheGameUntilTheConesAreOutAndIsRemembered ()
	{
		string data = Player (usedCones: false);
		string[] screens = Play.Run (data, "wait 15", "tap playButton", "wait 25", "screen", "wait 5", "screen", "swipe down", "wait 1", "screen", "wait 400").Split ("> screen");
		Assert.Contains ("reminderText: " + Hint.MidGameTrafficConesHintText, screens[1]);
		// The reminder freezes play until the cones go out: five seconds on, the screen is
		// unchanged.
		Assert.Equal (Shown (screens[1]), Shown (screens[2]));
		Assert.DoesNotContain ("reminderText", screens[3]);
		Assert.Contains ("Analytics event game_session", screens[3]);
		Assert.Contains ("LastUsedTrafficCones", File.ReadAllText (Path.Combine (data, "PlayerPrefs.json")));
		Assert.Contains (Saved<List<ShownHint>> (data, "shownHints.dat"), h => h.tag == Hint.MidGameTrafficConesHintTag);
	}

	[Fact]
	public void ReviveByRewardedAdPlaysOnOnceAndHoldsBackTheInterstitial ()
	{
		// Five sessions put the player at the interstitial's turn; the top rank keeps prize packs
		// off the summary.
		string data = Player (sessions: 5, topRank: true);
		string output = Play.Run (data, Lines ("wait 15", "tap playButton", Meanwhile (400, "tap reviveButton"), "screen", PlayAgain));
		string[] screens = output.Split ("> screen");
		Assert.Equal (1, Count (output, "Advertisement: showing placement rewardedVideoZone"));
		Assert.Equal (1, Count (output, "Analytics event game_session"));
		// The search starts at the ad message, so this holds only if a saved count is printed
		// after the revive. IndexOf gives -1 when nothing is found.
		Assert.True (output.IndexOf ("savedCount is", output.IndexOf ("The ad was successfully shown.")) > 0, "play goes on after the revive");
		Assert.Contains (Saved<List<ShownAd>> (data, "ads.dat"), ad => ad.context == AdManager.adContextRevive);
		Assert.Contains ("pedoNumberSavedText", screens[1]);
		Assert.Matches (InANewGame, screens[2]);
		Assert.DoesNotContain ("skippableVideo", output);
	}

	[Fact]
	public void GameOverSavesTheSessionShowsTheSummaryAndOpensPrizePacks ()
	{
		// 3000 is past rank 2's 500 but short of rank 3's 3500. With 249 run over, one more earns
		// the 250 achievement.
		string data = Player (sessions: 1, cumulativeScore: 3000f, kills: 249);
		string output = Play.Run (data, Lines ("wait 15", "tap playButton", Meanwhile (400, "tap cancelButton"), "screen",
			"tap nextButton", "wait 4", "screen", "tap nextButton", "wait 2", "screen", "tap nextButton", OpenPack, "screen", "tap doneButton", "wait 1", "screen",
			OpenPacks, "screen", "tap editLoadOutButton", "wait 2", "screen"));
		string[] screens = output.Split ("> screen");
		Assert.Contains ("citizens saved!", screens[1]);
		Assert.Contains ("rankText: New Rank!", screens[2]);
		Assert.Contains ("rankNameText: " + RankUp.NameForRank (2), screens[2]);
		Assert.Contains ("gradeText: ", screens[2]);
		Assert.Contains ("[tapButton]", screens[3]);
		Assert.Contains ("> tap nextButton\n! no button nextButton on screen", output); // slid off the screen: no second pack
		Assert.DoesNotContain ("rankText", screens[3]);
		Assert.Contains ("unlockedGameObjectText: ", screens[4]);
		Assert.Contains ("[doneButton]", screens[4]);
		Assert.Contains ("achievementDescriptionText: ", screens[5]);
		Assert.Contains ("[keepPlayingButton]", screens[6]);
		Assert.Contains ("[editLoadOutButton]", screens[6]);
		Assert.Contains ("[selectButton]", screens[7]);

		// Two sessions: the one prepared plus the game just played.
		Assert.Equal (2, Saved<GameSave> (data, "gameSave11.dat").gameSessions.Count);
		Assert.Equal (2, Saved<List<RankUp>> (data, "rankUps4.dat").Last ().rank);
		Assert.Contains (Saved<List<AchievementEarn>> (data, "achievements4.dat"), a => a.tag == Achievement.achievement250PedosSquished);
		// Only output before the loadout tap is checked for exceptions.
		Assert.DoesNotContain ("Exception", output.Substring (0, output.IndexOf ("> tap editLoadOutButton")));
	}

	[Fact]
	public void PlayAgainShowsTheInterstitialAfterFiveGamesAndTheBazookaPopupAfterTwoSessions ()
	{
		string data = Player (sessions: 5, topRank: true);
		// Two full games after the five prepared sessions must still show the skippable video only
		// once.
		string output = Play.Run (data, Lines ("wait 15", "tap playButton", "wait 400", PlayAgain, "wait 400", PlayAgain, "tap freeTasteButton", "wait 2", "screen"));
		string[] screens = output.Split ("> screen");
		Assert.Equal (1, Count (output, "Advertisement: showing placement skippableVideo"));
		Assert.Matches (InANewGame, screens[1]);
		Assert.Contains ("[freeTasteButton]", screens[2]);
		Assert.Contains ("[playButton]", screens[3]);
		// Spaces are dropped, so the check holds however the JSON spaces its colons.
		Assert.Contains ("\"Drugs\":1", File.ReadAllText (Path.Combine (data, "PlayerPrefs.json")).Replace (" ", ""));
	}

	[Fact]
	public void RankUpsNeedTheCumulativeScoreAndStopAtTheTop ()
	{
		Assert.Equal (500f, PrizePackManager.RequiredScoreForRank (2));
		Assert.Equal (3500f, PrizePackManager.RequiredScoreForRank (3));
		Assert.False (PrizePackManager.CanRankUp (499f, 1));
		// 3000 at rank 1 passes 500, the score needed for rank 2.
		Assert.True (PrizePackManager.CanRankUp (3000f, 1));
		Assert.False (PrizePackManager.CanRankUp (1e9f, PrizePackManager.MaxRank ()));
	}
}


/// <summary>The summary of a game played in the shared game, where the saves are made by hand.</summary>
[Collection ("Game")]
public class GameOverSceneTests
{
	static void StartGame ()
	{
		// The game is shared, so each test sets the state it needs. Marking the intro tutorial
		// done sends play straight into a game.
		PersistenceController.SetHasCompletedIntroTutorial (true);
		GameFixture.Run ("tap playButton", "wait 3");
	}

	/// <summary>From the summary: on to a new game, with no bazooka popup in the way, then home from its pause screen.</summary>
	static void KeepPlayingAndGoHome ()
	{
		// The bazooka popup comes after two sessions; resetting the count keeps it away from the
		// path home.
		PersistenceController.SetSessionsSinceShownBazookaPopup (0);
		UnityEngine.Object.FindObjectOfType<SceneController> ().DidFinishGameSession (true, false);
		// Every test here ends back on the main menu, where the next test in the collection
		// expects to start.
		GameFixture.Run ("wait 5", "tap pauseButton", "wait 1", "tap homeButton", "wait 3");
	}

	[Fact]
	public void ACitizenSavedTwiceInAGameIsOneNewStory ()
	{
		StartGame ();
		GameController game = UnityEngine.Object.FindObjectOfType<GameController> ();
		Dictionary<string, PedestrianSave> met = PersistenceController.GameSave ().HistoryPedestrianSaves ();
		// An unmet citizen, so the save counts as a new story.
		Pedestrian citizen = Pedestrian.AllPedos ().Find (p => !met.ContainsKey (p.tag) && p.tag != "Satan");
		game.PedestrianSaved (citizen, null);
		game.PedestrianSaved (citizen, null);
		game.FinishGameOver ();
		GameFixture.Run ("wait 3");
		// The summary is captured before going home, and asserted only afterwards. A failing
		// assert then cannot leave the shared game stuck on the summary.
		string summary = GameFixture.Screen ();
		KeepPlayingAndGoHome ();
		Assert.Contains ("pedoNumberSavedText: 2 citizens saved!\npedoUniquesText: Unlocked 1 new story!", summary);
		Assert.Contains ("[playButton]", GameFixture.Screen ());
	}

	[Fact]
	public void TheSummarysNextButtonTakesOneTapPerView ()
	{
		StartGame ();
		UnityEngine.Object.FindObjectOfType<GameController> ().FinishGameOver ();
		GameFixture.Run ("wait 5");
		// Two taps with no wait: the first view slides off, so the second tap finds no next
		// button.
		string second = Program.Run ("tap nextButton") + Program.Run ("tap nextButton");
		GameFixture.Run ("wait 4");
		string score = GameFixture.Screen ();
		KeepPlayingAndGoHome ();
		Assert.Contains ("! no button nextButton on screen", second);
		Assert.Contains ("scoreText: ", score);
		Assert.Contains ("[nextButton]", score);
		Assert.DoesNotContain ("[tapButton]", score);
		Assert.Contains ("[playButton]", GameFixture.Screen ());
	}
}
