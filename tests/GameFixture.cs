using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>One game, started once as the start starts it (a stored name, so straight to the game scene), shared
/// by the tests in order: the engine, like Unity's, is one per process.</summary>
public sealed class GameFixture
{
	public GameFixture ()
	{
		// A fresh data folder for each test run, so saves left by an earlier run never reach this
		// game.
		string data = Path.Combine (Path.GetTempPath (), "crossing-guard-tests-" + Guid.NewGuid ().ToString ("N"));
		Environment.SetEnvironmentVariable ("GAME_DATA_PATH", data);
		// A stored name skips the name prompt, so the game goes straight past it to the menu.
		PlayerPrefs.SetString ("email", "Tester");
		Program.Boot ();
		// Fifteen seconds matches the wait the other tests give the menu to load.
		Program.Wait (15f);
	}

	public static string Screen () { return Program.Screen (); }
	public static void Run (params string[] lines) { foreach (string line in lines) Program.Run (line); }
}

[CollectionDefinition ("Game")]
public class GameCollection : ICollectionFixture<GameFixture> { }
