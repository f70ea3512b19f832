// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts and the
// start call. Objects, components and the transform hierarchy are plain objects; nothing is drawn.
// PlayerLoop is the engine's part of running a scene: Awake on load, Start before the first
// Update, Update every frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		private string objName;
		public virtual string name { get { return objName; } set { objName = value; } }
	}

	public class GameObject : Object {
		private readonly List<Component> components = new List<Component>();
		private bool active = true;
		public Transform transform { get; private set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string name, bool rect = false) {
			this.name = name;
			transform = rect ? new RectTransform() : new Transform();
			Attach(transform);
		}

		public void SetActive(bool value) { active = value; }

		public T GetComponent<T>() where T : class {
			foreach (Component c in components) {
				if (c is T t) return t;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Attach(c);
			return c;
		}

		private void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b) PlayerLoop.behaviours.Add(b);
			// The first camera attached becomes Camera.main and stays so until PlayerLoop.Clear,
			// unlike Unity, which finds the enabled camera tagged MainCamera.
			if (c is Camera cam && Camera.main == null) Camera.main = cam;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		public static void print(object message) { Debug.Log(message); }
	}

	/// <summary>The host's part of the player loop.</summary>
	public static class PlayerLoop {
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

		/// <summary>Forgets the previous scene and the engine's global state.</summary>
		public static void Clear() {
			behaviours.Clear();
			Camera.main = null;
			Time.timeScale = 1f;
			Input.Reset();
			Application.quitRequested = false;
		}

		/// <summary>Loads the scene: Awake for the behaviours of active objects.</summary>
		public static void Load() {
			foreach (MonoBehaviour b in behaviours.ToList()) {
				if (b.gameObject.activeInHierarchy) Awake(b);
			}
		}

		/// <summary>One frame: Start where it is due, then Update.</summary>
		public static void Frame() {
			List<MonoBehaviour> live = behaviours.Where(b => b.enabled && b.gameObject.activeInHierarchy).ToList();
			foreach (MonoBehaviour b in live) {
				Awake(b);
				if (!b.started) {
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (MonoBehaviour b in live) {
				if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
			}
			Input.keysUp.Clear();
		}

		private static void Awake(MonoBehaviour b) {
			if (b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
		}

		private static void Call(MonoBehaviour b, string method) {
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null) {
				try {
					m.Invoke(b, null);
				} catch (TargetInvocationException e) {
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}
	}

	public class Transform : Component {
		public Transform parent { get; private set; }
		private readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		public Vector3 localEulerAngles;

		/// <summary>
		/// World position here is only the sum of parent offsets, ignoring parent rotation and
		/// scale, unlike Unity, where both apply to children.
		/// </summary>
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform p) {
			Vector3 world = position;
			if (parent != null) parent.children.Remove(this);
			parent = p;
			if (p != null) p.children.Add(this);
			position = world;
		}

		/// <summary>
		/// Angles are just added and never wrapped, unlike Unity, where localEulerAngles reads back
		/// between 0 and 360 degrees.
		/// </summary>
		public void Rotate(float x, float y, float z) {
			localEulerAngles = localEulerAngles + new Vector3(x, y, z);
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
	}

	public class Camera : Behaviour {
		public static Camera main { get; internal set; }
		public float orthographicSize = 5f;
	}

	public class Canvas : Behaviour { }

	public class Sprite : Object {
		public Bounds bounds;
		/// <summary>A blank sprite of the given size (the art is missing).</summary>
		public Sprite(string name, float width, float height) {
			this.name = name;
			bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0f));
		}
	}

	public struct Bounds {
		public Vector3 center;
		public Vector3 size;
		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			this.size = size;
		}
		public Vector3 min { get { return center - size * 0.5f; } }
		public Vector3 max { get { return center + size * 0.5f; } }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		/// <summary>
		/// The box is the sprite's size centred on the transform, ignoring scale, rotation and
		/// pivot, unlike Unity, whose renderer bounds follow the transformed sprite.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, sprite.bounds.size); } }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#})", x, y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDelta) {
			Vector3 d = target - current;
			float len = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
			return len <= maxDelta || len == 0f ? target : current + d * (maxDelta / len);
		}
		public override string ToString() { return ((Vector2)this).ToString(); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
	}

	public static class Mathf {
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static float MoveTowards(float current, float target, float maxDelta) {
			return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
		}
	}

	public static class Random {
		private static System.Random rnd = new System.Random();
		public static void InitState(int seed) { rnd = new System.Random(seed); }
		/// <summary>Whole numbers from min up to, not including, max.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rnd.Next(min, max); }
		/// <summary>Any number from min to max, both included.</summary>
		public static float Range(float min, float max) { return min + (float)rnd.NextDouble() * (max - min); }
	}

	public static class Time {
		/// <summary>The host's frame time, before the time scale.</summary>
		public static float frameTime = 1f / 60f;
		public static float timeScale = 1f;
		/// <summary>
		/// Every frame lasts the same frameTime, 1/60 s unless the host changes it, unlike Unity,
		/// where deltaTime is the measured time of the last frame.
		/// </summary>
		public static float deltaTime { get { return frameTime * timeScale; } }
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		public static Vector3 acceleration;
		public static Vector3 mousePosition;
		private static bool mouseDown;

		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }

		/// <summary>Set by the host: the key is released during the next frame.</summary>
		public static void ReleaseKey(KeyCode key) { keysUp.Add(key); }
		/// <summary>Set by the host: the finger is down at x, or lifted.</summary>
		public static void Touch(bool down, float x) {
			mouseDown = down;
			mousePosition = new Vector3(x, 0f, 0f);
		}
		internal static void Reset() {
			keysUp.Clear();
			acceleration = Vector3.zero;
			Touch(false, 0f);
		}
	}

	public static class Application {
		public static int targetFrameRate;
		/// <summary>Read by the host, which ends the program.</summary>
		public static bool quitRequested;
		/// <summary>
		/// Quit only raises a flag for the host, unlike Unity, where it closes the player.
		/// </summary>
		public static void Quit() { quitRequested = true; }
		public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine("log: " + message); }
	}

	public static class Screen {
		public static int width = 1080;
		public static int height = 1920;
	}

	public struct Keyframe {
		public float time, value;
		public Keyframe(float time, float value) {
			this.time = time;
			this.value = value;
		}
	}

	public class AnimationCurve {
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		/// <summary>Linear between keyframes, flat outside them.</summary>
		public float Evaluate(float time) {
			// Keys are joined by straight lines, unlike Unity, which interpolates with each key's
			// tangents; keys (0,0) and (1,2) give 1 at time 0.5 here.
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++) {
				if (time <= keys[i].time) {
					float t = (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
					return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * t;
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, mute;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public class Animator : Behaviour {
		public string state;
		public bool playing;
		public void Play(string stateName, int layer, float normalizedTime) {
			state = stateName;
			playing = true;
		}
		public void StopPlayback() { playing = false; }
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	/// <summary>Kept in a file, so what is saved survives a restart.</summary>
	public static class PlayerPrefs {
		/// <summary>
		/// Values go to the file at path as tab-separated, escaped pairs and reach it only on Save,
		/// unlike Unity, which keeps them in platform storage and also writes them when the app
		/// quits.
		/// </summary>
		public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		private static Dictionary<string, string> data;

		private static Dictionary<string, string> Data() {
			if (data == null) {
				data = new Dictionary<string, string>();
				if (File.Exists(path)) {
					foreach (string line in File.ReadAllLines(path)) {
						int tab = line.IndexOf('\t');
						if (tab > 0) data[line.Substring(0, tab)] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				}
			}
			return data;
		}

		/// <summary>Reads the file again at the next call (a new start).</summary>
		public static void Reload() { data = null; }
		public static string GetString(string key, string defaultValue) {
			string v;
			return Data().TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetString(string key, string value) { Data()[key] = value; }
		public static void Save() {
			File.WriteAllLines(path, Data().Select(p => p.Key + "\t" + Uri.EscapeDataString(p.Value)));
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpaceAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute {
		public TooltipAttribute(string tooltip) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute {
		public RangeAttribute(float min, float max) { }
	}
}
