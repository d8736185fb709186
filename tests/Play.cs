using System;
using System.Diagnostics;
using System.IO;

/// <summary>Runs the start as its own process, as a player would: typed lines in, the screen and log out.</summary>
public static class Play
{
	/// <summary>A first game's intro tutorial played through: a move, the cones, a pedestrian across, then its start button.</summary>
	public static readonly string[] IntroTutorial = { "swipe left", "wait 10", "swipe down", "wait 12", "tap startButton" };

	/// <summary>A new player's data folder, of one who has seen the statue tutorial, which the launch after a won item
	/// would otherwise show before the menu.</summary>
	public static string NewDataFolder ()
	{
		string data = Path.Combine (Path.GetTempPath (), "crossing-guard-play-" + Guid.NewGuid ().ToString ("N"));
		Directory.CreateDirectory (data);
		// Without this flag the launch after a won item shows the statue tutorial, and scripted
		// taps meant for the menu miss.
		File.WriteAllText (Path.Combine (data, "PlayerPrefs.json"), "{\"HasCompletedStatueTutorial\":1}");
		return data;
	}

	public static string Run (string dataFolder, params string[] lines)
	{
		string start = Path.Combine (AppContext.BaseDirectory, "CrossingGuard.dll");
		ProcessStartInfo info = new ProcessStartInfo ("dotnet", "\"" + start + "\"") {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
		};
		// Each run reads and writes only the given folder, so runs sharing a folder see each
		// other's saves and separate folders stay apart.
		info.Environment["GAME_DATA_PATH"] = dataFolder;
		using (Process process = Process.Start (info)) {
			// The trailing newline completes the last line, and closing input tells the game no
			// more lines come.
			process.StandardInput.Write (string.Join ("\n", lines) + "\n");
			process.StandardInput.Close ();
			// Output is read to its end before waiting, so a full pipe cannot block the game while
			// this waits for it to exit.
			string output = process.StandardOutput.ReadToEnd ();
			process.WaitForExit ();
			return output;
		}
	}
}
