using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the host's part: starts the game at the main menu and reads the player's input as typed
/// commands, one a line, until the end of input or until the game quits.
/// </summary>
public static class Program {
	// The fingers still down, with their fingerId and last point, in the order of the last touch line.
	static List<(int id, Vector2 point)> fingers = new List<(int, Vector2)>();

	public static void Main() {
		Start();
		for (string line; !Player.quit && (line = Console.ReadLine()) != null;) Run(line);
	}

	/// <summary>A new run, as a new start of the app: the screen, the platform, the build's scenes, then the main menu.</summary>
	public static void Start() {
		Player.NewRun();
		fingers.Clear();
		Constants.loadLevel = 0;
		Constants.truckWheel = 0;
		Screen.width = 1280;
		Screen.height = 720;
		Application.platform = RuntimePlatform.Android;
		Player.scenes = Scenes.order;
		Player.builder = Scenes.Build;
		Player.Load(0);
	}

	static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	static GameObject Found(string name) =>
		Scenes.Named(name) ?? throw new ArgumentException("no object " + name);

	/// <summary>Carries out one typed command.</summary>
	public static void Run(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (words.FirstOrDefault()) {
				case null: return;
				case "frames": Player.Frames(int.Parse(words[1])); return;
				case "wait": Player.Frames((int)Math.Round(Number(words[1]) / Player.frame)); return;
				case "click":
					Button button = Player.objects.Where(o => o.name == words[1] && o.activeInHierarchy).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null)
						?? throw new ArgumentException("no active button " + words[1]);
					button.onClick();
					break;
				case "key" when words[1] == "escape": Input.keyDown = KeyCode.Escape; break;
				case "tap":
					Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
					Input.mouseDown = true;
					break;
				case "touch": Input.touches = Touches(words); break;
				case "enter": Player.Trigger(Found(words[1]), Found(words[2])); break;
				case "pause" when words[1] == "on" || words[1] == "off": Player.Send("OnApplicationPause", words[1] == "on"); return;
				case "quit": Application.Quit(); return;
				case "show":
					Console.WriteLine(words.Length > 1 ? Show(Found(words[1])) : Show());
					return;
				default: throw new ArgumentException("can't read: " + line);
			}
			Player.Frame();
		} catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) {
			Console.WriteLine(e is ArgumentException ? e.Message : "can't read: " + line);
		} catch (Exception e) {
			Console.Error.WriteLine(e);
		}
	}

	// "touch PHASE X Y [PHASE X Y ...]": one finger a group. As on a device, a began group is a new
	// finger with the lowest free fingerId, and the other groups are the fingers still down, in their
	// order; each has its deltaPosition from its last point.
	static Touch[] Touches(string[] words) {
		if (words.Length < 4 || (words.Length - 1) % 3 != 0) throw new FormatException();
		Queue<(int id, Vector2 point)> down = new Queue<(int, Vector2)>(fingers);
		List<int> taken = fingers.Select(f => f.id).ToList();
		Touch[] touches = Enumerable.Range(0, (words.Length - 1) / 3).Select(finger => {
			Vector2 point = new Vector2(Number(words[3 * finger + 2]), Number(words[3 * finger + 3]));
			TouchPhase phase = Enum.Parse<TouchPhase>(words[3 * finger + 1], true);
			(int id, Vector2 last) = phase != TouchPhase.Began && down.Count > 0 ? down.Dequeue() : (Enumerable.Range(0, 10).First(n => !taken.Contains(n)), point);
			taken.Add(id);
			return new Touch { fingerId = id, position = point, deltaPosition = new Vector2(point.x - last.x, point.y - last.y), phase = phase };
		}).ToArray();
		fingers = touches.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled).Select(t => (t.fingerId, t.position)).ToList();
		return touches;
	}

	static string Show() =>
		$"scene {Application.loadedLevel} {Player.scenes[Application.loadedLevel]}, timeScale {Time.timeScale}\n" +
		string.Concat(Player.objects.Where(o => o.activeInHierarchy).Select(o => "  " + o.name + State(o) + "\n")) +
		"prefs: " + string.Join(" ", PlayerPrefs.saved.Select(p => p.Key + "=" + p.Value));

	static string State(GameObject o) {
		string state = "";
		if (o.GetComponent<Text>() != null) state += $" \"{o.GetComponent<Text>().text}\"";
		if (o.GetComponent<Camera>() != null) state += o.GetComponent<Camera>().enabled ? " camera on" : " camera off";
		if (o.GetComponent<AudioSource>()?.isPlaying == true) state += " playing";
		return state;
	}

	static string Show(GameObject o) {
		string shown = $"{o.name}: {(o.activeInHierarchy ? "active" : "inactive")}, position {o.transform.position}, forward {o.transform.forward}" + State(o);
		if (o.GetComponent<VehicleControl>() != null) shown += ", steer " + o.GetComponent<VehicleControl>().steer.ToString("0.###", CultureInfo.InvariantCulture);
		if (o.GetComponent<Animation>() != null) shown += ", clip " + o.GetComponent<Animation>().playing;
		if (o.GetComponent<NavMeshAgent>() != null) shown += ", destination " + o.GetComponent<NavMeshAgent>().destination;
		return shown;
	}
}
