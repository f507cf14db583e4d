// Stand-in for the Unity engine, not Unity itself: only the members the game scripts call, with no
// physics and no rendering. A host program (example/) builds the scene and calls the script messages.
// Transforms turn about the vertical axis only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		bool destroyed;

		/// <summary>
		/// Takes effect at once here, dropping the object from the scene list and marking its
		/// components; Unity destroys objects only after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			obj.destroyed = true;
			if (obj is GameObject go)
			{
				GameObject.all.Remove(go);
				foreach (Component c in go.components) c.destroyed = true;
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] found = FindObjectsOfType<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in GameObject.all)
			{
				if (!includeInactive && !go.activeSelf) continue;
				if (go is T t) found.Add(t);
				foreach (Component c in go.components) if (c is T tc) found.Add(tc);
			}
			return found.ToArray();
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return base.Equals(other); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
			transform = AddComponent<Transform>();
		}

		public void SetActive(bool value) { activeSelf = value; }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.name = name;
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t) return t;
			return default(T);
		}

		public static GameObject Find(string name)
		{
			return all.Find(go => go.activeSelf && go.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return all.FindAll(go => go.activeSelf && go.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component { public bool enabled = true; }
	public class MonoBehaviour : Behaviour { }

	public class Transform : Component
	{
		/// <summary>
		/// Assigning parent here keeps localPosition, so the world position can jump; Unity's
		/// parent setter keeps the world position instead.
		/// </summary>
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion rotation;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.Direction(localPosition); }
			set { localPosition = parent == null ? value : parent.Direction(value - parent.position, -1); }
		}
		public Vector3 forward { get { return Direction(new Vector3(0, 0, 1)); } }

		// Moves in the transform's own space, as Unity's Translate does by default.
		public void Translate(Vector3 translation) { position = position + Direction(translation); }
		public void Rotate(Vector3 eulers) { rotation.eulerAngles = rotation.eulerAngles + eulers; }

		Vector3 Direction(Vector3 v, int turn = 1)
		{
			double yaw = turn * rotation.eulerAngles.y * Math.PI / 180;
			float sin = (float)Math.Sin(yaw), cos = (float)Math.Cos(yaw);
			return new Vector3(v.x * cos + v.z * sin, v.y, v.z * cos - v.x * sin);
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object other) { return other is Vector3 v && this == v; }
		public override int GetHashCode() { return (x, y, z).GetHashCode(); }
		public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")"; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	// Holds the rotation as Euler angles in degrees.
	public struct Quaternion { public Vector3 eulerAngles; }

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Time
	{
		/// <summary>
		/// Fixed here and not scaled by timeScale, where Unity measures each frame and applies
		/// timeScale.
		/// </summary>
		public static float deltaTime = 0.02f;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
	}

	// Kept as key=value lines in PlayerPrefs.txt in the working folder.
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs()
		{
			if (prefs == null)
			{
				prefs = new Dictionary<string, int>();
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						string[] kv = line.Split('=');
						if (kv.Length == 2 && int.TryParse(kv[1], out int value)) prefs[kv[0]] = value;
					}
			}
			return prefs;
		}

		public static bool HasKey(string key) { return Prefs().ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return Prefs().TryGetValue(key, out int value) ? value : defaultValue; }

		/// <summary>
		/// Rewrites the whole file on every call, where Unity keeps changes in memory until Save or
		/// quit.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Prefs()[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> kv in prefs) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(file, lines);
		}

		public static void DeleteAll()
		{
			prefs = new Dictionary<string, int>();
			File.Delete(file);
		}
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Nothing here moves the body by velocity or gravity, where Unity's physics step would.
		/// </summary>
		public Vector3 velocity;
		public bool useGravity;
	}

	public class AnimationClip : Object { }
	public class AnimationState { public string name; public float speed = 1f; }

	// Keeps which clip plays; draws nothing.
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		string playing;

		public void AddClip(AnimationClip clip, string newName) { states.Add(new AnimationState { name = newName }); }
		public void Play(string animation) { playing = animation; }
		public void CrossFade(string animation) { playing = animation; }
		public bool IsPlaying(string name) { return playing == name; }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
	}

	// Draws nothing, so its parameters go nowhere.
	public class Animator : Behaviour
	{
		public float speed = 1f;
		public void SetFloat(string name, float value) { }
	}

	public class AudioSource : Behaviour
	{
		public void Play() { Console.WriteLine("sound: " + name); }
	}

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { }
	public class GUITexture : Behaviour { public Color color; }
	public class ParticleSystem : Component { }
}
