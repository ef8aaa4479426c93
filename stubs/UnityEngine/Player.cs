// Stand-in for the Unity engine: the frame loop and scene loading that the engine runs as the host,
// and the static services that the scripts call (time, input, screen, prefs, physics, GUI, log).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>The host's part: a run of the game, frame by frame.</summary>
	public static class Player {
		public const float frame = 0.02f;
		/// <summary>The build's scene names, in build order.</summary>
		public static string[] scenes = new string[0];
		/// <summary>Makes the objects of the scene of that name.</summary>
		public static Action<string> builder;
		public static bool quit;
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static double time;
		internal static int pendingLevel = -1;
		internal static readonly List<Invoke> invokes = new List<Invoke>();
		static readonly List<(MonoBehaviour script, IEnumerator routine, double due)> routines = new List<(MonoBehaviour, IEnumerator, double)>();

		internal class Invoke { public MonoBehaviour script; public string method; public double due; public float rate; }

		/// <summary>A new run: no objects, empty prefs, time scale 1.</summary>
		public static void NewRun() {
			DropScene();
			PlayerPrefs.saved.Clear();
			Time.timeScale = 1; time = 0; quit = false; Application.url = null;
		}

		static void DropScene() { objects.Clear(); invokes.Clear(); routines.Clear(); pendingLevel = -1; }

		/// <summary>
		/// Drops every object of the scene with its invokes and coroutines, builds the scene of that
		/// index and runs its first frame, so that the player meets it started.
		/// </summary>
		public static void Load(int level) {
			DropScene();
			Application.loadedLevel = level;
			builder(scenes[level]);
			Frame();
		}

		static IEnumerable<MonoBehaviour> Scripts(GameObject o) =>
			o.activeInHierarchy ? o.components.OfType<MonoBehaviour>().Where(s => s.enabled) : Enumerable.Empty<MonoBehaviour>();

		/// <summary>Sends the message to every script that gets messages, on the objects of the scene or on one object.</summary>
		public static void Send(string message, object argument = null, GameObject to = null) {
			foreach (MonoBehaviour script in (to == null ? objects.ToList() : new List<GameObject> { to }).SelectMany(Scripts).ToList())
				Call(script, message, argument);
		}

		static void Call(MonoBehaviour script, string message, object argument = null) {
			MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return;
			try { method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { argument }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		/// <summary>Runs the coroutine up to its next wait.</summary>
		internal static void Step(MonoBehaviour script, IEnumerator routine) {
			try {
				if (routine.MoveNext())
					routines.Add((script, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
			} catch (Exception e) { Debug.LogException(e); }
		}

		/// <summary>OTHER's collider enters the trigger: the trigger's scripts get OnTriggerEnter.</summary>
		public static void Trigger(GameObject trigger, GameObject other) { Send("OnTriggerEnter", other.GetComponent<Collider>(), trigger); }

		public static void Frames(int count) {
			for (int i = 0; i < count && !quit; i++) Frame();
		}

		public static void Frame() {
			time += Time.deltaTime;
			foreach (MonoBehaviour script in objects.ToList().SelectMany(Scripts).Where(s => !s.started).ToList()) {
				script.started = true;
				Call(script, "Start");
			}
			Send("Update");
			foreach (Invoke invoke in invokes.Where(i => i.due <= time + 1e-6).ToList()) {
				invoke.due += invoke.rate;
				Call(invoke.script, invoke.method);
			}
			foreach (var routine in routines.Where(r => r.due <= time + 1e-6).ToList()) {
				routines.Remove(routine);
				Step(routine.script, routine.routine);
			}
			foreach (NavMeshAgent agent in objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<NavMeshAgent>()))
				if (agent != null && agent.enabled && agent.moving) agent.Move();
			Send("OnGUI");
			Input.keyDown = KeyCode.None;
			Input.mouseDown = false;
			Input.touches = new Touch[0];
			if (pendingLevel >= 0) Load(pendingLevel);
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime => Player.frame * timeScale;
	}

	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Application {
		public static int loadedLevel { get; internal set; }
		public static RuntimePlatform platform;
		/// <summary>The last address opened.</summary>
		public static string url;
		public static void LoadLevel(int index) { Player.pendingLevel = index; }
		public static void LoadLevel(string name) { LoadLevel(Array.IndexOf(Player.scenes, name)); }
		public static void OpenURL(string address) { url = address; Console.WriteLine("open " + address); }
		public static void Quit() { Player.Send("OnApplicationQuit"); Player.quit = true; }
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>The player's input, set by the host for one frame.</summary>
	public static class Input {
		public static KeyCode keyDown;
		public static bool mouseDown;
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static bool GetKeyDown(KeyCode key) => key == keyDown;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs {
		public static readonly SortedDictionary<string, int> saved = new SortedDictionary<string, int>();
		public static int GetInt(string key) => saved.TryGetValue(key, out int value) ? value : 0;
		public static void SetInt(string key, int value) { saved[key] = value; }
		public static bool HasKey(string key) => saved.ContainsKey(key);
	}

	/// <summary>The engine's log goes to standard error, apart from what the host shows.</summary>
	public static class Debug {
		public static void Log(object message) { Console.Error.WriteLine(message); }
		internal static void LogException(Exception e) { Console.Error.WriteLine(e); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public static class Physics {
		/// <summary>The nearest box of an active BoxCollider that the ray meets (box at the object's position, size times localScale).</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = default;
			float nearest = float.MaxValue;
			foreach (GameObject o in Player.objects.Where(o => o.activeInHierarchy)) {
				BoxCollider box = o.GetComponent<BoxCollider>();
				if (box == null) continue;
				float enter = 0, exit = float.MaxValue;
				float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z }, direction = { ray.direction.x, ray.direction.y, ray.direction.z };
				Vector3 p = o.transform.position, s = o.transform.localScale;
				float[] center = { p.x, p.y, p.z }, half = { box.size.x * s.x / 2, box.size.y * s.y / 2, box.size.z * s.z / 2 };
				for (int axis = 0; axis < 3; axis++) {
					float low = center[axis] - half[axis], high = center[axis] + half[axis];
					if (direction[axis] == 0) {
						if (origin[axis] < low || origin[axis] > high) exit = -1;
						continue;
					}
					float t1 = (low - origin[axis]) / direction[axis], t2 = (high - origin[axis]) / direction[axis];
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (enter <= exit && enter < nearest) {
					nearest = enter;
					hit.transform = o.transform;
				}
			}
			return hit.transform != null;
		}
	}

	/// <summary>A renderer is not rebuilt: nothing is drawn.</summary>
	public static class GUI {
		public static Color color;
		public static int depth;
		public static void DrawTexture(Rect position, Texture2D image) { }
	}

	public static class GUIUtility {
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}
}
