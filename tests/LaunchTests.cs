/*
 * Runs the game twice on one fresh data folder: the first launch asks for a name and then shows
 * the main menu, and a second launch with that name stored goes straight to the menu.
 */
using Xunit;

public class LaunchTests
{
	[Fact]
	public void FirstLaunchAsksForANameThenShowsTheMainMenu ()
	{
		string data = Play.NewDataFolder ();
		string output = Play.Run (data, "screen", "type nameField Alice", "tap Done", "wait 15", "screen");
		string[] screens = output.Split ("> screen");
		Assert.Contains ("[Done]", screens[1]);
		Assert.Contains ("statsTextRight: High Score / 0", screens[2]);
		Assert.Contains ("statsTextLeft: Completion / 0%", screens[2]);
		Assert.Contains ("[playButton]", screens[2]);
		Assert.DoesNotContain ("[Done]", screens[2]);

		// A second launch on the same folder needs no typing, only the wait for the menu.
		string again = Play.Run (data, "wait 15", "screen");
		Assert.Contains ("[playButton]", again);
	}
}
