using System.Collections.Generic;
using System.IO;
using Xunit;

public class GameplayTests
{
	/// <summary>A first game as a player plays it: the bazooka rented, the intro tutorial, then sweeping across the
	/// lanes with cones and rockets until the in-game tutorial, and at the end standing still until the last chance.</summary>
	[Fact]
	public void FirstGameRunsFromTheIntroTutorialToTheLastChance ()
	{
		string data = Play.NewDataFolder ();
		// Renting the bazooka first means the rocket swipes below run the bazooka tutorial too.
		List<string> lines = new List<string> { "type nameField Alice", "tap Done", "wait 15", "tap bazookaButton", "tap rentButton", "wait 1",
			"tap backButton", "wait 2", "tap playButton", "wait 4", "screen", "swipe left", "wait 10", "screen", "swipe down", "wait 3", "screen",
			"wait 9", "screen", "tap startButton", "wait 2", "screen" };
		// Each round crosses the lanes, puts out cones and fires, and taps away the in-game
		// tutorial if it is up. That is 3.5 seconds of waits a round, so 45 rounds give about 157
		// seconds.
		for (int i = 0; i < 45; i++)
			lines.AddRange (new[] { "swipe right", "wait 0.3", "swipe right", "wait 0.3", "swipe right", "wait 0.3", "swipe left", "wait 0.3",
				"swipe left", "wait 0.3", "swipe left", "swipe down", "swipe up", "wait 1", "screen", "tap directionsButton1", "wait 1", "tap directionsButton2" });
		// Standing still for 12 × 2 = 24 seconds lets the health bar run down to the last chance.
		for (int i = 0; i < 12; i++) lines.AddRange (new[] { "wait 2", "screen" });
		string output = Play.Run (data, lines.ToArray ());
		string[] screens = output.Split ("> screen");

		// The intro tutorial: each step's directions in turn, the start button last; then the game starts
		Assert.Contains ("movementDirections: Swipe left or right", screens[1]);
		Assert.DoesNotContain ("[startButton]", screens[1]);
		Assert.Contains ("conesDirections: Swipe down", screens[2]);
		Assert.Contains ("savePedestriansDirections", screens[3]);
		Assert.Contains ("[startButton]", screens[4]);
		Assert.Contains ("savedCount is 0 and lifeTime is 12", screens[4] + screens[5]); // the tutorial's pedestrian across, by the start or just after
		Assert.DoesNotContain ("Directions", screens[5]);
		Assert.Contains ("directionsText: Swipe up to fire the bazooka", screens[5]);
		Assert.Contains ("images: healthBar, avatarMood1", screens[5]);

		// Saved (score up, five make the multiplier rise), run over (score down), five run over: the in-game
		// tutorial; after it the health bar runs down to the last chance
		Assert.Contains ("savedCount is 1 ", output);
		Assert.Contains ("multiplierText: 2x Bonus", output);
		Assert.Contains ("ScoreUpdateTextFab(Clone): -", output);
		int inGameTutorial = output.IndexOf ("[directionsButton1]");
		Assert.True (inGameTutorial > 0);
		// Both come after the in-game tutorial's first appearance in the output.
		Assert.True (output.IndexOf ("images: warningBar") > inGameTutorial);
		Assert.True (output.IndexOf ("lastChance") > inGameTutorial);

		// A rocket blew up a car (that ends the bazooka tutorial), and both tutorials are saved as done
		string prefs = File.ReadAllText (Path.Combine (data, "PlayerPrefs.json"));
		Assert.Contains ("\"HasCompletedBazookaTutorial\":1", prefs);
		Assert.Contains ("\"HasCompletedIntroTutorial\":1", prefs);
		Assert.Contains ("\"HasCompletedInGameTutorial\":1", prefs);
	}

	/// <summary>Cones put out as their directions are still fading in: those directions go, and the next step's alone show.</summary>
	[Fact]
	public void IntroTutorialConesDirectionsGoWhenConesArePutOutAsTheyAppear ()
	{
		string output = Play.Run (Play.NewDataFolder (), "type nameField Alice", "tap Done", "wait 15", "tap playButton", "wait 4",
			"swipe left", "wait 7", "swipe down", "wait 3", "screen");
		// Piece 1 is the only screen taken, after the cones went out while their directions faded
		// in.
		string screen = output.Split ("> screen")[1];
		Assert.Contains ("savePedestriansDirections", screen);
		Assert.DoesNotContain ("conesDirections", screen);
	}
}
