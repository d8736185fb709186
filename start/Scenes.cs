// The scenes of the Unity project (Constants.Scenes: home, game, census), built in code, and the prefabs that the
// game's code instantiates, with plain inspector values.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

static class Scenes
{
	/// <summary>
	/// RegisterPrefabs must run before any scene builds. Builder.Prefab falls back to a blank
	/// MeshRenderer object for any field name missing from Builder.prefabs, and it caches that
	/// object, so a later registration would not replace it.
	/// </summary>
	public static void Register ()
	{
		Engine.RegisterScene ((int)Constants.Scenes.home, Home);
		Engine.RegisterScene ((int)Constants.Scenes.game, Game);
		Engine.RegisterScene ((int)Constants.Scenes.census, Census);
		RegisterPrefabs ();
	}

	/// <summary>A button whose click the inspector set to call a script's method.</summary>
	static Button Button (GameObject parent, string name, Component target, string method, object argument = null)
	{
		// The object's name is also its label and the name a "tap" command finds it by in
		// Program.Run.
		Button button = Builder.Child<Button> (parent, name);
		Builder.Child<Text> (button.gameObject, "Text").text = name;
		// The listener goes on the button's onClick with the given target, method and optional
		// argument, rather than as a code delegate.
		button.onClick.AddPersistentListener (target, method, argument);
		return button;
	}

	/// <summary>Stretches a part over its parent's rect.</summary>
	static void Stretch (Component part)
	{
		// With anchors at 0 and 1 and a zero sizeDelta, Program.Place gives the part exactly its
		// parent's rect, whatever its pivot.
		RectTransform rect = (RectTransform)part.transform;
		rect.anchorMin = Vector2.zero;
		rect.anchorMax = new Vector2 (1f, 1f);
		rect.sizeDelta = Vector2.zero;
	}

	/// <summary>A full-screen backing, drawn under the rest of a screen and catching the taps on what it covers.</summary>
	static Image Backing (GameObject canvas)
	{
		// Stretched anchors (min ≠ max) are what Program.Reachable treats as a backing. This image
		// therefore hides taps from buttons of lower or earlier canvases under it, while pinned
		// parts never cover anything.
		Image backing = Builder.Child<Image> (canvas, "background");
		Stretch (backing);
		return backing;
	}

	/// <summary>Anchors and pivots a part at a point of its parent's rect (0 to 1 each way): at that edge it slides off
	/// the screen by its own size.</summary>
	static void Pin (Component part, float x, float y)
	{
		RectTransform rect = (RectTransform)part.transform;
		// Example: Pin(part, 1, 0) puts both anchors at the parent's bottom-right corner. Place
		// then puts the part's right edge on the parent's right edge, so an anchored x equal to
		// the part's width moves it fully off the screen.
		rect.anchorMin = rect.anchorMax = rect.pivot = new Vector2 (x, y);
	}

	/// <summary>Scene 0: the name entry and the old menu.</summary>
	static void Home ()
	{
		// The name-entry canvas's references are set by hand here, while the old menu's remaining
		// ones are filled by Builder.Fill below.
		GameObject nameEntry = Builder.Canvas ("NameEntry", typeof (LoadIfName));
		LoadIfName loadIfName = nameEntry.GetComponent<LoadIfName> ();
		Builder.Child<Text> (nameEntry, "Prompt").text = "Enter your name";
		loadIfName.nameField = Builder.Child<InputField> (nameEntry, "nameField");
		Button (nameEntry, "Done", loadIfName, "DoneButtonTouched");

		GameObject oldMenu = Builder.Canvas ("MainScreen", typeof (MainScreenUserInteractionController), typeof (MenuController));
		MainScreenUserInteractionController interaction = oldMenu.GetComponent<MainScreenUserInteractionController> ();
		Button (oldMenu, "PlayButton", interaction, "PlayButtonTouched");
		Button (oldMenu, "CensusButton", interaction, "CensusButtonTouched");
		Builder.Fill (oldMenu);
		Engine.Place (nameEntry, oldMenu);
	}

	/// <summary>Scene 2: the census screen and what it finds of scene 1, with a button back home.</summary>
	static void Census ()
	{
		// Builder.Prefab builds and fills the census prefab once per field name; the copy that
		// shows is the one instantiated further down.
		GameObject census = Builder.Prefab ("censusCanvasFab");
		GameObject back = Builder.Canvas ("CensusBack", typeof (LoadOnClick));
		LoadOnClick load = back.GetComponent<LoadOnClick> ();
		Button (back, "Back", load, "LoadScene", (int)Constants.Scenes.home);
		// The census builds the same world, statue and managers as the game scene. Town leaves
		// them unfilled, so each one is filled here.
		GameObject[] town = Town ();
		foreach (GameObject go in town) Builder.Fill (go);
		Engine.Place (town[0], town[1], town[2], back);
		// The census's own back button goes home too
		Button censusBack = UnityEngine.Object.Instantiate (census).GetComponent<CensusViewController> ().backButton;
		censusBack.onClick.AddPersistentListener (load, "LoadScene", (int)Constants.Scenes.home);
	}

	/// <summary>The world, the statue and the managers, as scene 1 has them, that the census screen finds: its citizens' models look
	/// up the world and the special abilities (which read the statue's items), and its buttons play sounds. The game adds more managers.</summary>
	static GameObject[] Town (params Type[] moreManagers)
	{
		// With 4 lanes of 4 units the road is 16 units across, the width of the cone-bomb and nuke
		// colliders registered below. The hill runs between the HillBegin and HillEnd children at
		// z −90 and −30.
		GameObject world = Builder.Template ("World", typeof (WorldGenerator));
		world.tag = "World";
		WorldGenerator worldGenerator = world.GetComponent<WorldGenerator> ();
		worldGenerator.numLanes = 4;
		worldGenerator.laneWidth = 4f;
		worldGenerator.laneLength = 200f;
		worldGenerator.hillStartAngle = 10f;
		worldGenerator.hillBegin = Builder.Child (world, "HillBegin").transform;
		worldGenerator.hillBegin.localPosition = new Vector3 (0f, 0f, -90f);
		worldGenerator.hillEnd = Builder.Child (world, "HillEnd").transform;
		worldGenerator.hillEnd.localPosition = new Vector3 (0f, 0f, -30f);
		GameObject statue = Statue ("Statue");
		statue.transform.position = new Vector3 (0f, 0f, 20f);
		statue.GetComponent<GuardStatuePoseController> ().soloItem = false;
		// Every manager, including the ones the game scene adds, sits on this one object.
		// Builder.Add also brings the components a script needs, such as SoundEffectsController's
		// AudioSource.
		GameObject managers = Builder.Template ("Managers", typeof (PrefabFetcher), typeof (SoundEffectsController), typeof (SpecialAbilityManager));
		foreach (Type type in moreManagers) Builder.Add (managers, type);
		// Callers index this array as world, statue and managers, in that order.
		return new[] { world, statue, managers };
	}

	/// <summary>Scene 1: the game, with its world, guard, statue, cameras and managers.</summary>
	static void Game ()
	{
		// The census scene's Town call names no extra managers, so these exist only in the game
		// scene.
		GameObject[] town = Town (typeof (ViewControllerManager), typeof (MusicManager), typeof (WeatherManager), typeof (StaticLightManager),
			typeof (FrameRateManager), typeof (VehicleSpawnController), typeof (PedoSpawnController), typeof (BloodSplatterManager), typeof (APIManager),
			typeof (AdManager), typeof (Purchaser), typeof (QualitySettingsManager), typeof (AnalyticsManager));
		GameObject world = town[0], statue = town[1], managers = town[2];

		// PlayerController brings a BoxCollider, BazookaController and PlayerAppearanceController
		// through Builder's requirements. The collider is then resized to 2×4×2.
		GameObject guard = Builder.Template ("CrossGuard", typeof (PlayerController), typeof (ControlsManager));
		guard.tag = "CrossGuard";
		Builder.Add (guard, typeof (SwipeRecognizer));
		guard.GetComponent<BoxCollider> ().size = new Vector3 (2f, 4f, 2f);
		guard.GetComponent<PlayerController> ().moveSpeed = 22f; // a car's nudge (PlayerController.OnTriggerEnter) is a frame's move: 20/30 would leave the guard on a lane edge after three cars
		guard.transform.position = new Vector3 (2f, 0f, 0f); // the middle of lane 1, where PlayerController puts the guard back
		GameObject playerModel = Builder.Child (guard, "PlayerModel", typeof (Animator));
		// Builder.Parts finds or makes each path. "Bazooka" is listed before
		// "Bazooka/RocketSpawn", so the second path reuses the existing Bazooka and only adds
		// RocketSpawn under it.
		Builder.Parts (playerModel, new[] { "Body", "Body_Sleeveless", "Belt_Buckle", "CAPE", "CHEERLEADERHAIRCUT", "CHEFS_HAT", "CROWN",
			"DAVEY_CROCKET_HAT", "ELVIS_HAIR", "GREEKHAT", "Hair_Regular", "KNIGHT_HELMET", "LUMBERJACK_BEANIE", "SKIRT", "TOPHAT",
			"Bazooka", "Bazooka/RocketSpawn", "Stop_Sign", "ANGEL_WINS", "HALO" }, typeof (MeshRenderer));

		GameObject barrier = Builder.Template ("TrafficBarrier", typeof (TrafficBarrierController));
		barrier.tag = "TrafficBarrier";
		TrafficBarrierController barrierController = barrier.GetComponent<TrafficBarrierController> ();
		barrierController.rechargeTime = 5f;
		barrierController.duration = 3f;
		// CarController stops a car's front at the barrier's z minus this distance, so with the
		// barrier at z −6 cars halt at z −14.
		barrierController.stoppingDistance = 8f;
		barrier.transform.position = new Vector3 (0f, 0f, -6f);

		GameObject marquee = Builder.Template ("MarqueeText", typeof (MarqueeTextController));
		marquee.tag = "MarqueeText";
		GameObject titleLogo = Builder.Template ("TitleLogo", typeof (MeshRenderer));
		titleLogo.tag = "TitleLogo";
		titleLogo.transform.position = new Vector3 (0f, 20f, 30f);

		GameObject mainCamera = Builder.Template ("Main Camera", typeof (Camera), typeof (CameraController), typeof (CameraShake), typeof (Vortex), typeof (ColorCorrectionCurves));
		mainCamera.tag = "MainCamera";
		CameraController cameraController = mainCamera.GetComponent<CameraController> ();
		// The view targets live on their own object rather than under the camera, so moving the
		// camera never moves them. CameraController copies their position and rotation onto the
		// camera.
		GameObject views = Builder.Template ("CameraViews");
		cameraController.statueView = Builder.Child (views, "StatueView").transform;
		cameraController.statueView.position = new Vector3 (0f, 8f, 5f);
		cameraController.gameplayView = Builder.Child (views, "GameplayView").transform;
		cameraController.gameplayView.position = new Vector3 (0f, 20f, 25f);
		// Yawed 180 degrees and pitched down 35, this view looks back along −z from above the
		// road.
		cameraController.gameplayView.rotation = Quaternion.Euler (35f, 180f, 0f);
		GameObject statueCamera = Builder.Template ("Statue Camera", typeof (Camera));
		statueCamera.tag = "StatueCamera";

		GameObject sceneController = Builder.Canvas ("SceneController", typeof (SceneController));
		managers.GetComponent<BloodSplatterManager> ().maxSplatters = 20;
		managers.GetComponent<BloodSplatterManager> ().maxTracks = 20;
		GameObject scenery = Builder.Template ("Scenery", typeof (DemonManager), typeof (EnvironmentAppearanceController), typeof (CatHerdController), typeof (BirdHerdController));
		BirdHerdController birds = scenery.GetComponent<BirdHerdController> ();
		// Birds carry their own Animator through BirdController's requirement, so Herd skips the
		// mesh child for them. Cats get a Mesh with an Animator and a BODY skinned renderer.
		birds.defaultBirds = Herd (scenery, "defaultBirds", "Bird", 3, new Vector3 (-14f, 8f, 10f), typeof (BirdController));
		birds.moreBirds = Herd (scenery, "moreBirds", "Bird", 6, new Vector3 (14f, 8f, 10f), typeof (BirdController));
		CatHerdController cats = scenery.GetComponent<CatHerdController> ();
		cats.defaultIdleCats = Herd (scenery, "defaultIdleCats", "Cat", 1, new Vector3 (12f, 0.24f, 4f), typeof (CatController));
		cats.moreIdleCats = Herd (scenery, "moreIdleCats", "Cat", 4, new Vector3 (-12f, 0.1f, 4f), typeof (CatController));

		GameObject[] all = { world, guard, barrier, marquee, titleLogo, statue, mainCamera, views, statueCamera, sceneController, managers, scenery };
		// Every root is filled before it is placed, so the scripts' null inspector references are
		// set by the time the scene's scripts start.
		foreach (GameObject go in all) Builder.Fill (go);
		Engine.Place (all);
	}

	/// <summary>The guard's statue with its mesh parts.</summary>
	static GameObject Statue (string name)
	{
		// Builder.Parts creates parts whose paths contain a slash as children of the earlier part
		// named before the slash.
		GameObject statue = Builder.Template (name, typeof (GuardStatuePoseController));
		GameObject mesh = Builder.Child (statue, "Mesh", typeof (Animation));
		Builder.Parts (mesh, new[] { "BELT", "BELT_BUCKLE", "BROW_L", "BROW_R", "CHEST_HAIR", "EYE_L", "EYE_R", "HAIR", "MUSTACHE", "PANTS", "SHIRT", "SHOES", "SKIN", "VEST",
			"PROP_-_HANDWEAR_-_HOTDOG_BUN", "PROP_-_HANDWEAR_-_MARACA", "PROP_-_HANDWEAR_-_PERSONAL_MASSAGER", "PROP_-_HANDWEAR_-_TORCH_-_HANDLE",
			"PROP_-_HEADWEAR_-_CAT_-_EARS", "PROP_-_HEADWEAR_-_CAT_-_WHISKERS", "PROP_-_HEADWEAR_-_LIBERTY_CROWN", "PROP_-_HEADWEAR_-_REDDIT_HAT",
			"PROP_-_HEADWEAR_-_REDDIT_NECKBEARD", "PROP_-_HEADWEAR_-_SOMBRERO", "PROP_-_HEADWEAR_-_TWITTER_BIRD_EYES", "PROP_-_HEADWEAR_-_TWITTER_BIRD_NOSE",
			"PROP_-_HEADWEAR_-_VIKING_HELMET_-_HELMET", "PROP_-_HANDWEAR_-_BEER_BOTTLE", "PROP_-_HANDWEAR_-_DEFAULT_STOP_SIGN",
			"PROP_-_HANDWEAR_-_LAZER_SWORD_-_BODY/PROP_-_HANDWEAR_-_LAZER_SWORD_-_ACCENTS", "PROP_-_HANDWEAR_-_LAZER_SWORD_-_BODY/PROP_-_HANDWEAR_-_LAZER_SWORD_-_GOLD_ACCENT",
			"PROP_-_HANDWEAR_-_LAZER_SWORD_-_BODY/PROP_-_HANDWEAR_-_LAZER_SWORD__BLADE_GLOW_", "PROP_-_HANDWEAR_-_MJOLNIR_HAMMER_-_BODY",
			"PROP_-_HANDWEAR_-_SKULL_AND_SPINE_-_BODY", "PROP_-_HANDWEAR_-_SWORD_-_BLADE", "PROP_-_HEADWEAR_-_CROWN", "PROP_-_HEADWEAR_-_JASON_MASK_-_MASK",
			"PROP_-_HEADWEAR_-_LUSCIOUS_PONYTAIL", "PROP_-_HEADWEAR_-_MAD_TOP_HAT_-_BODY", "PROP_-_HEADWEAR_-_ZANY_ARROW_HAT_-_BODY", "PROP_-_POSE_-_BAZOOKA",
			"PROP_-_POSE_-_GUITAR_-_BODY/PROP_-_POSE_-_GUITAR_-_CAPSTANS", "PROP_-_POSE_-_GUITAR_-_BODY/PROP_-_POSE_-_GUITAR_-_FACE_PLATE",
			"PROP_-_POSE_-_GUITAR_-_BODY/PROP_-_POSE_-_GUITAR_-_NECK", "PROP_-_POSE_-_GUITAR_-_BODY/PROP_-_POSE_-_GUITAR_-_PICKUPS", "PROP_-_POSE_-_HORSE",
			"PROP_-_POSE_-_SKATEBOARD_-_BODY/PROP_-_POSE_-_SKATEBOARD_-_WHEELS", "PROP_-_POSE_-_THRONE", "PROP_-_POSE_-_GODSLUG_BODY",
			"PROP_-_POSE_-_WAYNESAW_-_BODY/PROP_-_POSE_-_WAYNESAW_-_BLADES", "PROP_-_POSE_-_WAYNESAW_-_BODY/PROP_-_POSE_-_WAYNESAW_-_EYES",
			"PROP_-_POSE_-_WAYNESAW_-_BODY/PROP_-_POSE_-_WAYNESAW_-_LIMBS", "PROP_-_POSE_-_WAYNESAW_-_BODY/PROP_-_POSE_-_WAYNESAW_-_MOUTH" }, typeof (MeshRenderer));
		return statue;
	}

	static GameObject Body (string name, string tag, params Type[] components)
	{
		GameObject go = Builder.Template (name, components);
		go.tag = tag;
		// A BoxCollider is added only when no component brought one. Power-ups, which carry no
		// scripts, get theirs here, while car and pedestrian scripts already require one.
		if (go.GetComponent<Collider> () == null) go.AddComponent<BoxCollider> ();
		GameObject mesh = Builder.Child (go, "Mesh", typeof (Animator), typeof (MeshRenderer));
		Builder.Child (mesh, "BODY", typeof (SkinnedMeshRenderer));
		return go;
	}

	/// <summary>A group of animals in the scenery (cats have their mesh in a child, birds animate themselves).</summary>
	static GameObject Herd (GameObject scenery, string field, string animal, int count, Vector3 position, Type script)
	{
		GameObject herd = Builder.Child (scenery, field);
		herd.transform.position = position;
		for (int i = 0; i < count; i++) {
			GameObject go = Builder.Child (herd, animal + i, script);
			// Animals are spaced 1.5 units apart along x from the herd's position: the six
			// moreBirds sit at x 14, 15.5, up to 21.5.
			go.transform.localPosition = new Vector3 (1.5f * i, 0f, 0f);
			if (go.GetComponent<Animator> () != null) continue;
			GameObject mesh = Builder.Child (go, "Mesh", typeof (Animator), typeof (MeshRenderer));
			Builder.Child (mesh, "BODY", typeof (SkinnedMeshRenderer));
		}
		return herd;
	}

	static void RegisterPrefabs ()
	{
		// Keys are the inspector field names Builder.Prefab looks up. When one builder is stored
		// under two keys, each key still gets its own prefab, because Builder caches by field
		// name.
		var p = Builder.prefabs;
		// StatueItemPickerViewController already brings a HorizontalScrollView through Builder's
		// requirements, so Carousel finds one on the root.
		p["statueItemPickerCanvasFab"] = p["statueUpgradesCanvasFab"] = Carousel (Builder.Canvas<StatueItemPickerViewController> ());
		// Builder.Prefab calls Fill after this builder returns. The builder therefore only sets up
		// the references whose nesting matters, and the rest get plain children.
		p["prizePackCanvasFab"] = () => {
			GameObject go = Builder.Canvas<PrizePackUIController> () ();
			PrizePackUIController packs = go.GetComponent<PrizePackUIController> ();
			packs.foundPrizeLabel = Builder.Child (go, "foundPrizeLabel");
			packs.foundPrizeText = Builder.Child<Text> (packs.foundPrizeLabel, "foundPrizeText");
			packs.achievementUnlockedText = Builder.Child<Text> (packs.foundPrizeLabel, "achievementUnlockedText");
			packs.achievementDescriptionText = Builder.Child<Text> (packs.foundPrizeLabel, "achievementDescriptionText");
			packs.unlockedItemLabel = Builder.Child (go, "unlockedItemLabel");
			packs.unlockedGameObjectText = Builder.Child<Text> (packs.unlockedItemLabel, "unlockedGameObjectText");
			packs.unlockedAbilityText = Builder.Child<Text> (packs.unlockedItemLabel, "unlockedAbilityText");
			return go;
		};
		p["gamePlayUICanvasFab"] = () => {
			GameObject go = Builder.Canvas<GameplayUIController> () ();
			// Filled right away, because the lines below use references that only Fill creates.
			Builder.Fill (go);
			GameplayUIController gameplay = go.GetComponent<GameplayUIController> ();
			gameplay.multiplierText.transform.SetParent (gameplay.multiplierContainer.transform, false);
			// A star for each of the pedestrians a multiplier level takes
			GameObject stars = gameplay.pedoStarContainerController.gameObject;
			// Fill makes three stars, stars0 to stars2, because PedoStarUIController is one of
			// Builder's child scripts. This loop continues the numbering until the container holds
			// one star per pedestrian of a multiplier level.
			for (int i = gameplay.pedoStarContainerController.stars.Count; i < ScoreCalculator.pedosPerMultiplierLevel; i++) {
				GameObject star = Builder.Child (stars, "stars" + i, typeof (PedoStarUIController));
				Builder.Fill (star);
				gameplay.pedoStarContainerController.stars.Add (star.GetComponent<PedoStarUIController> ());
			}
			// The health bar's faces are off until HealthBarController shows one
			HealthBarController health = go.GetComponent<HealthBarController> ();
			foreach (GameObject face in new[] { health.avatarMood1, health.avatarMood2, health.avatarMood3, health.avatarMood4, health.avatarAngel, health.avatarBomb, health.avatarFat, health.avatarHigh })
				face.SetActive (false);
			return go;
		};
		p["pauseScreenUICanvasFab"] = () => {
			GameObject go = Builder.Canvas<PauseViewController> () ();
			go.GetComponent<PauseViewController> ().background = Builder.Child (go, "background", typeof (Image), typeof (CanvasGroup));
			return go;
		};
		// Both keys build separate game-over canvases from the same builder.
		p["gameOverUICanvasFab"] = p["gameOverCanvasPrefab"] = Builder.Canvas<GameOverUIController> ();
		p["gameSessionsSummaryCanvasFab"] = () => {
			GameObject go = Builder.Canvas<GameSessionSummaryViewController> () ();
			GameSessionSummaryViewController summary = go.GetComponent<GameSessionSummaryViewController> ();
			// The containers are CanvasGroups, so each can fade along with the texts under it.
			summary.pedoSummaryContainer = Builder.Child<CanvasGroup> (go, "pedoSummaryContainer");
			GameObject pedo = summary.pedoSummaryContainer.gameObject;
			summary.pedoNumberSavedText = Builder.Child<Text> (pedo, "pedoNumberSavedText");
			summary.pedoUniquesText = Builder.Child<Text> (pedo, "pedoUniquesText");
			summary.scoreSummaryContainer = Builder.Child<CanvasGroup> (go, "scoreSummaryContainer");
			GameObject score = summary.scoreSummaryContainer.gameObject;
			summary.scoreText = Builder.Child<Text> (score, "scoreText");
			summary.rankText = Builder.Child<Text> (score, "rankText");
			summary.rankNameText = Builder.Child<Text> (score, "rankNameText");
			summary.rankUpMeterController = Builder.Child<RankUpMeterController> (score, "rankUpMeter");
			summary.gradeContainer = Builder.Child (score, "gradeContainer", typeof (CanvasGroup));
			summary.gradeText = Builder.Child<Text> (summary.gradeContainer, "gradeText");
			Builder.Fill (go);
			// The next button sits in the bottom right corner, where HideToRight slides it off the screen
			Pin (summary.nextButton, 1f, 0f);
			return go;
		};
		// The alerts' buttons are children of their alerts, so deactivating an alert also takes
		// its buttons off the screen for Program's visibility checks.
		p["bazookaStoreCanvasFab"] = p["bazookaControllerFab"] = () => {
			GameObject go = Builder.Canvas<BazookaUIController> () ();
			BazookaUIController store = go.GetComponent<BazookaUIController> ();
			store.betaConfirmPurchaseAlert = Builder.Child (go, "betaConfirmPurchaseAlert");
			store.betaConfirmButton = Builder.Child<Button> (store.betaConfirmPurchaseAlert, "betaConfirmButton");
			store.betaCancelButton = Builder.Child<Button> (store.betaConfirmPurchaseAlert, "betaCancelButton");
			store.betaPurchaseAlert = Builder.Child (go, "betaPurchaseAlert");
			store.betaFinishButton = Builder.Child<Button> (store.betaPurchaseAlert, "betaFinishButton");
			store.loadingContainer = Builder.Child (go, "loadingContainer");
			store.loadingText = Builder.Child<Text> (store.loadingContainer, "loadingText");
			return go;
		};
		p["statueTutorialCanvasFab"] = () => {
			GameObject go = Builder.Canvas<StatueTutorialViewController> () ();
			// Filled first, so the label and button references exist. The page texts must stay as
			// many as the four labels.
			Builder.Fill (go);
			StatueTutorialViewController tutorial = go.GetComponent<StatueTutorialViewController> ();
			// The pages' labels slide in from the left edge, their next buttons from the right one
			string[] pages = { "You won an item for your statue!", "Dress up your statue with the items you win",
				"Some items give you a special ability in the game", "Tap the statue to dress it up" };
			GameObject[] labels = { tutorial.topLabel1, tutorial.topLabel2, tutorial.topLabel3, tutorial.topLabel4 };
			for (int i = 0; i < labels.Length; i++) {
				Builder.Child<Text> (labels[i], "text").text = pages[i];
				Pin (labels[i].transform, 0f, 1f);
			}
			foreach (Button next in new[] { tutorial.bottomLabel1, tutorial.bottomLabel2, tutorial.bottomLabel3 }) {
				next.GetComponentInChildren<Text> ().text = "Next";
				Pin (next, 1f, 0f);
			}
			return go;
		};
		p["bazookaTutorialCanvasFab"] = () => {
			GameObject go = Builder.Canvas<BazookaTutorialUIController> () ();
			BazookaTutorialUIController tutorial = go.GetComponent<BazookaTutorialUIController> ();
			// Made before Fill with its own CanvasGroup. Fill only replaces null references, so
			// this component is kept.
			tutorial.completionText = Builder.Child (go, "completionText", typeof (Text), typeof (CanvasGroup)).GetComponent<Text> ();
			tutorial.completionText.text = "Nice shot!";
			Builder.Fill (go);
			// The directions in their container
			tutorial.directionsText.transform.SetParent (tutorial.directionsContainer.transform, false);
			tutorial.directionsText.text = "Swipe up to fire the bazooka";
			return go;
		};
		p["inGameTutorialCanvasFab"] = () => {
			GameObject go = Builder.Canvas<InGameTutorialViewController> () ();
			// Added before Fill, so the backing is the canvas's first child and draws under
			// everything Fill adds.
			Backing (go);
			Builder.Fill (go);
			// Each page's button is on its page
			InGameTutorialViewController tutorial = go.GetComponent<InGameTutorialViewController> ();
			// Moving each button under its page makes it show and hide with that page.
			tutorial.directionsButton1.transform.SetParent (tutorial.directionsGroup1.transform, false);
			tutorial.directionsButton2.transform.SetParent (tutorial.directionsGroup2.transform, false);
			return go;
		};
		p["censusCanvasFab"] = Carousel (Builder.Canvas<CensusViewController> ());
		p["secretMenuCanvasFab"] = Builder.Canvas<SecretMenuViewController> ();
		p["powerUpCanvasFab"] = Builder.Canvas<PowerUpUIController> ();
		p["settingsCanvasFab"] = Builder.Canvas<SettingsViewController> ();
		p["creditsCanvasFab"] = () => {
			GameObject go = Builder.Canvas<CreditsUIController> () ();
			Builder.Fill (go);
			go.GetComponent<CreditsUIController> ().creditsText.text = "Crossing Guard\nThanks for playing!";
			return go;
		};
		p["conesReminderCanvasFab"] = () => {
			GameObject go = Builder.Canvas<TrafficConesReminderViewController> () ();
			Builder.Child<Text> (go, "reminderText").text = Hint.MidGameTrafficConesHintText;
			return go;
		};
		p["dailyRewardsCanvasFab"] = Builder.Canvas<DailyRewardViewController> ();
		p["reviveCanvasFab"] = () => {
			GameObject go = Builder.Canvas<ReviveCanvasViewController> () ();
			ReviveCanvasViewController revive = go.GetComponent<ReviveCanvasViewController> ();
			// The backing is stretched, so while this screen shows it hides the buttons of the
			// screens under it.
			revive.background = Backing (go);
			revive.pole = (RectTransform)Builder.Child (go, "pole", typeof (Image)).transform;
			revive.reviveCountDownText = Builder.Child<Text> (revive.pole.gameObject, "reviveCountDownText");
			return go;
		};
		p["mainMenuCanvasFab"] = () => {
			GameObject go = Builder.Canvas<MainMenuUIController> () ();
			Builder.Fill (go);
			MainMenuUIController menu = go.GetComponent<MainMenuUIController> ();
			// Builder.Add reuses an existing CanvasGroup, so this is safe to run on a button that
			// already has one.
			foreach (Button button in new[] { menu.settingsButton, menu.bazookaButton, menu.playButton, menu.censusButton }) Builder.Add (button.gameObject, typeof (CanvasGroup));
			menu.newRewardButton.gameObject.SetActive (false); // until UpdateTimedAward finds a reward available
			return go;
		};
		p["tutorialCanvas"] = () => {
			GameObject go = Builder.Canvas<TutorialUIController> () ();
			Builder.Fill (go);
			TutorialUIController tutorial = go.GetComponent<TutorialUIController> ();
			// Without this listener the start button would do nothing when tapped.
			tutorial.startButton.onClick.AddPersistentListener (tutorial, "StartButtonTouched");
			// Each step's directions, and the start button with the last step's (TutorialController fades them in turn)
			tutorial.startButton.transform.SetParent (tutorial.healthBarDirectionsCanvasGroup.transform, false);
			Builder.Child<Text> (tutorial.movementDirectionsCanvasGroup.gameObject, "movementDirections").text = "Swipe left or right to change lanes";
			Builder.Child<Text> (tutorial.conesDirectionsCanvasGroup.gameObject, "conesDirections").text = "Swipe down to put out the cones";
			Builder.Child<Text> (tutorial.savePedestriansCanvasGroup.gameObject, "savePedestriansDirections").text = "Get the pedestrian across";
			Builder.Child<Text> (tutorial.healthBarDirectionsCanvasGroup.gameObject, "healthBarDirections").text = "Save someone before the health bar runs out";
			return go;
		};
		p["backgroundCarnagePrefab"] = () => {
			// The menu's carnage is on the cross street behind the statue, away from the guard on the road
			GameObject go = Builder.Template ("BackgroundCarnage", typeof (BackgroundCarnageController));
			BackgroundCarnageController carnage = go.GetComponent<BackgroundCarnageController> ();
			carnage.CarSpawnOncoming = Builder.Child (go, "CarSpawnOncoming").transform;
			// The spawn points lie at z 38 to 46, beyond the statue at z 20 and far from the guard
			// at z 0.
			carnage.CarSpawnOncoming.position = new Vector3 (40f, 0f, 40f);
			carnage.CarSpawnOutbound = Builder.Child (go, "CarSpawnOutbound").transform;
			carnage.CarSpawnOutbound.position = new Vector3 (-40f, 0f, 44f);
			carnage.pedoSpawnsLeft = new System.Collections.Generic.List<Transform> { Builder.Child (go, "PedoSpawnLeft").transform };
			carnage.pedoSpawnsLeft[0].position = new Vector3 (30f, 0f, 38f);
			carnage.pedoSpawnsRight = new System.Collections.Generic.List<Transform> { Builder.Child (go, "PedoSpawnRight").transform };
			carnage.pedoSpawnsRight[0].position = new Vector3 (-30f, 0f, 46f);
			return go;
		};
		p["lightFab"] = () => Builder.Template ("PrizePackLight", typeof (Light));
		p["gameControllerFab"] = () => {
			GameObject go = Builder.Template ("GameController", typeof (GameController));
			GameController game = go.GetComponent<GameController> ();
			game.levelTime = 20;
			game.leveling = true;
			foreach (string level in new[] { "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine" }) {
				// The index is the level's position in the list, counted from zero. Level Nine
				// (index 8) gets speed 30, car spawn 1.0, pedestrian speed 5.4 and pedestrian
				// spawn 1.4.
				int index = Array.IndexOf (new[] { "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine" }, level);
				// Each name must match a GameController field, because Set reads the field by
				// name; the values are boxed floats.
				Set (game, "speedLevel" + level, 14f + 2f * index);
				Set (game, "carspawnLevel" + level, 2.2f - 0.15f * index);
				Set (game, "pedoSpeedLevel" + level, 3f + 0.3f * index);
				Set (game, "pedoSpawnLevel" + level, 3f - 0.2f * index);
			}
			game.stopDistance = 8f;
			game.pedestrianSpawnDelay = 3f;
			game.pedestrianSpeed = 3f;
			return go;
		};
		p["trafficControllerFab"] = p["trafficControllerPrefab"] = () => {
			GameObject go = Builder.Template ("TrafficController", typeof (TrafficController));
			// CarController.Start finds the traffic controller by its tag.
			go.tag = "TrafficController";
			TrafficController traffic = go.GetComponent<TrafficController> ();
			traffic.carSpeed = 14f;
			traffic.carAcceleration = 10f;
			traffic.carSpawnDelay = 2f;
			return go;
		};
		p["tuturialControllerFab"] = () => Builder.Template ("TutorialController", typeof (TutorialController));
		p["levelUpTextFab"] = () => Builder.Template ("LevelUpText", typeof (RectTransform), typeof (LevelUpTextController));
		p["bonusTextFab"] = () => Builder.Template ("BonusText", typeof (RectTransform), typeof (BonusTextController));
		p["citizenContainerFab"] = () => Builder.Template ("Citizen", typeof (RectTransform), typeof (CitizenViewController));
		p["itemImageFab"] = () => Builder.Template ("ItemImage", typeof (RectTransform), typeof (StatueItemAssetController));
		p["bazookaRocketFab"] = () => {
			GameObject go = Body ("BazookaRocket", "Untagged", typeof (RocketController));
			go.GetComponent<BoxCollider> ().size = new Vector3 (1f, 1f, 3f);
			// Filled before the mesh is added, so the bazookaRocket reference already exists to
			// parent the mesh under.
			Builder.Fill (go);
			Builder.Child (go.GetComponent<RocketController> ().bazookaRocket, "Mesh", typeof (MeshRenderer));
			return go;
		};
		p["explosionColliderFab"] = () => {
			GameObject go = Builder.Template ("ExplosionCollider", typeof (BoxCollider), typeof (DestroyAfterDelay));
			go.GetComponent<BoxCollider> ().size = new Vector3 (6f, 4f, 6f);
			// The blast collider lasts one second.
			go.GetComponent<DestroyAfterDelay> ().delay = 1f;
			return go;
		};
		p["projectileFab"] = () => Body ("Projectile", "Untagged", typeof (MiniUFOProjectileController));
		p["nukeFab"] = () => {
			GameObject go = Body ("Nuke", "Untagged", typeof (NukeController));
			go.GetComponent<BoxCollider> ().size = new Vector3 (16f, 6f, 8f); // a nuke's blast, across the road
			return go;
		};
		p["biplane"] = () => Body ("Biplane", "Biplane", typeof (PlaneController));
		p["nukePlane"] = () => Body ("NukePlane", "Untagged", typeof (NukePlaneController));
		p["UFO"] = () => Body ("UFO", "Untagged", typeof (UFOController));
		p["catFab"] = () => Body ("Cat", "Untagged", typeof (CatController));
		p["soloStatueFab"] = () => Statue ("SoloStatue");
		p["carExplosionFab"] = () => {
			GameObject go = Builder.Template ("CarExplosion", typeof (CarExplosionController));
			// LightFlicker brings its Light through Builder's requirements.
			Builder.Child (go, "Flash", typeof (LightFlicker));
			return go;
		};
		foreach (string field in new[] { "carBitExplosionFab", "carBitExplosionWhiteFab", "carExplosionWhiteFab", "carBloodExplosion", "carElectricExplosion", "carConfettiExplosion" }) {
			string name = field;
			// Each of these effects is a bare CarExplosionController object named after its field.
			p[name] = () => Builder.Template (name, typeof (CarExplosionController));
		}
		foreach (string field in new[] { "savedPedoStars", "smokePuffTrafficCone", "smokePuffPowerUp", "powerUpPickupEffect", "redBloodExplosion", "extaGorePedoExplosion",
			"demonExplosion", "pedoConfettiExplosion", "alienBloodExplosion", "carBounceSmall", "carSmashBig", "trafficBombExplosion", "nukeExplosion", "abductionEffectFab" }) {
			string name = field;
			p[name] = () => {
				// These effects remove themselves after three seconds. The abduction effect that
				// CarController.Abduct spawns is among them.
				GameObject go = Builder.Template (name, typeof (DestroyAfterDelay));
				go.GetComponent<DestroyAfterDelay> ().delay = 3f;
				return go;
			};
		}
		// Builder.Make runs these when it creates the object for a field of that name. The reward
		// button therefore flashes, and RewardButtonFlash brings its RectTransform and Image.
		Builder.dressing["newRewardButton"] = go => Builder.Add<RewardButtonFlash> (go);
		Builder.dressing["movementDirectionsCanvasGroup"] = go => {
			// The hand swings 60 units each side along x over two seconds.
			UIElementAnimation hand = Builder.Add<UIElementAnimation> (Builder.Child (go, "SwipeHand", typeof (Image)));
			hand.duration = 2f;
			hand.maxTranslation = new Vector3 (60f, 0f, 0f);
			hand.minTranslation = new Vector3 (-60f, 0f, 0f);
		};
		p["dustCloudFab"] = () => Builder.Template ("DustCloud", typeof (ParticleSystem));
		p["trafficConeBombColliderFab"] = () => {
			GameObject go = Builder.Template ("TrafficConeBombCollider", typeof (BoxCollider));
			// CarController explodes when it enters a collider carrying the cone-bomb tag.
			go.tag = "TrafficConeBombCollider";
			// The blast covers the four lanes where the cars wait in front of the cones (TrafficBarrier at z -6)
			go.GetComponent<BoxCollider> ().size = new Vector3 (16f, 4f, 20f);
			// Centred at z −16 with a depth of 20, the collider covers z −26 to −6 across x −8 to
			// 8.
			go.transform.position = new Vector3 (0f, 0f, -16f);
			return go;
		};
		p["bombFab"] = () => {
			GameObject go = Builder.Template ("Bomb", typeof (BombCountdownAnimationController));
			Builder.Child (go, "Bomb", typeof (MeshRenderer));
			return go;
		};
		foreach (string field in new[] { "drunkPowerUpFab", "hellPowerUpFab", "trafficBombsPowerUpFab", "giantPowerUpFab", "airstrikePowerUpFab", "ufoPowerUpFab", "coinsPickUpFab" }) {
			string name = field;
			// With no scripts, Body adds their BoxCollider; the PowerUp tag marks them.
			p[name] = () => Body (name, "PowerUp");
		}
		foreach (string field in new[] { "pedoSoloCam", "coinsCam", "prizePackCam" }) {
			string name = field;
			// RenderTextureController brings a RectTransform and a RawImage. Builder.Make hands a
			// Camera field of one of these names the camera of this prefab.
			p[name] = () => Builder.Template (name, typeof (Camera), typeof (RenderTextureController));
		}
		// The fields are read in the order GetFields returns them. GameObject fields before
		// Ambulance become pedestrians, and fields from Ambulance up to biplane become vehicles.
		// The loop stops at biplane, so biplane and later fields keep the builders registered
		// above.
		FieldInfo[] fetcherFields = typeof (PrefabFetcher).GetFields ();
		bool vehicles = false;
		foreach (FieldInfo field in fetcherFields) {
			if (field.FieldType != typeof (GameObject)) continue;
			if (field.Name == "Ambulance") vehicles = true;
			if (field.Name == "biplane") break;
			string name = field.Name;
			if (vehicles) p[name] = () => Vehicle (name);
			else p[name] = () => Body (name, "Pedestrian", typeof (PedestrianController));
		}
	}

	/// <summary>A screen whose HorizontalScrollView scrolls a ScrollRect that a finger drags, without gliding on.</summary>
	static Func<GameObject> Carousel (Func<GameObject> canvas)
	{
		// Returns a builder rather than a canvas, so nothing is built until Builder.Prefab asks
		// for it.
		return () => {
			GameObject go = canvas ();
			HorizontalScrollView view = go.GetComponent<HorizontalScrollView> ();
			ScrollRect scroll = Builder.Child<ScrollRect> (go, "scrollView");
			// Turning off vertical scrolling and inertia keeps a drag horizontal and stops the
			// content gliding once the finger lifts.
			scroll.vertical = scroll.inertia = false;
			view.scrollView = (RectTransform)scroll.transform;
			view.contentView = scroll.content = (RectTransform)Builder.Child (scroll.gameObject, "contentView").transform;
			// The scroll view spans the screen; its content starts at its top left corner, where the items are laid out from
			Stretch (scroll);
			Pin (scroll.content, 0f, 1f);
			return go;
		};
	}

	static GameObject Vehicle (string name)
	{
		GameObject go = Body (name, "Car", typeof (CarController));
		// A depth of 5 gives CarController a half-length of 2.5 for spacing and braking.
		go.GetComponent<BoxCollider> ().size = new Vector3 (2.5f, 2f, 5f);
		if (name == "policeCar") Builder.Child (go, "Siren", typeof (SirenSpin), typeof (Light));
		// The siren spins at a factor of 720 and lives in a child, found with
		// GetComponentInChildren.
		if (name == "policeCar") go.GetComponentInChildren<SirenSpin> ().spinFactor = 720f;
		// BlinkingLight brings its Light through Builder's requirements.
		if (name == "Ambulance") Builder.Child<BlinkingLight> (go, "Light").timer = 0.25f;
		return go;
	}

	static void Set (object target, string field, object value) { target.GetType ().GetField (field).SetValue (target, value); }
}
