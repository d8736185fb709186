/*
 * Maps a session score to a letter grade from F to S+ through ascending thresholds, and logs the
 * grades of a sample score list for manual checking. Each branch uses a strict upper bound, so a
 * score exactly on a threshold takes the next grade up: 250 gives C, not C-, and 5000 gives B.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSessionGrade {

	private static string GradeF = "F";
	private static string GradeCMinus = "C-";
	private static string GradeC = "C";
	private static string GradeCPlus = "C+";
	private static string GradeBMinus = "B-";
	private static string GradeB = "B";
	private static string GradeBPlus = "B+";
	private static string GradeAMinus = "A-";
	private static string GradeA = "A";
	private static string GradeAPlus = "A+";
	private static string GradeSMinus = "S-";
	private static string GradeS = "S";
	private static string GradeSPlus = "S+";

	public static string GradeForScore(float gameScore) {
		string grade = GradeF;


		// Zero and negative scores give F, while any positive score, even 0.5, earns at least C-.
		if (gameScore <= 0f) {
			grade = GradeF;
		} else if (gameScore < 250) {
			grade = GradeCMinus;
		} else if (gameScore < 400) {
			grade = GradeC;
		} else if (gameScore < 1000) {
			grade = GradeCPlus;
		} else if (gameScore < 5000) {
			grade = GradeBMinus;
		} else if (gameScore < 6000) {
			grade = GradeB;
		} else if (gameScore < 30000) {
			grade = GradeBPlus;
		} else if (gameScore < 47000) {
			grade = GradeAMinus;
		} else if (gameScore < 52000) {
			grade = GradeA;
		} else if (gameScore < 75000) {
			grade = GradeAPlus;
		} else if (gameScore < 100000) {
			grade = GradeSMinus;
		} else if (gameScore < 125000) {
			grade = GradeS;
		} else {
			grade = GradeSPlus;
		}

		return grade;
	}


	/// <summary>
	/// With the thresholds above, the samples include both exact boundaries 1000 (B-) and 5000 (B),
	/// and -4 and 0 both log F.
	/// </summary>
	public static void TestScores() {
		List<float> scores = new List<float> {
			-4,0,100,240,300,1000,5000,11000,15000,35000,48000,52100,76000,90000,110000,5000000
		};

		foreach (var score in scores) {
			Debug.Log("score " + score.ToString() + " " + GradeForScore(score));
		}
	}
}
