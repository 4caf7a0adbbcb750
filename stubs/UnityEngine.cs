// Stand-in for the Unity engine: only the members that src/ and the start call, so the scripts
// build and run here. Nothing is drawn; sound is a printed line. Host (no Unity name) is the
// player's part: the scene builders, the frame loop, held keys and Quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement { }

namespace UnityEngine {
	public static class Host {
		public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static KeyCode? key;
		public static bool quit;
		internal static double time;
		internal static bool building;
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		static readonly List<(double due, MonoBehaviour target, string method)> invokes = new List<(double, MonoBehaviour, string)>();

		internal static void Invoke(MonoBehaviour target, string method, float delay) {
			invokes.Add((time + delay, target, method));
		}

		/// <summary>Starts, updates, due invokes, then the objects destroyed in the frame; a held key is let go.</summary>
		public static void Frame() {
			time += Time.deltaTime;
			GameObject[] live = objects.ToArray();
			foreach (MonoBehaviour b in Running(live).Where(b => !b.started).ToList()) {
				b.started = true;
				b.Send("Start");
			}
			foreach (MonoBehaviour b in Running(live).Where(b => b.started).ToList()) {
				if (b && b.enabled && b.gameObject.activeInHierarchy) {
					b.Send("Update");
				}
			}
			while (true) {
				int next = -1;
				for (int i = 0; i < invokes.Count; i++) {
					if (invokes[i].due <= time + 1e-9 && (next < 0 || invokes[i].due < invokes[next].due)) {
						next = i;
					}
				}
				if (next < 0) {
					break;
				}
				var call = invokes[next];
				invokes.RemoveAt(next);
				if (call.target) {
					call.target.Send(call.method);
				}
			}
			doomed.ForEach(Kill);
			doomed.Clear();
			key = null;
		}

		static IEnumerable<MonoBehaviour> Running(GameObject[] live) {
			return live.Where(o => o && o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken && b.enabled);
		}

		internal static void Load(int index) {
			objects.Where(o => !o.kept).ToList().ForEach(Kill);
			Application.loadedLevel = index;
			int first = objects.Count;
			building = true;
			scenes[index]();
			building = false;
			foreach (GameObject o in objects.Skip(first).ToList()) {
				if (o.activeInHierarchy) {
					o.Wake(true);
				}
			}
		}

		static void Kill(GameObject o) {
			o.destroyed = true;
			o.components.ForEach(c => c.destroyed = true);
			objects.Remove(o);
		}
	}

	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) {
			return (object)o != null && !o.destroyed;
		}

		/// <summary>Copies name, tag, position, active state and each component with its fields.</summary>
		public static GameObject Instantiate(GameObject original) {
			GameObject copy = new GameObject(original.name) { tag = original.tag };
			copy.transform.position = original.transform.position;
			foreach (Component c in original.components.Where(c => !(c is Transform))) {
				copy.components.Add(c.Clone(copy));
			}
			copy.activeSelf = original.activeSelf;
			if (copy.activeInHierarchy && !Host.building) {
				copy.Wake(true);
			}
			return copy;
		}

		public static void Destroy(GameObject obj) {
			Host.doomed.Add(obj);
		}

		public static void DontDestroyOnLoad(GameObject target) {
			target.kept = true;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public readonly Transform transform;
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>Awake the first time the object is active, then OnEnable; OnDisable when it goes inactive.</summary>
		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			// Only this object's own scripts are woken or disabled here. Unity also sends Awake,
			// OnEnable and OnDisable to the scripts of children whose hierarchy state changes.
			if (was != activeInHierarchy && !Host.building) {
				Wake(value);
			}
		}

		internal void Wake(bool active) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) {
				if (active && !b.awoken) {
					b.awoken = true;
					b.Send("Awake");
				}
				if (b.awoken && b.enabled) {
					b.Send(active ? "OnEnable" : "OnDisable");
				}
			}
		}

		/// <summary>
		/// A message that no script declares is silently ignored, unlike Unity, whose default
		/// SendMessage logs an error when nothing receives it.
		/// </summary>
		public void SendMessage(string methodName) {
			components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Send(methodName));
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		internal Component Clone(GameObject owner) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			if (c is MonoBehaviour b) {
				b.awoken = b.started = false;
			}
			return c;
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Transform parent;

		public void Translate(float x, float y, float z) {
			position = new Vector3(position.x + x, position.y + y, position.z + z);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		/// <summary>Calls the method after time seconds of game time, unless this behaviour is destroyed by then.</summary>
		public void Invoke(string methodName, float time) {
			Host.Invoke(this, methodName, time);
		}

		internal void Send(string message) {
			MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf {
		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}
	}

	public static class Time {
		public static float timeScale = 1f;
		/// <summary>A frame is 1/60 s of real time.</summary>
		public static float deltaTime { get { return timeScale / 60f; } }
	}

	public static class Random {
		static System.Random generator = new System.Random();

		/// <summary>
		/// Seeds System.Random, so a seed gives a different sequence here than the same seed gives
		/// in Unity.
		/// </summary>
		public static void InitState(int seed) {
			generator = new System.Random(seed);
		}

		/// <summary>min included, max excluded; min when max is not above it.</summary>
		public static int Range(int min, int max) {
			return max <= min ? min : generator.Next(min, max);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	/// <summary>Keeps its ints in a file in the working directory, so a second start sees them.</summary>
	public static class PlayerPrefs {
		const string path = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs {
			get {
				return prefs ??= File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
			}
		}

		public static int GetInt(string key, int defaultValue) {
			return Prefs.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Prefs[key] = value;
			Save();
		}

		public static void DeleteAll() {
			Prefs.Clear();
			Save();
		}

		static void Save() {
			File.WriteAllLines(path, Prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }

		/// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds and wakes scene index.</summary>
		public static void LoadLevel(int index) {
			// The load happens at once, inside the call; Unity completes a level load later, not
			// within the call.
			Host.Load(index);
		}

		public static void Quit() {
			// Only sets the flag that ends the command loop and Scenes.Wait; Unity closes the
			// player.
			Host.quit = true;
		}

		/// <summary>No browser here: the address is printed.</summary>
		public static void OpenURL(string url) {
			Console.WriteLine("[url] " + url);
		}
	}

	public enum KeyCode { Escape }

	public static class Input {
		public static bool GetKey(KeyCode key) {
			return Host.key == key;
		}
	}

	/// <summary>Sound device stand-in: playing prints the object's name.</summary>
	public class AudioSource : Behaviour {
		public void Play() {
			if (enabled && AudioListener.volume > 0) {
				Console.WriteLine("[audio] " + gameObject.name);
			}
		}
	}

	public class AudioListener : Behaviour {
		public static float volume = 1f;
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color;
	}

	public class AnimationClip : Object { }

	/// <summary>Keeps its clip; nothing is drawn.</summary>
	public class Animation : Behaviour {
		public AnimationClip clip;

		/// <summary>
		/// Empty, unlike Unity, which plays the clip.
		/// </summary>
		public void Play() { }
	}

	public class Animator : Behaviour { }
}
