/*
 * Drives the game end to end through xUnit by building each scene with Program.Start, feeding it
 * text commands such as click, tap, touch, key, enter, wait and frames through Program.Run, then
 * checking named scene objects, prefs, Application fields and the captured console log. xUnit
 * makes a fresh instance for every test, so each starts from its own Program.Start with a new
 * empty log. Level sets the unlock pref before Player.Load so the scene reads the intended unlock
 * count as it opens. The load assertions show scene 0 is the main menu, 11 the level map and
 * numbers from 1 up are levels.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The frame loop and the prefs are static: one test at a time, each from a new run.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// Collects everything written to standard output from Program.Start on, so the startup ad and
	/// analytics lines are already in it when a test begins.
	/// </summary>
	readonly StringWriter printed = new StringWriter();

	public GameTests() {
		Console.SetError(TextWriter.Null);
		Console.SetOut(printed);
		Program.Start();
	}

	static void Play(params string[] lines) { foreach (string line in lines) Program.Run(line); }
	static GameObject Named(string name) => Scenes.Named(name);
	static bool Active(string name) => Named(name).activeInHierarchy;
	static string Timer => Named("Timer").GetComponent<Text>().text;
	static float Steer => Named("Car").GetComponent<VehicleControl>().steer;
	static Vector3 Destination => Named("TrafficCar").GetComponent<NavMeshAgent>().destination;
	/// <summary>
	/// Uses exact Vector3 equality, so a destination only counts if it is precisely one of Target1
	/// to Target4.
	/// </summary>
	static bool IsTarget(Vector3 point) => Enumerable.Range(1, 4).Any(i => Named("Target" + i).transform.position.Equals(point));

	static void Level(int number, int unlocked = 1) {
		PlayerPrefs.SetInt(Constants.Player_Last_Unlock, unlocked);
		Player.Load(number);
	}

	[Fact]
	public void MainMenuOpensWithAdsAnalyticsAndMusic() {
		// Startup must log exactly these four lines in this order, with nothing else printed.
		Assert.Equal(new[] { "analytics: session opens", "ads: banner banner-ad-unit at TopLeft",
			"ads: interstitial start-interstitial-ad-unit", "ads: banner shown" }, printed.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
		Assert.True(Named("MainMenu").GetComponent<AudioSource>().isPlaying);
		Assert.False(Active("RateUsDialog") || Active("ExitDialog") || Active("SoundOn"));
	}

	[Fact]
	public void SoundTurnsOffAndOnAndIsSaved() {
		Play("click SoundOff");
		// The Sound pref is inverted: 1 means muted and 0 means playing.
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.False(Named("MainMenu").GetComponent<AudioSource>().isPlaying);
		// Reloading the menu checks that the saved mute survives a new scene and that the SoundOn
		// button shows instead of SoundOff.
		Player.Load(0);
		Assert.False(Named("MainMenu").GetComponent<AudioSource>().isPlaying);
		Assert.True(Active("SoundOn") && !Active("SoundOff"));
		Play("click SoundOn");
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.True(Named("MainMenu").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void RateUsAndMoreAppsOpenTheStore() {
		Play("click RateUs");
		Assert.True(Active("RateUsDialog"));
		Play("click RateYes");
		Assert.StartsWith("https://play.google.com/store/apps/details", Application.url);
		Assert.False(Active("RateUsDialog"));
		Play("click RateUs", "click RateNo", "click MoreApps");
		Assert.False(Active("RateUsDialog"));
		Assert.StartsWith("market://search", Application.url);
	}

	[Fact]
	public void BackKeyAsksToQuit() {
		// While the exit dialog is open, PlayGame is ignored and the scene stays at 0; after
		// ExitNo closes it, the same click opens the map, scene 11.
		Play("key escape", "click PlayGame");
		Assert.True(Active("ExitDialog"));
		Assert.Equal(0, Application.loadedLevel);
		Play("click ExitNo", "click PlayGame");
		Assert.Equal(11, Application.loadedLevel);
		Player.Load(0);
		Play("key escape", "click ExitYes");
		Assert.True(Player.quit);
		Assert.EndsWith("analytics: session closes\n", printed.ToString());
	}

	[Fact]
	public void MenuButtonsDoNothingWhileADialogIsOpen() {
		// The rate dialog opened first must swallow every later click and the back key: no store
		// link, no Sound pref and no exit dialog.
		Play("click RateUs", "click MoreApps", "click SoundOff", "key escape", "click PlayGame");
		Assert.Null(Application.url);
		Assert.False(PlayerPrefs.HasKey("Sound") || Active("ExitDialog"));
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void MapUnlocksTheLevelsOfThePref() {
		// Opening the map with no pref stored writes an unlock count of 1.
		Play("click PlayGame");
		Assert.Equal(1, PlayerPrefs.GetInt(Constants.Player_Last_Unlock));
		Assert.False(Active("Lock1"));
		Assert.True(Active("Lock2"));
		// With 3 unlocked, locks 1 to 3 are hidden and lock 4 shows, and only unlocked levels keep
		// a BoxCollider to receive taps.
		Level(11, 3);
		Assert.False(Active("Lock3") || Active("Highlight3") || Active("Loading"));
		Assert.True(Active("Lock4"));
		Assert.NotNull(Named("Level3").GetComponent<BoxCollider>());
		Assert.Null(Named("Level4").GetComponent<BoxCollider>());
	}

	[Fact]
	public void TappedLevelIsSelectedButNotALockedOne() {
		Level(11, 2);
		Play("tap 220 360");
		Assert.True(Active("Highlight2"));
		// The tap at x 330 lands on locked level 3 and the one at 600, 600 on nothing, so level 2
		// stays highlighted and loadLevel stays 2.
		Play("tap 330 360", "tap 600 600");
		Assert.True(Active("Highlight2") && !Active("Highlight3"));
		Assert.Equal(2, Constants.loadLevel);
	}

	[Theory]
	[InlineData("tap 60 660")]
	[InlineData("click BackButton")]
	[InlineData("key escape")]
	public void BackFromTheMapGoesToTheMenu(string back) {
		Level(11);
		Play(back);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void RaceLoadsTheSelectedLevel() {
		Level(11);
		Play("click Race");
		Assert.Equal(11, Application.loadedLevel);
		Assert.False(Active("Loading"));
		Play("tap 110 360");
		// Calling the handler directly means no frame runs before the check, so Loading is visible
		// while the scene is still 11; the following Player.Frame performs the load into scene 1.
		Named("Race").GetComponent<Button>().onClick();
		Assert.True(Active("Loading") && !Active("BackButton") && !Active("Race"));
		Player.Frame();
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(0, Constants.loadLevel);
	}

	[Fact]
	public void MapPansWithinItsBounds() {
		Level(11);
		// Dragging left by 300 pixels would move the background 75 units at the 0.25 units per
		// pixel implied here, but it stops at the bound -135 × 0.25 = -33.75.
		Play("touch began 600 300", "touch moved 500 300", "touch moved 300 300", "frames 100");
		Assert.InRange(Named("Background").transform.position.x, -135 * 0.25f, -33.7f);
		// Dragging right by 100 pixels adds 100 × 0.25 = 25 units, so -33.75 becomes -8.75, which
		// is -35 × 0.25.
		Play("touch began 300 300", "touch moved 400 300", "frames 100");
		Assert.InRange(Named("Background").transform.position.x, -35 * 0.25f - 0.05f, -35 * 0.25f + 0.05f);
	}

	[Theory]
	[InlineData(1, "39")]
	[InlineData(10, "219")]
	public void LevelStartsWithItsTime(int number, string afterASecond) {
		Level(number);
		Assert.True(Named("GameController").GetComponent<AudioSource>().isPlaying);
		Assert.False(Active("LevelPauseBg") || Active("LevelCompleteBg") || Active("LevelFailDialog") || Active("Dashboard") || Active("MainCamBtn"));
		Assert.True(Named("MainCamera").GetComponent<Camera>().enabled && !Named("InternalCamera").GetComponent<Camera>().enabled);
		Play("wait 1");
		// The timer counts down whole seconds from the level's time, 40 for level 1 and 220 for
		// level 10, so one second later it reads 39 and 219.
		Assert.Equal(afterASecond, Timer);
	}

	[Fact]
	public void TimerFailsTheLevelAtZero() {
		Level(1);
		// After 39.9 seconds 0.1 second is left and the timer shows 1, so the display rounds up;
		// it reads 0 and the level fails only once the full 40 seconds pass.
		Play("wait 39.9");
		Assert.Equal("1", Timer);
		Assert.False(Active("LevelFailDialog"));
		Play("wait 0.1");
		Assert.Equal("0", Timer);
		Assert.True(Active("LevelFailDialog"));
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void RingCompletesTheLevelThreeSecondsLater() {
		Level(1);
		Play("enter Car Ring1", "wait 2.9");
		// The ring vanishes as soon as the car enters it, but the complete screen waits the full
		// three seconds.
		Assert.False(Active("Ring1") || Active("LevelCompleteBg"));
		Play("wait 0.1");
		Assert.True(Active("LevelCompleteBg"));
		Assert.Equal(2, PlayerPrefs.GetInt(Constants.Player_Last_Unlock));
		Assert.Contains("ads: interstitial end-game-interstitial-ad-unit", printed.ToString());
		// Back on the complete screen must not open the pause menu or the fail dialog.
		Play("key escape", "wait 1");
		Assert.False(Active("LevelPauseBg") || Active("LevelFailDialog"));
		// A level beaten before unlocks nothing more.
		Level(1, 3);
		Play("enter Car Ring1", "wait 3");
		Assert.True(Active("LevelCompleteBg"));
		Assert.Equal(3, PlayerPrefs.GetInt(Constants.Player_Last_Unlock));
	}

	[Fact]
	public void LevelFourNeedsThreeRings() {
		Level(4, 4);
		// Two of three rings plus four seconds is not enough; the third ring starts the
		// three-second wait, and completing level 4 unlocks 5.
		Play("enter Car Ring1", "enter Car Ring2", "wait 4");
		Assert.False(Active("LevelCompleteBg"));
		Play("enter Car Ring3", "wait 3.1");
		Assert.True(Active("LevelCompleteBg"));
		Assert.Equal(5, PlayerPrefs.GetInt(Constants.Player_Last_Unlock));
	}

	[Theory]
	[InlineData("enter Car Civilians")]
	[InlineData("enter AccidentCube Road")]
	[InlineData("enter AccidentCube Street")]
	[InlineData("enter AccidentCube Grass")]
	public void HitFailsTheLevel(string hit) {
		Level(1);
		// Touching the object named cube does not fail the level, unlike the civilians, road,
		// street and grass in the cases.
		Play("enter AccidentCube cube");
		Assert.False(Active("LevelFailDialog"));
		Play(hit);
		Assert.True(Active("LevelFailDialog") && !Active("Steering"));
		Assert.True(Named("FailSound").GetComponent<AudioSource>().isPlaying);
	}

	[Theory]
	[InlineData("click PauseBtn")]
	[InlineData("key escape")]
	public void PauseStopsTimeUntilResume(string pause) {
		Level(1);
		Play(pause, "wait 2");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Active("LevelPauseBg") && !Active("Steering") && !Named("HUDCamera").GetComponent<Camera>().enabled);
		// The timer text is empty while paused, and because game time is stopped the two paused
		// seconds are not counted, so one second after Resume it reads 39.
		Assert.Equal("", Timer);
		Play("click Resume", "wait 1");
		Assert.False(Active("LevelPauseBg"));
		Assert.Equal("39", Timer);
	}

	[Fact]
	public void CameraToggles() {
		Level(1);
		Play("click InternalCamBtn");
		Assert.True(Active("Dashboard") && Active("MainCamBtn") && !Active("InternalCamBtn"));
		Assert.True(Named("InternalCamera").GetComponent<Camera>().enabled && !Named("MainCamera").GetComponent<Camera>().enabled);
		Play("click MainCamBtn");
		Assert.True(!Active("Dashboard") && Active("InternalCamBtn") && Named("MainCamera").GetComponent<Camera>().enabled);
	}

	[Fact]
	public void RestartNextAndMenu() {
		Level(2);
		// Restart reloads scene 2 with its 50 seconds again, discarding the five already spent, so
		// one second later the timer shows 49.
		Play("wait 5", "click PauseBtn", "click Restart", "wait 1");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal("49", Timer);
		Play("enter Car Ring1", "wait 3", "click Next");
		Assert.Equal(3, Application.loadedLevel);
		Play("enter Car Civilians", "click Menu");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void WheelTurnsTheCarAndSpringsBack() {
		Level(1);
		// Clockwise round the wheel's centre (158, 222) at -15.5, -45.5, -75.5 and -105.5 degrees.
		Play("touch began 235.09 200.62", "touch moved 214.07 164.94", "touch moved 178.03 144.55", "touch moved 136.62 144.91");
		// The touches turn 90 degrees round the centre, from -15.5 to -105.5, and 90 over the
		// steerDivider of 270 gives the steer.
		Assert.Equal(90 / 270f, Steer, 4);
		Play("frames 1");
		// With the finger still, one frame springs the wheel back 14 degrees, from 90 to 76; six
		// more frames would take it past 0, so it must stop at 0.
		Assert.Equal(76 / 270f, Steer, 4);
		Play("frames 6");
		Assert.Equal(0, Steer);
		// The steering finger comes down second; the first lifts and another comes down, so the
		// steering finger's index in the touch list changes, and its end still releases the wheel.
		Play("touch began 1000 300", "touch stationary 1000 300 began 235.09 200.62", "touch ended 1000 300 moved 214.07 164.94",
			"touch moved 178.03 144.55 began 1000 300", "touch ended 178.03 144.55 stationary 1000 300", "touch stationary 1000 300");
		// The wheel is turned 60 degrees, from -15.5 to -75.5, and 60 less two 14-degree
		// spring-back steps is 32, which is only reached if the ended touch is recognised as the
		// wheel's finger despite its changed index.
		Assert.Equal(32 / 270f, Steer, 4);
	}

	[Fact]
	public void WheelStopsAt270Degrees() {
		Level(1);
		// Clockwise round the wheel's centre (158, 222), five times.
		string[] round = { "moved 158 122", "moved 58 222", "moved 158 322", "moved 258 222" };
		Play("touch began 258 222");
		// Five full turns are 1800 degrees; the wheel stops at 270, and one spring-back frame
		// leaves 256.
		for (int i = 0; i < 5; i++) Play(round.Select(point => "touch " + point).ToArray());
		Play("frames 1");
		Assert.Equal(256 / 270f, Steer, 4);
	}

	[Fact]
	public void TrafficDrivesBetweenTargets() {
		Level(1);
		Transform car = Named("TrafficCar").transform;
		Assert.True(IsTarget(Destination));
		float before = Vector3.Distance(car.position, Destination);
		Play("frames 10");
		// Ten frames bring the car 2 units nearer, so it moves 0.2 units per frame.
		Assert.Equal(before - 2, Vector3.Distance(car.position, Destination), 2);
		NavMeshAgent agent = Named("TrafficCar").GetComponent<NavMeshAgent>();
		car.position = Destination + new Vector3(9, 0, 0);
		// A destination that is not one of the targets must be replaced by a target within one
		// frame.
		agent.destination = new Vector3(-1, 0, -1);
		Play("frames 1");
		Assert.True(IsTarget(Destination));
		agent.destination = new Vector3(-1, 0, -1);
		// Entering a trigger also gives the car a new target.
		Play("enter TrafficCar cube");
		Assert.True(IsTarget(Destination));
	}

	[Fact]
	public void AnimalFollowsItsPathRound() {
		Level(1);
		Way_Points lion = Named("LION").GetComponent<Way_Points>();
		Assert.Equal(2, lion.currentNodeIndex); // its custom start node, Node3
		int highest = 0;
		// Runs frame by frame until the index wraps back to 0 after having advanced, capped at
		// 3000 frames.
		for (int frame = 0; lion.currentNodeIndex > 0 || highest == 0; frame++) {
			Assert.True(frame < 3000, "the lion gets round its path within a minute");
			Play("frames 1");
			highest = Math.Max(highest, lion.currentNodeIndex);
		}
		// A highest index of 3 means the path has four nodes and the lion visits every one before
		// wrapping.
		Assert.Equal(3, highest);
		Assert.Equal("run", Named("LION").GetComponent<Animation>().playing);
		// A path that isn't circular ends at its last node.
		Named("LionPath").GetComponent<PathWay>().isCircular = false;
		// Once not circular, the lion stops for good within 2 units of Node4, and ten more frames
		// leave it exactly where it was.
		Play("wait 20");
		Vector3 end = Named("LION").transform.position;
		Play("frames 10");
		Assert.Equal(end, Named("LION").transform.position);
		Assert.InRange(Vector3.Distance(end, Named("Node4").transform.position), 0, 2);
	}

	[Theory]
	[InlineData(0, 0f)]
	[InlineData(1, -1f)]
	[InlineData(-1, 1f)]
	public void WheelsSpin(int truckWheel, float truckUp) {
		Level(1);
		Constants.truckWheel = truckWheel;
		Vector3 wheel = Named("TrafficWheel").transform.forward;
		Play("frames 1");
		Assert.NotEqual(wheel, Named("TrafficWheel").transform.forward);
		// The sign of truckWheel sets which way the truck wheel turns: 0 leaves its forward y at
		// 0, 1 makes it negative and -1 positive.
		Assert.Equal(Math.Sign(truckUp), Math.Sign(Named("TruckWheel").transform.forward.y));
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(11)]
	public void AnalyticsClosesOnPauseAndQuitAndOpensOnAndroidResume(int scene) {
		Player.Load(scene);
		printed.GetStringBuilder().Clear();
		// On the default platform pausing closes the session and resuming reopens it; on iPhone
		// resuming opens nothing, but pausing and quitting still close it, giving close, open,
		// close, close.
		Play("pause on", "pause off");
		Application.platform = RuntimePlatform.IPhonePlayer;
		Play("pause on", "pause off", "quit");
		Assert.Equal("analytics: session closes\nanalytics: session opens\nanalytics: session closes\nanalytics: session closes\n",
			printed.ToString());
	}
}
