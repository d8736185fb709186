/*
 * Saves one game session with a single pedestrian save through PersistenceController. It then
 * reads gameSave11.dat back from the persistent data path and checks the newest session's counts,
 * its score and the first-save map keyed by pedestrian tag.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection ("Game")]
public class PersistenceTests
{
	[Fact]
	public void GameSessionSavedIsReadBackFromItsFile ()
	{
		GameSession session = new GameSession { numberSaved = 7, numberDied = 2, score = 345f };
		PersistenceController.Save (session, new List<PedestrianSave> { new PedestrianSave { pedestrianTag = "Andy" } }, new List<PedestrianKill> (), new List<VehicleDestroy> ());

		GameSave read = (GameSave)PersistenceController.LoadAndDeserialize (Application.persistentDataPath + "/gameSave11.dat");
		// The saved session is appended after any earlier sessions in the shared game, so only the
		// last entry is checked.
		GameSession last = read.gameSessions[read.gameSessions.Count - 1];
		Assert.Equal (7, last.numberSaved);
		Assert.Equal (345f, last.score);
		Assert.True (read.firstSave.ContainsKey ("Andy"));
	}
}
