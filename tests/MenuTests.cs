/*
 * Drives the main menu as a player would and checks what is printed and what is saved. MenuTests
 * starts a fresh run for each test over a data folder that Prepared fills through
 * PersistenceController.SaveData, and reads files back with Saved. Each output is split on ">
 * screen", so index 0 holds everything before the first screen and each later index holds one
 * printed screen plus the log of the lines after it. MenuSceneTests instead share the one running
 * game of the "Game" collection. Their tests change saved state through the game's own calls, and
 * finally blocks undo what would carry into the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The menu's screens, run as a player would; saved state is prepared through the game's own persistence.</summary>
public class MenuTests
{
	/// <summary>
	/// Names a first player and waits for the menu; a later run on a folder already named starts
	/// with "wait 15" alone.
	/// </summary>
	static readonly string[] Launch = { "type nameField Alice", "tap Done", "wait 15" };
	// A game to its end: the intro's start, a swipe down for the cones reminder, taps through the in-game tutorial.
	static readonly string[] OneGame = new[] { "tap playButton", "wait 4" }.Concat (Play.IntroTutorial).Concat (new[] { "wait 15", "swipe down", "wait 40",
		"tap directionsButton1", "tap directionsButton2", "wait 60", "tap directionsButton1", "tap directionsButton2", "wait 500" }).ToArray ();

	/// <summary>
	/// Each save is written under its file name in a new data folder before the run, so the game
	/// loads it as if it had saved it itself.
	/// </summary>
	static string Prepared (params (string file, object data)[] saves)
	{
		string data = Play.NewDataFolder ();
		foreach (var save in saves) PersistenceController.SaveData (Path.Combine (data, save.file), save.data);
		return data;
	}

	/// <summary>
	/// Loads a file the run saved through the game's own loader and casts it; a T that does not
	/// match the stored object throws InvalidCastException.
	/// </summary>
	static T Saved<T> (string data, string file) { return (T)PersistenceController.LoadAndDeserialize (Path.Combine (data, file)); }

	/// <summary>
	/// A timestamp that many seconds in the past, in the game's own format; Ago(60) is a minute
	/// ago.
	/// </summary>
	static string Ago (double seconds) { return DateTime.Now.AddSeconds (-seconds).FormattedString (); }

	/// <summary>
	/// Joins the groups of lines, in order, into one script.
	/// </summary>
	static string[] Lines (params IEnumerable<string>[] parts) { return parts.SelectMany (p => p).ToArray (); }

	/// <summary>
	/// Clearing DEVICE_TYPE in finally keeps a failed run from leaving later runs handheld; setting
	/// it to null removes the variable.
	/// </summary>
	static string RunHandheld (string data, params string[] lines)
	{
		Environment.SetEnvironmentVariable ("DEVICE_TYPE", "Handheld");
		try { return Play.Run (data, lines); } finally { Environment.SetEnvironmentVariable ("DEVICE_TYPE", null); }
	}

	[Fact]
	public void MainMenuShowsHighScoreCompletionAndTheRewardCountdown ()
	{
		GameSave save = new GameSave ();
		save.gameSessions.Add (new GameSession { score = 4321f });
		// Ten distinct citizens saved, along with the one 4,321 session, give the 4% completion
		// checked below.
		foreach (Pedestrian pedo in Pedestrian.AllPedos ().Take (10)) save.pedestrianSaves.Add (new PedestrianSave { pedestrianTag = pedo.tag });
		string screen = Play.Run (Prepared (("gameSave11.dat", save)), Lines (Launch, new[] { "screen" }));

		Assert.Contains ("statsTextRight: High Score / 4,321", screen);
		Assert.Contains ("statsTextLeft: Completion / 4%", screen);
		// With no daily reward saved, the countdown reads under an hour; only the 00:59: prefix is
		// fixed because the seconds depend on run timing.
		Assert.Contains ("nextTimedRewardText: Next Reward / 00:59:", screen);
		Assert.DoesNotContain ("[newRewardButton]", screen);
	}

	[Fact]
	public void DailyRewardShownAfterItsIntervalIsActiveInTheNextGameAndUsedUpAtGameOver ()
	{
		// Every reward but the free bazooka was had before, the last one more than the interval ago.
		string[] had = { SpecialAbility.specialAbilityCats, SpecialAbility.specialAbilityDoFlip, SpecialAbility.specialAbilityMoreBirds, SpecialAbility.specialAbilityDoubleBazooka,
			SpecialAbility.specialAbility2XMultiplier, SpecialAbility.specialAbilityUFOHelper, SpecialAbility.specialAbilityAlwaysAirstrikes };
		// Every tag in had is used and dated a minute past rewardInterval, so a reward is due and
		// the free bazooka is the only one left to give.
		string data = Prepared (("dailyRewards.dat", had.Select (tag => new DailyReward { specialAbilityTag = tag, date = Ago (DailyReward.rewardInterval + 60), hasUsed = true }).ToList ()));

		// screens[1] is the reward popup at launch, and screens[2] is the menu after touching it.
		// screens[2] also holds the whole game's log, since OneGame has no screen line.
		string[] screens = Play.Run (data, Lines (Launch, new[] { "screen", "tap touchAnywhereButton", "wait 1", "screen" }, OneGame)).Split ("> screen");
		Assert.Contains ("rewardText: Bazooka!\n[touchAnywhereButton]", screens[1]);
		Assert.Contains ("Next Reward / 00:59:", screens[2]);
		// The text from game_session to the end of that line is the session's analytics entry;
		// bazooka=True shows the reward was on in that game.
		Assert.Contains ("bazooka=True", screens[2].Split ("game_session")[1].Split ('\n')[0]);
		DailyReward last = Saved<List<DailyReward>> (data, "dailyRewards.dat").Last ();
		Assert.Equal (SpecialAbility.specialAbilityFreeBazooka, last.specialAbilityTag);
		Assert.True (last.hasUsed);

		// A relaunch on the same folder, already named so only a wait: the reward was used at game
		// over, so the next game runs without the bazooka.
		string next = Play.Run (data, Lines (new[] { "wait 15" }, OneGame));
		Assert.Contains ("bazooka=False", next.Split ("game_session")[1].Split ('\n')[0]);
	}

	[Fact]
	public void CensusShowsMetCitizensUnlockedTheOthersLockedAndSavesWhatWasViewed ()
	{
		GameSave save = new GameSave ();
		foreach (string tag in new[] { "Andy", "Satan" }) {
			// Andy was saved a minute ago and Satan two minutes ago; each is also entered in
			// firstSave, and the census counts both as met (2/54).
			PedestrianSave met = new PedestrianSave { pedestrianTag = tag, dateTime = Ago (tag == "Andy" ? 60 : 120) };
			save.pedestrianSaves.Add (met);
			save.firstSave[tag] = met;
		}
		string data = Prepared (("gameSave11.dat", save));
		// Four swipes left move from Andy to Satan, and four more move to the first locked
		// citizen; the screens are Andy, Satan and that locked one.
		string[] screens = RunHandheld (data, Lines (Launch, new[] { "tap censusButton", "wait 1", "screen", "swipe left", "swipe left", "swipe left", "swipe left", "wait 1", "screen",
			"swipe left", "swipe left", "swipe left", "swipe left", "wait 1", "screen", "tap backButton" }))
			.Split ("> screen");

		Pedestrian andy = Pedestrian.PedestrianWithTag ("Andy"), satan = Pedestrian.PedestrianWithTag ("Satan");
		Assert.Contains ("completionCountText: 2/54", screens[1]);
		Assert.Contains ("nameText: " + andy.displayName + "\noccupationText: " + andy.occupation, screens[1]);
		Assert.Contains ("nameText: " + satan.displayName + "\noccupationText: " + satan.occupation, screens[2]);
		// Among the citizens not met, the one with the alphabetically first display name is the
		// one expected after the second round of swipes.
		string locked = Pedestrian.AllPedos ().Where (p => p.tag != "Andy" && p.tag != "Satan").OrderBy (p => p.displayName).First ().displayName;
		Assert.Contains ("nameText: " + locked + "\ncompletionCountText", screens[3]);

		CensusViewHistory history = Saved<CensusViewHistory> (data, "censusViewHistory7.dat");
		Assert.True (history.HasViewedPedestrian ("Andy"));
		Assert.True (history.HasViewedPedestrian ("Satan"));
		// A locked citizen is not recorded as viewed even though it was on screen, unlike the two
		// met ones.
		Assert.False (history.HasViewedPedestrian (Pedestrian.AllPedos ().First (p => p.displayName == locked).tag));
	}

	[Fact]
	public void SettingsMuteCycleGraphicsRestoreCreditsAndFeedbackMail ()
	{
		string data = Play.NewDataFolder ();
		string output = Play.Run (data, Lines (Launch, new[] { "tap settingsButton", "wait 1", "screen", "tap soundButton", "tap graphicsButton",
			"tap restorePurchasesButton", "tap feedbackButton", "screen", "tap creditsButton", "wait 2", "screen", "tap backButton", "tap backButton", "wait 1", "screen" }));
		// screens[1] holds the settings screen and the log of the four taps after it, which is why
		// the restore failure and the mail link are looked for there. screens[2] shows the taps'
		// effect: one graphics tap goes from Medium to Best.
		string[] screens = output.Split ("> screen");
		Assert.Contains ("graphicsButtonText: Graphics: Medium", screens[1]);
		Assert.Contains ("graphicsButtonText: Graphics: Best", screens[2]);
		Assert.Contains ("restorePurchasesStatusText: No purchases to restore", screens[2]);
		Assert.Contains ("RestorePurchases FAIL. Not supported on this platform", screens[1]);
		Assert.Contains ("OpenURL: mailto:" + EmailHelper.betaFeedBack + "?subject=Feedback&body=Help%20us", screens[1]);
		Assert.Contains ("[backButton]", screens[3]);
		Assert.DoesNotContain ("[soundButton]", screens[3]);
		Assert.Contains ("[playButton]", screens[4]);

		// A new launch reads the settings back: graphics stay Best, and the sound tap is stored in
		// the prefs file as Muted 1.
		string again = Play.Run (data, "wait 15", "tap settingsButton", "wait 1", "screen");
		Assert.Contains ("graphicsButtonText: Graphics: Best", again);
		Assert.Contains ("\"Muted\":1", File.ReadAllText (Path.Combine (data, "PlayerPrefs.json")));
	}

	[Fact]
	public void BazookaStoreBuyStaysUnpaidRentGivesOneGameWithTheBazooka ()
	{
		string data = Play.NewDataFolder ();
		string output = Play.Run (data, Lines (Launch, new[] { "tap bazookaButton", "wait 1", "tap buyButton", "wait 1", "screen", "tap rentButton", "wait 1", "screen",
			"tap backButton", "wait 1" }, OneGame, new[] { "screen" }));
		string[] screens = output.Split ("> screen");
		// screens[0] is the log before the first screen, including the unpaid buy.
		Assert.Contains ("purchase of bazooka not paid", screens[0]);
		Assert.Contains ("[rentButton]", screens[1]);
		Assert.DoesNotContain ("loadingText", screens[1]);
		Assert.Contains ("[equippedButton]", screens[2]);
		// screens[2] runs on through OneGame, whose game_session line shows the rented bazooka in
		// play.
		Assert.Contains ("bazooka=True", screens[2].Split ("game_session")[1].Split ('\n')[0]);
		Assert.False (Saved<PurchaseHistory> (data, "purchaseHistory6.dat").OwnsBazooka ());

		// On the next launch, rent is offered again and the game runs without the bazooka, because
		// the rental covered one game.
		string next = Play.Run (data, Lines (new[] { "wait 15", "tap bazookaButton", "wait 1", "screen", "tap backButton", "wait 1" }, OneGame));
		Assert.Contains ("[rentButton]", next);
		Assert.Contains ("bazooka=False", next.Split ("game_session")[1].Split ('\n')[0]);
	}

	[Fact]
	public void ARentalLastsOneGameAPurchaseForever ()
	{
		// isRental with allowedGameSessions 1 covers one game. UpdateRentalsAfterGameSession then
		// uses it up, while a bought bazooka without the rental flag is still owned after the same
		// call.
		PurchaseHistory history = new PurchaseHistory { purchases = new List<Purchase> {
			new Purchase { tag = Purchase.Bazooka, isRental = true, allowedGameSessions = 1, dateTime = Ago (10) } } };
		Assert.True (history.RentingBazooka ());
		Assert.False (history.OwnsBazooka ());
		history.UpdateRentalsAfterGameSession (Purchase.Bazooka);
		Assert.False (history.RentingBazooka ());
		history.purchases.Add (new Purchase { tag = Purchase.Bazooka });
		history.UpdateRentalsAfterGameSession (Purchase.Bazooka);
		Assert.True (history.OwnsBazooka ());
	}
	[Fact]
	public void StatueTutorialShowsAtLaunchOnceAnItemIsWonAndLeadsToTheStatue ()
	{
		// An unlocked prize item in the inventory is what brings the statue tutorial up at launch.
		string data = Prepared (("inventory14.dat", new Inventory { unlocks = new List<ItemUnlock> { new ItemUnlock { tag = StatueSettings.headwearMadTopHat } } }));
		// Leaves the run with no stored prefs, whatever the folder held; File.Delete does nothing
		// if the file is absent.
		File.Delete (Path.Combine (data, "PlayerPrefs.json"));
		string[] screens = Play.Run (data, Lines (Launch, new[] { "screen", "tap bottomLabel1", "wait 1", "tap bottomLabel2", "wait 1", "tap bottomLabel3",
			"wait 3", "tap playButton", "wait 2", "screen", "tap statueButton", "wait 1", "screen" })).Split ("> screen");
		Assert.Contains ("[bottomLabel1]", screens[1]);
		Assert.Contains ("[playButton]", screens[2]);
		// After the play tap the menu is still showing, not a game.
		Assert.DoesNotContain ("scoreText", screens[2]);
		Assert.Contains ("title: Statue", screens[3]);
		// A later launch on the same folder shows no tutorial: it appears only once.
		Assert.DoesNotContain ("[bottomLabel1]", Play.Run (data, "wait 15", "screen"));
	}
}


/// <summary>What the player does not see printed (badges, the statue, the abilities) or what needs the wall clock to move on.</summary>
[Collection ("Game")]
public class MenuSceneTests
{
	/// <summary>
	/// Lines go to the one shared game, so whatever a test leaves behind is seen by the next test
	/// in the collection.
	/// </summary>
	static void Run (params string[] lines) { GameFixture.Run (lines); }

	/// <summary>
	/// The same DEVICE_TYPE handling as RunHandheld, around an action on the shared game.
	/// </summary>
	static void Handheld (Action act)
	{
		Environment.SetEnvironmentVariable ("DEVICE_TYPE", "Handheld");
		try { act (); } finally { Environment.SetEnvironmentVariable ("DEVICE_TYPE", null); }
	}

	/// <summary>
	/// Looked up on every use rather than kept, so it finds whichever menu is loaded at that
	/// moment.
	/// </summary>
	static MainMenuUIController Menu { get { return UnityEngine.Object.FindObjectOfType<MainMenuUIController> (); } }

	[Fact]
	public void MainMenuBadgesShowWhatIsNewAndTheRewardButtonComesOnceTheIntervalHasPassed ()
	{
		GameSave save = PersistenceController.GameSave ();
		CensusViewHistory seen = PersistenceController.LoadCensusViewHistory ();
		// Marks every met citizen and every unlocked item as viewed. The settings round trip then
		// brings the menu back with that history, so both badges start off.
		foreach (string tag in save.HistoryPedestrianSaves ().Keys) seen.ViewPedestrian (tag);
		foreach (ItemUnlock unlock in PersistenceController.Inventory ().unlocks) seen.ViewStatueItem (unlock.tag);
		PersistenceController.SaveCensusViewHistory (seen);
		Run ("tap settingsButton", "wait 1", "tap backButton", "wait 1");
		Assert.False (Menu.censusBadge.activeSelf);
		Assert.False (Menu.statueBadge.activeSelf);

		// A new best score, a citizen tagged Keith, and a crown unlock give each badge something
		// unseen.
		PersistenceController.Save (new GameSession { score = 98765f }, new List<PedestrianSave> { new PedestrianSave { pedestrianTag = "Keith" } }, new List<PedestrianKill> (), new List<VehicleDestroy> ());
		PersistenceController.Inventory ().unlocks.Add (new ItemUnlock { tag = StatueSettings.headwearCrown });
		PersistenceController.SaveInventory ();
		// Dated 4 seconds short of rewardInterval ago, so the next reward is due in about 4
		// seconds and the countdown reads 00:00:0x.
		PersistenceController.SaveAdditionalDailyReward (new DailyReward { specialAbilityTag = SpecialAbility.specialAbilityCats, date = DateTime.Now.AddSeconds (4 - DailyReward.rewardInterval).FormattedString (), hasUsed = true });
		Run ("tap settingsButton", "wait 1", "tap backButton", "wait 1");
		Assert.True (Menu.censusBadge.activeSelf);
		Assert.True (Menu.statueBadge.activeSelf);
		string menu = GameFixture.Screen ();
		Assert.Contains ("statsTextRight: High Score / 98,765", menu);
		Assert.Contains ("statsTextLeft: Completion / " + StatsCalculator.PercentComplete ().ToString ("N0") + "%", menu);
		Assert.Contains ("nextTimedRewardText: Next Reward / 00:00:0", menu);

		// A real sleep, because the due time is on the wall clock rather than game time; 4.5 s
		// passes the 4 s left, and the game wait lets the menu show the button.
		System.Threading.Thread.Sleep (4500);
		Run ("wait 6");
		Assert.Contains ("[newRewardButton]", GameFixture.Screen ());
		try {
			Run ("tap newRewardButton", "wait 1");
			Assert.Contains ("rewardText: ", GameFixture.Screen ());
			Assert.True (SpecialAbilityManager.instance.SpecialAbilityEnabled (DailyReward.CurrentActiveReward ().specialAbilityTag));
			Run ("tap touchAnywhereButton", "wait 1");
			Assert.Contains ("nextTimedRewardText: Next Reward / 00:59:", GameFixture.Screen ());
		} finally {
			// Marks the reward used even when an assertion fails, so later tests in the shared
			// game do not find it active.
			DailyReward.MarkCurrentRewardAsUsed ();
		}
	}

	[Fact]
	public void StatuePickerEquipsAnUnlockedItemTheStatueShowsItAndItsAbilityIsOn ()
	{
		PersistenceController.Inventory ().unlocks.Add (new ItemUnlock { tag = StatueSettings.materialWood });
		PersistenceController.SaveInventory ();
		GameObject statue = GameObject.Find ("Statue"), guard = GameObject.FindGameObjectWithTag ("CrossGuard");
		string first = "", wood = "", locked = "";
		Handheld (() => {
			Run ("tap statueButton", "wait 1");
			first = GameFixture.Screen ();
			// Swipes left as many times as wood's index in AllItems, starting from the first item
			// (Bazooka, as first shows), so the picker lands on wood.
			for (int i = 0; i < StatueItem.AllItems ().FindIndex (item => item.tag == StatueSettings.materialWood); i++) Run ("swipe left");
			wood = GameFixture.Screen ();
			// Selects wood, and one more swipe then lands on an item that is not unlocked and has
			// no select button.
			Run ("tap selectButton", "wait 1", "swipe left");
			locked = GameFixture.Screen ();
			Run ("tap backButton", "wait 1");
		});
		try {
			Assert.Contains ("title: Statue\n[selectButton] Select\nitemTitle: Bazooka", first);
			Assert.Contains ("itemTitle: Wood\nitemDescriptionText: Lumberjack Costume", wood);
			Assert.Contains ("itemDescriptionText: Prize Pack Only", locked);
			Assert.DoesNotContain ("[selectButton]", locked);
			// The choice reached the statue's shirt material, the guard's beanie, and the enabled
			// ability alike.
			Assert.Equal ("wood", statue.transform.Find ("Mesh/SHIRT").GetComponent<Renderer> ().sharedMaterial.name);
			Assert.True (SpecialAbilityManager.instance.SpecialAbilityEnabled (SpecialAbility.specialAbilityLumberjackCostume));
			Assert.True (guard.transform.Find ("PlayerModel/LUMBERJACK_BEANIE").gameObject.activeSelf);
			// Reads the shared game's own statue settings file straight from disk to check that
			// the choice was saved.
			StatueSettingsSave saved = (StatueSettingsSave)PersistenceController.LoadAndDeserialize (Application.persistentDataPath + "/statueSettings4.dat");
			Assert.Equal (StatueSettings.materialWood, saved.StatueSettings ().material.tag);
			Assert.True (PersistenceController.LoadCensusViewHistory ().HasViewedStatueItem (StatueSettings.materialWood));
			Assert.Contains ("[playButton]", GameFixture.Screen ());
		} finally {
			// Sets the statue to the concrete material even if an assertion fails, so wood does
			// not carry into later tests.
			statue.GetComponent<GuardStatuePoseController> ().UpdateStatueSettingsWithItem (StatueItem.ConcreteMaterial ());
		}
	}

	[Fact]
	public void BazookaPopupAfterTwoSessionsOffersAFreeTaste ()
	{
		PersistenceController.Save (new GameSession (), new List<PedestrianSave> (), new List<PedestrianKill> (), new List<VehicleDestroy> ());
		// A count of 1, plus the session finished here, brings the popup on; KeepPlayingAndGoHome
		// sets 0 to keep it away.
		PersistenceController.SetSessionsSinceShownBazookaPopup (1);
		UnityEngine.Object.FindObjectOfType<SceneController> ().DidFinishGameSession (false, false);
		Run ("wait 2");
		try {
			Assert.Contains ("[freeTasteButton]", GameFixture.Screen ());
			Run ("tap freeTasteButton", "wait 1");
			Assert.True (PersistenceController.WantsFreeTaste ());
			Assert.Contains ("[playButton]", GameFixture.Screen ());
		} finally {
			// Clears the free-taste wish so that later games in the shared run do not start with
			// it.
			PersistenceController.SetWantsFreeTaste (false);
		}
	}

	[Fact]
	public void MainMenuSignsSwayAtTheirOwnPace ()
	{
		// A sign's default swing lasts a tenth of a second, so it turns back many times a second.
		Transform sign = Menu.playSign.transform;
		int turns = 0;
		float angle = sign.localEulerAngles.z, last = 0f;
		for (int frame = 0; frame < 30; frame++) {
			Run ("wait 0.03");
			// Wraps the z change into -180..180 so that crossing 0/360 reads as a small step. For
			// example, 359 to 1 gives (1-359+540)%360-180 = 182-180 = 2.
			float step = (sign.localEulerAngles.z - angle + 540f) % 360f - 180f;
			// A step against the last nonzero one is a turn; zero steps are skipped so a still
			// frame neither counts nor resets the direction.
			if (step * last < 0f) turns++;
			if (step != 0f) last = step;
			angle = sign.localEulerAngles.z;
		}
		// 30 waits of 0.03 s cover about 0.9 s, so five or more turns means each swing is a small
		// fraction of a second.
		Assert.True (turns >= 5, turns + " turns in a second");
	}
}
