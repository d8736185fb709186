/*
 * Shared enumerations for swipe input, panel slide edges, power-ups, rockets, explosion looks,
 * camera angles and scene identifiers.
 */
using UnityEngine;

public enum ControlsSwipeDirection {
	none, left, right, up, down
}

public enum GUIShowHideDirection {
	left, right, top, bottom
}

public enum PowerUp {
	/// <summary>
	/// none comes first, so a PowerUp that is never set holds none.
	/// </summary>
	none, drunk, hell, trafficBombs, giant, airStrike, abduction
}

public enum RocketType {
	bazookaRocket, electricityBall, chainSaw
}

public enum CarExplodeEffect {
	normal, white, blood, electricity, confetti
}

public enum CameraAngle {
	Statue, Gameplay
}

public static class Constants {
	public enum Scenes {
		home,
		game,
		census
	}
}
