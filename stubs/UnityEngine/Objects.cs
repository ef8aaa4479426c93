// Stand-in for the Unity engine: game objects and the components that the scripts use. Nothing is
// rendered or played: cameras, sounds and animations only keep the state that a player would see.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		/// <summary>Makes the object in the scene that is loaded now.</summary>
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Player.objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) { activeSelf = value; }

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}
		public Camera camera => GetComponent<Camera>();
		public Animation animation => GetComponent<Animation>();

		static IEnumerable<GameObject> Active => Player.objects.Where(o => o.activeInHierarchy);
		public static GameObject Find(string name) => Active.FirstOrDefault(o => o.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Active.FirstOrDefault(o => o.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Active.Where(o => o.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag => gameObject.tag;
		public bool CompareTag(string tag) => gameObject.tag == tag;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Animation animation => GetComponent<Animation>();
		public Collider collider => GetComponent<Collider>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void StartCoroutine(IEnumerator routine) { Player.Step(this, routine); }

		/// <summary>Calls the method of that name after delay seconds, then every repeatRate seconds, on scaled time.</summary>
		public void InvokeRepeating(string methodName, float delay, float repeatRate) {
			Player.invokes.Add(new Player.Invoke { script = this, method = methodName, due = Player.time + delay, rate = repeatRate });
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 forward => rotation * Vector3.forward;
		/// <summary>Turns about the object's own axis.</summary>
		public void Rotate(Vector3 axis, float angle) { rotation = rotation * Quaternion.AngleAxis(angle, axis); }

		public Transform parent {
			get => parentTransform;
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}
		public Transform GetChild(int index) => children[index];
		public int GetChildCount() => children.Count;
	}

	public class Camera : Behaviour {
		/// <summary>The HUD shows the screen one pixel a unit: the ray starts at the point and runs along +z.</summary>
		public Ray ScreenPointToRay(Vector3 position) => new Ray(position, Vector3.forward);
	}

	public class Collider : Component { }

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Animation : Behaviour {
		/// <summary>The clip that plays: "default" after Play().</summary>
		public string playing;
		public void Play() { playing = "default"; }
		public void Play(string animation) { playing = animation; }
	}

	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f;
		public Vector3 destination;
		internal bool moving;

		public bool SetDestination(Vector3 target) {
			destination = target;
			return moving = true;
		}

		// Straight toward the destination at speed units a scaled second.
		internal void Move() {
			Vector3 way = destination - transform.position;
			float step = speed * Time.deltaTime, length = way.magnitude;
			transform.position = step >= length ? destination : transform.position + way * (step / length);
		}
	}

	public class Texture2D : Object {
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
}

namespace UnityEngine.UI {
	public class Button : Behaviour {
		/// <summary>What the scene wires the button to.</summary>
		public System.Action onClick;
	}

	public class Text : Behaviour {
		public string text = "";
	}
}
