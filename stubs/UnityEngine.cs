// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): only the members that the game's
// scripts and the example call, and a small frame loop (Engine.Frame). Not the engine itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum KeyCode { Escape }

	public class Object
	{
		public string name;

		public static GameObject Instantiate (GameObject original)
		{
			// The copy keeps the original's name, always starts active and gets no children.
			// Unity's clone instead gets "(Clone)" added to its name and keeps the original's
			// active state and children. Fields are copied memberwise, so references still point
			// at the original's objects, whereas Unity repoints references inside the cloned
			// hierarchy to the clones.
			GameObject copy = new GameObject (original.name) { tag = original.tag };
			copy.transform.position = original.transform.position;
			foreach (Component c in original.components.Where (c => !(c is Transform)))
				copy.components.Add (c.CopyTo (copy));
			return copy;
		}

		public static void Destroy (GameObject obj, float t = 0f)
		{
			obj.dieAt = Time.time + t;
		}

		public static Object FindObjectOfType (Type type)
		{
			return Engine.objects.Where (o => o.activeSelf).SelectMany (o => o.components).FirstOrDefault (type.IsInstanceOfType);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		internal float dieAt = float.PositiveInfinity;
		bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeSelf { get { return active; } }
		public void SetActive (bool value) { active = value; }
		public bool CompareTag (string value) { return tag == value; }
		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		public T AddComponent<T> () where T : Component, new ()
		{
			T c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public static GameObject[] FindGameObjectsWithTag (string value)
		{
			// A tag that was never defined gives an empty array here, where Unity throws.
			return Engine.objects.Where (o => o.activeSelf && o.tag == value).ToArray ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }

		internal Component CopyTo (GameObject owner)
		{
			Component c = (Component) MemberwiseClone ();
			c.gameObject = owner;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print (object message) { Console.WriteLine (message); }
		public void StartCoroutine (IEnumerator routine) { Engine.Resume (routine); }
	}

	public class Transform : Component
	{
		public Vector3 position, eulerAngles;
		public Transform parent;

		public void Rotate (Vector3 eulers)
		{
			// Adds the angles axis by axis, whereas Unity composes a rotation. The two agree only
			// for a turn about a single axis.
			Vector3 e = eulerAngles + eulers;
			eulerAngles = new Vector3 (e.x % 360, e.y % 360, e.z % 360);
		}

		public void LookAt (Transform target)
		{
			Vector3 d = target.position - position;
			double yaw = Math.Atan2 (d.x, d.z), pitch = -Math.Atan2 (d.y, Math.Sqrt (d.x * d.x + d.z * d.z));
			eulerAngles = new Vector3 ((float)(pitch * 180 / Math.PI + 360) % 360, (float)(yaw * 180 / Math.PI + 360) % 360, 0);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float f) { return new Vector3 (a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator * (float f, Vector3 a) { return a * f; }
		public static float Distance (Vector3 a, Vector3 b) { return (float)Math.Sqrt ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z)); }

		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float d = Distance (current, target);
			return d <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / d);
		}

		// A critically damped spring that reaches the target in about smoothTime seconds.
		public static Vector3 SmoothDamp (Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			float omega = 2f / smoothTime, k = omega * Time.deltaTime;
			float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
			Vector3 change = current - target, temp = (currentVelocity + omega * change) * Time.deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * decay;
			return target + (change + temp) * decay;
		}

		public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public static class Mathf
	{
		public static float Abs (float f) { return Math.Abs (f); }
		public static float Sign (float f) { return f >= 0 ? 1f : -1f; }
	}

	public static class Random
	{
		static System.Random rng = new System.Random ();
		public static float Range (float min, float max) { return min + (max - min) * rng.Next (1000001) / 1000000f; }
		public static int Range (int min, int max) { return max <= min ? min : rng.Next (min, max); }
	}

	public static class Time
	{
		public static float timeScale = 1f, deltaTime, time;
	}

	public static class Input
	{
		public static bool GetKeyDown (KeyCode key) { return Engine.keys.Contains (key); }
	}

	// Kept as key=value lines in a file of the working folder, so the bests outlive the program.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs = File.Exists (file) ? File.ReadAllLines (file).Select (l => l.Split ('=')).ToDictionary (p => p[0], p => int.Parse (p[1])) : new Dictionary<string, int> ();

		public static bool HasKey (string key) { return prefs.ContainsKey (key); }
		public static int GetInt (string key) { return prefs.GetValueOrDefault (key); }
		public static void SetInt (string key, int value) { prefs[key] = value; Save (); }
		public static void DeleteAll () { prefs.Clear (); Save (); }
		static void Save () { File.WriteAllLines (file, prefs.Select (p => p.Key + "=" + p.Value)); }
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public string state = "stopped";
		public bool isPlaying { get { return state == "playing"; } }
		public void Play () { state = "playing"; }
		public void Pause () { if (isPlaying) state = "paused"; }
		public void Stop () { state = "stopped"; }

		public void PlayOneShot (AudioClip clip)
		{
			if (!mute && !AudioListener.pause)
				Console.WriteLine ("sound: " + clip.name);
		}
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}

	// radius is the stand-in's own: a contact is two centres closer than the sum of the radii.
	public class Collider : Behaviour
	{
		public bool isTrigger;
		public float radius = 1f;
	}

	public class MeshCollider : Collider
	{
	}

	public class MeshRenderer : Behaviour
	{
	}

	public static class Application
	{
		public static List<Action> levels = new List<Action> ();
		public static int loadedLevel;
		public static bool quit;

		public static void LoadLevel (int index)
		{
			// The new scene is built and started at once inside this call, unlike Unity, where the
			// loaded scene takes over only in the next frame.
			Engine.Clear ();
			loadedLevel = index;
			levels[index] ();
			Engine.Begin ();
		}

		public static void Quit () { quit = true; }
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	// The host's frame loop: Start, Update, coroutines, trigger contacts, then due destroys.
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject> ();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour> ();
		static List<(IEnumerator routine, float until, int frame)> routines = new List<(IEnumerator, float, int)> ();
		static HashSet<(Collider trigger, Collider other)> contacts = new HashSet<(Collider, Collider)> ();
		static int frame;

		internal static void Clear ()
		{
			objects.Clear ();
			routines.Clear ();
			contacts.Clear ();
		}

		internal static void Resume (IEnumerator routine)
		{
			if (routine.MoveNext ())
				routines.Add ((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f), frame));
		}

		static IEnumerable<T> Live<T> (IEnumerable<GameObject> from) where T : Behaviour
		{
			return from.Where (o => o.activeSelf).SelectMany (o => o.components.OfType<T> ()).Where (b => b.enabled);
		}

		static void Send (GameObject to, string message, params object[] args)
		{
			foreach (MonoBehaviour b in to.components.OfType<MonoBehaviour> ().ToArray ())
				Send (b, message, args);
		}

		static void Send (MonoBehaviour b, string message, params object[] args)
		{
			b.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (b, args);
		}

		// Start, once, for each enabled behaviour of an active object, the new ones they make included.
		internal static void Begin ()
		{
			for (int i = 0; i < objects.Count; i++)
				foreach (MonoBehaviour b in Live<MonoBehaviour> (new[] { objects[i] }).ToArray ())
					if (started.Add (b))
						Send (b, "Start");
		}

		public static void Frame (float dt, params KeyCode[] down)
		{
			frame++;
			keys = new HashSet<KeyCode> (down);
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Begin ();
			foreach (MonoBehaviour b in Live<MonoBehaviour> (objects).ToArray ())
				if (b.enabled && b.gameObject.activeSelf)
					Send (b, "Update");
			foreach (var r in routines.ToArray ())
				if (r.frame < frame && Time.time >= r.until && routines.Remove (r))
					Resume (r.routine);
			Collider[] colliders = Live<Collider> (objects).ToArray ();
			var now = new HashSet<(Collider trigger, Collider other)> (from a in colliders from b in colliders
				where a.isTrigger && !b.isTrigger && Vector3.Distance (a.transform.position, b.transform.position) < a.radius + b.radius select (a, b));
			foreach (var c in contacts.Where (c => !now.Contains (c)).ToArray ())
				Touch (c, "OnTriggerExit");
			foreach (var c in now) {
				if (!contacts.Contains (c))
					Touch (c, "OnTriggerEnter");
				Touch (c, "OnTriggerStay");
			}
			contacts = now;
			objects.RemoveAll (o => o.dieAt <= Time.time);
			keys.Clear ();
		}

		static void Touch ((Collider trigger, Collider other) c, string message)
		{
			Send (c.trigger.gameObject, message, c.other);
			Send (c.other.gameObject, message, c.trigger);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}
}
