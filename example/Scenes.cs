/*
 * Builds each scene's objects from nothing whenever the player loads a scene by index, so a
 * scene's state lasts only until the next load. Build picks one of three builders by scene name.
 * Every object is made through Make, whose GameObject constructor adds it to Player.objects, so
 * all of them land in the scene being loaded. The builders then hand the made objects, cameras,
 * sounds and buttons to the script's public fields before the script's Start runs on the load's
 * first frame.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build's scenes: the objects that the scripts find by name or tag or take in their public
/// fields, with blank placeholder art, and each button wired to the handler it calls.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Twelve names, with the array index as the build index: Level0 at 0 is the main menu, Level1
	/// to Level10 at 1 to 10, and LevelSelection at 11.
	/// </summary>
	public static readonly string[] order =
		new[] { "Level0" }.Concat(Enumerable.Range(1, 10).Select(i => "Level" + i)).Append("LevelSelection").ToArray();
	/// <summary>
	/// The count of rings for each level, read at number - 1: level 4 gets 3 rings.
	/// </summary>
	static readonly int[] rings = { 1, 1, 2, 3, 4, 5, 6, 6, 3, 10 };
	static readonly AudioClip click = new AudioClip { name = "click" };

	/// <summary>Any object of the scene by name, active or not.</summary>
	public static GameObject Named(string name) => Player.objects.FirstOrDefault(o => o.name == name);

	/// <summary>
	/// The position is set after the parent and is taken as is, so a child does not move with its
	/// parent.
	/// </summary>
	static GameObject Make(string name, string tag = "Untagged", GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject made = new GameObject(name) { tag = tag };
		made.transform.parent = parent?.transform;
		made.transform.position = new Vector3(x, y, z);
		return made;
	}

	/// <summary>
	/// The unit BoxCollider, times localScale, is what Physics.Raycast hits and what Trigger hands
	/// over as the other collider.
	/// </summary>
	static GameObject Solid(string name, string tag, GameObject parent = null) {
		GameObject made = Make(name, tag, parent);
		made.AddComponent<BoxCollider>();
		return made;
	}

	/// <summary>
	/// The handler gets the clicked Button itself, so one handler wired to two buttons can tell
	/// them apart, for example by their tags.
	/// </summary>
	static GameObject Button(string name, Action<Button> handler, string tag = "Untagged", GameObject parent = null) {
		Button button = Make(name, tag, parent).AddComponent<Button>();
		button.onClick = () => handler(button);
		return button.gameObject;
	}

	/// <summary>
	/// Each script's object also gets an AudioSource, so the script's audio is never null.
	/// </summary>
	static T Script<T>(string name) where T : Component, new() {
		GameObject made = Make(name);
		made.AddComponent<AudioSource>();
		return made.AddComponent<T>();
	}

	/// <summary>
	/// Level0 is caught first, so Level gets only 1 to 10 from the build order:
	/// "Level7".Substring(5) is "7".
	/// </summary>
	public static void Build(string scene) {
		if (scene == "Level0") MainMenu();
		else if (scene == "LevelSelection") LevelMap();
		else Level(int.Parse(scene.Substring(5)));
	}

	static void MainMenu() {
		MainMenuScript menu = Script<MainMenuScript>("MainMenu");
		menu.buttonSound = click;
		menu.soundOff = Button("SoundOff", menu.SoundControl, "SoundOff");
		menu.soundOn = Button("SoundOn", menu.SoundControl, "SoundOn");
		menu.rateUs = Button("RateUs", _ => menu.RateUs());
		menu.moreApps = Button("MoreApps", _ => menu.MoreApps());
		menu.playGame = Button("PlayGame", _ => menu.PlayGame());
		// The dialogs' buttons are their children, so a dialog that goes inactive hides its
		// buttons from click and from GameObject.Find.
		GameObject rate = Make("RateUsDialog");
		Button("RateYes", _ => menu.rateYes(), parent: rate);
		Button("RateNo", _ => menu.rateNo(), parent: rate);
		GameObject exit = Make("ExitDialog");
		Button("ExitYes", _ => menu.exitYes(), parent: exit);
		Button("ExitNo", _ => menu.exitNo(), parent: exit);
	}

	// The map's levels stand in a row across the screen, 80 pixels wide each.
	static void LevelMap() {
		Levels levels = Script<Levels>("LevelSelection");
		levels.buttonSound = click;
		levels.HUDCamera = Make("HUDCamera").AddComponent<Camera>();
		levels.Level = Make("Level");
		for (int i = 1; i <= 10; i++) {
			// Level i stands at x 110 * i, from 110 for Level1 to 1100 for Level10, and its tag is
			// its number as text.
			GameObject level = Make("Level" + i, i.ToString(), levels.Level, 110 * i, 360, 10);
			level.transform.localScale = new Vector3(80, 80, 1);
			Make("Lock" + i, parent: level);
		}
		// Highlight i is at index i - 1 of levelsArray.
		levels.levelsArray = Enumerable.Range(1, 10).Select(i => Make("Highlight" + i)).ToArray();
		levels.Loading = Make("Loading");
		levels.backButton = Button("BackButton", _ => levels.ButtonBack());
		levels.race = Button("Race", _ => levels.goRace());
		// The box spans x 20 to 100 and y 620 to 700, so the HUD camera's ray from a tap at 60 660
		// runs along +z and meets it.
		GameObject back = Solid("BackArrow", "Back");
		back.transform.position = new Vector3(60, 660, 10);
		back.transform.localScale = new Vector3(80, 80, 1);
		Make("Background").AddComponent<LevelsBackgroundSmoothMovement>();
	}

	static void Level(int number) {
		GameController game = Script<GameController>("GameController");
		game.buttonSound = click;
		game.failSound = Make("FailSound").AddComponent<AudioSource>();
		game.completeSound = Make("CompleteSound").AddComponent<AudioSource>();
		game.internalCamBtn = Button("InternalCamBtn", game.CameraToggle, "internalBtn");
		game.mainCamBtn = Button("MainCamBtn", game.CameraToggle, "mainBtn");
		game.pauseGameBtn = Button("PauseBtn", game.playPauseGame, "playBtn");
		// Each of the three dialogs gets its own Restart and Menu, so several objects share those
		// names and click takes the first active one in the order made.
		GameObject pause = Make("LevelPauseBg"), complete = Make("LevelCompleteBg"), fail = Make("LevelFailDialog");
		Button("Resume", _ => game.resume(), parent: pause);
		Button("Next", _ => game.next(), parent: complete);
		foreach (GameObject dialog in new[] { pause, complete, fail }) {
			Button("Restart", _ => game.restart(), parent: dialog);
			Button("Menu", _ => game.mainMenu(), parent: dialog);
		}
		// This camera is not handed to the game controller; only the steering wheel uses it.
		Camera hud = Make("HUDCamera").AddComponent<Camera>();
		Make("Dashboard");
		game.internalCam = Make("InternalCamera").AddComponent<Camera>();
		game.mainCam = Make("MainCamera").AddComponent<Camera>();
		game.timer = Make("Timer").AddComponent<Text>();

		RotationCar wheel = Make("Steering").AddComponent<RotationCar>();
		wheel.hcamera = hud;
		wheel.texture_steering = new Texture2D(256, 256);
		game.steering = wheel.gameObject;

		GameObject car = Solid("Car", "car");
		car.AddComponent<VehicleControl>();
		car.AddComponent<CarCollision>();
		Solid("AccidentCube", "Untagged", car).AddComponent<accidentCube>();
		for (int i = 1; i <= rings[number - 1]; i++) Solid("Ring" + i, "circle");
		foreach (string tag in new[] { "Civilians", "Road", "Street", "Grass", "cube", "ramp" }) Solid(tag, tag);

		// At speed 10 and 0.02-second frames with timeScale 1, the car moves 0.2 units a frame.
		GameObject traffic = Make("TrafficCar", x: 50, z: 50);
		traffic.AddComponent<NavMeshAgent>().speed = 10;
		NevMeshScript driver = traffic.AddComponent<NevMeshScript>();
		// The targets are the corners of a square of side 100, where Item1 gives x and Item2 gives
		// z.
		driver.targets = new[] { (0, 0), (100, 0), (100, 100), (0, 100) }.Select((p, i) => Make("Target" + (i + 1), x: p.Item1, z: p.Item2)).ToArray();
		Make("TrafficWheel", parent: traffic).AddComponent<WheelRotate>();
		Make("TruckWheel").AddComponent<wheelRotateTruck>();

		PathWay path = Make("LionPath").AddComponent<PathWay>();
		path.nodes = new[] { (0, 0), (30, 0), (30, 30), (0, 30) }.Select((p, i) => Make("Node" + (i + 1), x: p.Item1, z: p.Item2).transform).ToArray();
		path.isCircular = true;
		GameObject lion = Make("LION");
		lion.AddComponent<Animation>();
		Way_Points walk = lion.AddComponent<Way_Points>();
		walk.path = path;
		// With isCustomStart set, the lion starts toward Node3, at 30, 0, 30, rather than the
		// first node.
		walk.objectToMoveTowards = path.nodes[2];
		walk.isCustomStart = true;
		walk.speed = 10;
		walk.turnSpeed = 5;
	}
}
