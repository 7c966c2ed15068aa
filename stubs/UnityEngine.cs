// Stands in for the Unity engine: a plain scene graph, frame loop, scaled time, invokes and
// coroutines, scenes loaded at the end of the frame, PlayerPrefs and Resources, with only the
// members that the game's scripts call. No physics, rendering or sound: what a device would do is
// one line on the console. Engine holds what only the stand-in has: the build order and the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		/// <summary>
		/// Only null counts as false here; in Unity a destroyed object also converts to false.
		/// </summary>
		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null); }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly Transform transform;
		readonly List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only sets the flag; Unity's SetActive would also call OnEnable or OnDisable on the
		/// object's scripts.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }
		public T AddComponent<T> () where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add (c);
			return c;
		}
		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		public T GetComponentInParent<T> () {
			for (Transform t = transform; t != null; t = t.parent)
				if (t.GetComponent<T> () != null) return t.GetComponent<T> ();
			return default (T);
		}
		// Calls the method on each of the object's behaviours that has it, as the engine does for
		// its messages.
		public void SendMessage (string methodName, object value = null) {
			foreach (MonoBehaviour b in behaviours.ToList ()) Engine.Call (b, methodName, value);
		}
		public static GameObject Find (string name) { return Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy); }
		public static GameObject FindGameObjectWithTag (string tag) { return Engine.objects.FirstOrDefault (o => o.tag == tag && o.activeInHierarchy); }
		internal IEnumerable<MonoBehaviour> behaviours { get { return components.OfType<MonoBehaviour> (); } }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public class Transform : Component {
		public Transform parent { get; private set; }
		readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 eulerAngles;
		// Parents move their children; rotation plays no part in positions here.
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
		public Transform GetChild (int index) { return children [index]; }
		public void SetParent (Transform p) {
			parent?.children.Remove (this);
			parent = p;
			p?.children.Add (this);
		}
		/// <summary>
		/// Adds to the Euler angles; Unity rotates about local axes, and its angles can wrap.
		/// </summary>
		public void Rotate (Vector3 eulers) { eulerAngles = eulerAngles + eulers; }
		public void LookAt (Transform target) {
			Vector3 d = target.position - position;
			eulerAngles = new Vector3 (-MathF.Atan2 (d.y, MathF.Sqrt (d.x * d.x + d.z * d.z)) * 180 / MathF.PI, MathF.Atan2 (d.x, d.z) * 180 / MathF.PI, 0);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.routines.Add (new Engine.Routine { owner = this, method = methodName, wait = time, rate = repeatRate });
		}
		public void CancelInvoke (string methodName) {
			Engine.routines.RemoveAll (r => r.owner == this && r.method == methodName);
		}
		// Runs the routine to its first yield now, and on from there each frame after Update.
		public void StartCoroutine (IEnumerator routine) {
			Engine.Routine r = new Engine.Routine { owner = this, routine = routine };
			if (r.Resume ()) Engine.routines.Add (r);
		}
		public void StartCoroutine (string methodName) { StartCoroutine ((IEnumerator)Engine.Call (this, methodName, null)); }
	}

	public class WaitForSeconds {
		public readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Engine {
		// One frame of the stand-in is this many seconds of unscaled time.
		public const float frameTime = 0.1f;
		public static readonly List<(string name, Action build)> buildOrder = new List<(string, Action)> ();
		public static int loadedLevel;
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Routine> routines = new List<Routine> ();
		internal static int? nextLevel;

		// Ends the scene that is up with its invokes and coroutines and builds the one at index.
		public static void Load (int index) {
			objects = new List<GameObject> ();
			routines = new List<Routine> ();
			loadedLevel = index;
			buildOrder [index].build ();
		}
		internal static int IndexOf (string scene) { return buildOrder.FindIndex (s => s.name == scene); }

		// Start for behaviours new to the frame, FixedUpdate while time runs, Update, then invokes
		// and coroutines; a scene load asked for in the frame takes effect at its end.
		public static void Frame () {
			// Every frame has the same length here, unlike Unity, where deltaTime varies from
			// frame to frame.
			Time.deltaTime = frameTime * Time.timeScale;
			List<Routine> due = routines.ToList ();
			List<MonoBehaviour> live = objects.Where (o => o.activeInHierarchy).SelectMany (o => o.behaviours).Where (b => b.enabled).ToList ();
			foreach (MonoBehaviour b in live.Where (b => !b.started).ToList ()) {
				b.started = true;
				Call (b, "Start", null);
			}
			// FixedUpdate runs once per frame here; Unity runs it on its own fixed step, which can
			// be zero or several times a frame.
			if (Time.timeScale > 0) Send (live, "FixedUpdate");
			Send (live, "Update");
			foreach (Routine r in due) if (routines.Contains (r)) r.Step ();
			if (nextLevel is int level) {
				nextLevel = null;
				Load (level);
			}
		}
		static void Send (List<MonoBehaviour> live, string message) {
			foreach (MonoBehaviour b in live) if (b.enabled && b.gameObject.activeInHierarchy) Call (b, message, null);
		}
		// Runs frames for up to seconds of unscaled time, or until done says so; tells whether it did.
		public static bool Run (float seconds, Func<bool> done = null) {
			for (int frames = (int)MathF.Round (seconds / frameTime); frames > 0; frames--) {
				if (done != null && done ()) return true;
				Frame ();
			}
			return done == null || done ();
		}
		internal static object Call (object target, string methodName, object value) {
			MethodInfo m = target.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return null;
			return m.Invoke (target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters ().Length == 0 ? null : new[] { value }, null);
		}

		internal class Routine {
			public MonoBehaviour owner;
			public string method;
			public IEnumerator routine;
			public float wait, rate;
			public void Step () {
				if ((wait -= Time.deltaTime) > 0) return;
				if (routine == null) {
					wait += rate;
					Call (owner, method, null);
				} else if (!Resume ()) routines.Remove (this);
			}
			public bool Resume () {
				if (!routine.MoveNext ()) return false;
				wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
				return true;
			}
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Application {
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static void LoadLevel (int index) { Engine.nextLevel = index; }
		public static void LoadLevel (string name) { Engine.nextLevel = Engine.IndexOf (name); }
		/// <summary>
		/// Prints the link and opens nothing, unlike Unity.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine ("OpenURL " + url); }
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object> ();
		public static int GetInt (string key) { return prefs.TryGetValue (key, out object v) && v is int i ? i : 0; }
		public static void SetInt (string key, int value) { prefs [key] = value; }
		public static string GetString (string key) { return prefs.TryGetValue (key, out object v) && v is string s ? s : ""; }
		public static void SetString (string key, string value) { prefs [key] = value; }
		public static void DeleteAll () { prefs.Clear (); }
	}

	public static class Resources {
		// Finds path.png under Resources/ beside the program.
		public static T Load<T> (string path) where T : Object, new() {
			// Loads no asset: it only checks for a png file and returns an empty object named
			// after it.
			return File.Exists (Path.Combine (AppContext.BaseDirectory, "Resources", path + ".png")) ? new T { name = Path.GetFileName (path) } : null;
		}
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class Mathf {
		public static float Round (float f) { return MathF.Round (f); }
	}

	public record struct Vector3 (float x, float y, float z) {
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
		public float magnitude { get { return MathF.Sqrt (x * x + y * y + z * z); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			return d.magnitude <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / d.magnitude);
		}
	}

	public record struct Color (float r, float g, float b, float a) {
		public static Color red { get { return new Color (1, 0, 0, 1); } }
		public static Color green { get { return new Color (0, 1, 0, 1); } }
		public static Color yellow { get { return new Color (1, 0.92f, 0.016f, 1); } }
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Material { public Color color; }
	public class Renderer : Component { public Material material = new Material (); }
	public class Rigidbody : Component { public bool isKinematic; }
	public class Collider : Component { }
	public class Animation : Behaviour {
		/// <summary>
		/// Plays nothing, unlike Unity's Animation.
		/// </summary>
		public void CrossFade (string animation) { }
	}
	public class AudioSource : Behaviour {
		public void PlayOneShot (AudioClip clip) { Console.WriteLine ("PlayOneShot " + clip.name); }
	}
	public class Camera : Behaviour {
		/// <summary>
		/// Does not check that the camera is enabled, unlike Unity's Camera.main.
		/// </summary>
		public static Camera main { get { return GameObject.FindGameObjectWithTag ("MainCamera")?.GetComponent<Camera> (); } }
	}
}

namespace UnityEngine.UI {
	/// <summary>
	/// value is a plain field, not clamped to a range and raising no change event as Unity's Slider
	/// does.
	/// </summary>
	public class Slider : MonoBehaviour { public float value; }
	public class Image : MonoBehaviour { public Sprite sprite; }
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene (string sceneName) { Application.LoadLevel (sceneName); }
	}
}
