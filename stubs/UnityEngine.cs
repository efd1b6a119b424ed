// Stand-in for the Unity engine (namespace UnityEngine), not the engine itself: only the members
// that the game calls. There is no renderer, sound or vibration device. Objects, components,
// activation, coroutines, game time and PlayerPrefs work for real, and Engine.run plays the frames
// that the engine's own loop would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// A copy of the GameObject with copies of its components and children, named
		/// "&lt;name&gt;(Clone)", standing where the original stands, with no parent.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			return ((GameObject)original).copy(null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = ((GameObject)original).copy(null);
			clone.transform.position = position;
			return clone;
		}

		/// <summary>
		/// A GameObject leaves its parent and the frame loop; a component leaves its object.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject)
				((GameObject)obj).destroy();
			else if (obj is Component)
				((Component)obj).gameObject.components.Remove((Component)obj);
		}

		public static void Destroy(Object obj, float seconds)
		{
			if (obj != null)
				Engine.destroyLater(obj, seconds);
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool destroyed;

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get; private set; }

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// When the object's state in the hierarchy changes, its enabled behaviours and those of its
		/// children hear OnEnable or OnDisable, and the coroutines of those that went inactive stop.
		/// </summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy)
				activated(value ? "OnEnable" : "OnDisable");
		}

		void activated(string message)
		{
			foreach (Component component in components.ToArray()) {
				Behaviour behaviour = component as Behaviour;
				if (behaviour != null && behaviour.enabled)
					Engine.send(behaviour, message);
				if (component is MonoBehaviour && message == "OnDisable")
					Engine.stopAll((MonoBehaviour)component);
			}
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeSelf)
					child.gameObject.activated(message);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in components)
				if (component is T)
					return (T)component;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		/// <summary>
		/// Calls the method of that name, public or not, on each of the object's behaviours.
		/// </summary>
		public void SendMessage(string methodName)
		{
			bool received = false;
			foreach (Component component in components.ToArray())
				if (component is MonoBehaviour)
					received |= Engine.send((MonoBehaviour)component, methodName);
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal GameObject copy(Transform parent)
		{
			GameObject clone = new GameObject(parent == null ? name + "(Clone)" : name);
			clone.activeSelf = activeSelf;
			clone.transform.attach(parent);
			clone.transform.localPosition = parent == null ? transform.position : transform.localPosition;
			clone.transform.localScale = transform.localScale;
			clone.transform.eulerAngles = transform.eulerAngles;
			foreach (Component component in components) {
				if (component is Transform)
					continue;
				Component copy = component.copy();
				copy.gameObject = clone;
				clone.components.Add(copy);
			}
			foreach (Transform child in transform.children)
				child.gameObject.copy(clone.transform);
			return clone;
		}

		internal void destroy()
		{
			transform.attach(null);
			forget();
		}

		void forget()
		{
			destroyed = true;
			Engine.objects.Remove(this);
			foreach (Transform child in transform.children)
				child.gameObject.forget();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// The copy that Instantiate gives a clone; a component with lists of its own copies them.
		/// </summary>
		protected internal virtual Component copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Runs the coroutine at once up to its first yield.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.start(this, routine, null);
		}

		/// <summary>
		/// Starts the IEnumerator method of that name, public or not.
		/// </summary>
		public Coroutine StartCoroutine(string methodName)
		{
			return Engine.start(this, (IEnumerator)Engine.method(GetType(), methodName).Invoke(this, null), methodName);
		}

		/// <summary>
		/// Stops only the coroutines that were started by that name.
		/// </summary>
		public void StopCoroutine(string methodName)
		{
			Engine.stop(this, methodName);
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition, eulerAngles;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>
		/// The parent's position plus the local one: nothing here rotates or scales a child.
		/// </summary>
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>
		/// Setting it keeps the world position.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				attach(value);
				position = world;
			}
		}

		internal void attach(Transform value)
		{
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
		}

		/// <summary>
		/// A direct child by name, active or not, else null.
		/// </summary>
		public Transform FindChild(string childName)
		{
			foreach (Transform child in children)
				if (child.name == childName)
					return child;
			return null;
		}

		public Transform Find(string childName)
		{
			return FindChild(childName);
		}

		public IEnumerator GetEnumerator()
		{
			return children.GetEnumerator();
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity;
	}

	public static class Mathf
	{
		public static float Sqrt(float f)
		{
			return (float)Math.Sqrt(f);
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		/// <summary>
		/// An int from min up to max, max excluded.
		/// </summary>
		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}

		public static int RandomRange(int min, int max)
		{
			return Range(min, max);
		}
	}

	public static class Debug
	{
		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.now; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	/// <summary>
	/// Saved in a text file, so that what is saved lasts between runs as on a device: the file that
	/// the environment variable PLAYERPREFS names, else playerprefs.txt in the working folder.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string path()
		{
			return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
		}

		static Dictionary<string, string> load()
		{
			if (values == null) {
				values = new Dictionary<string, string>();
				if (File.Exists(path()))
					foreach (string line in File.ReadAllLines(path())) {
						string[] pair = line.Split('\t');
						values[pair[0]] = pair[1];
					}
			}
			return values;
		}

		static void save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
				lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(path(), lines);
		}

		public static int GetInt(string key)
		{
			int value;
			return int.TryParse(GetString(key), out value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, "" + value);
		}

		public static string GetString(string key)
		{
			string value;
			return load().TryGetValue(key, out value) ? value : "";
		}

		public static void SetString(string key, string value)
		{
			load()[key] = value;
			save();
		}

		public static void DeleteAll()
		{
			load().Clear();
			save();
		}
	}

	/// <summary>
	/// No other scene exists here: LoadLevel records the scene asked for, -1 while none is.
	/// </summary>
	public static class Application
	{
		public static int loadedLevel = -1;

		public static void LoadLevel(int index)
		{
			loadedLevel = index;
		}
	}

	/// <summary>
	/// No device: vibrating does nothing.
	/// </summary>
	public static class Handheld
	{
		public static void Vibrate()
		{
		}
	}

	public class AudioClip : Object
	{
	}

	/// <summary>
	/// No sound device: a source keeps whether it plays, and a clip played at a point is not heard.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}
	}

	/// <summary>
	/// Keeps its parameters for the host to show; they go back to false when the object goes
	/// inactive, as an animator's do.
	/// </summary>
	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			bool value;
			return bools.TryGetValue(name, out value) && value;
		}

		void OnDisable()
		{
			bools.Clear();
		}
	}

	/// <summary>
	/// Resumes once that much scaled game time has passed, and never before the next frame.
	/// </summary>
	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspectorAttribute : Attribute
	{
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal int frame;
		internal double resumeAt;
	}

	/// <summary>
	/// The engine's own part: the objects in the scene, the frame loop, coroutines and delayed
	/// destroys.
	/// </summary>
	public static class Engine
	{
		public const float frameTime = 0.02f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static double now;
		static int frame;
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>
		/// Empties the scene and sets game time back to 0, for a new start.
		/// </summary>
		public static void reset()
		{
			objects.Clear();
			coroutines.Clear();
			destroys.Clear();
			now = 0;
			frame = 0;
			Time.timeScale = 1;
			Application.loadedLevel = -1;
		}

		/// <summary>
		/// Runs frames of 0.02 s for that long. Each frame game time advances by 0.02 x timeScale;
		/// FixedUpdate (not while timeScale is 0) and Update run on the active, enabled behaviours,
		/// then the coroutines whose wait is over resume, then the destroys that are due happen.
		/// </summary>
		public static void run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / frameTime); n > 0; n--) {
				frame++;
				Time.deltaTime = frameTime * Time.timeScale;
				now += Time.deltaTime;
				if (Time.timeScale > 0)
					update("FixedUpdate");
				update("Update");
				foreach (Coroutine coroutine in coroutines.ToArray())
					if (frame > coroutine.frame && now >= coroutine.resumeAt - 1e-6 && coroutines.Contains(coroutine))
						step(coroutine);
				foreach (KeyValuePair<Object, double> due in destroys.ToArray())
					if (now >= due.Value - 1e-6) {
						destroys.Remove(due);
						Object.Destroy(due.Key);
					}
			}
		}

		static void update(string message)
		{
			foreach (GameObject gameObject in objects.ToArray())
				foreach (Component component in gameObject.components.ToArray())
					if (component is Behaviour && ((Behaviour)component).enabled && gameObject.activeInHierarchy)
						send((Behaviour)component, message);
		}

		internal static MethodInfo method(Type type, string name)
		{
			MethodInfo found;
			string key = type.FullName + "." + name;
			if (!methods.TryGetValue(key, out found)) {
				found = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				methods[key] = found;
			}
			return found;
		}

		/// <summary>
		/// Calls the target's method of that name, if it has one; an exception leaves unwrapped.
		/// </summary>
		internal static bool send(object target, string name)
		{
			MethodInfo found = method(target.GetType(), name);
			if (found != null)
				found.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
			return found != null;
		}

		internal static Coroutine start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine coroutine = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(coroutine);
			step(coroutine);
			return coroutine;
		}

		static void step(Coroutine coroutine)
		{
			if (!coroutine.routine.MoveNext()) {
				coroutines.Remove(coroutine);
				return;
			}
			WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
			coroutine.frame = frame;
			coroutine.resumeAt = now + (wait == null ? 0 : wait.seconds);
		}

		internal static void stop(MonoBehaviour owner, string name)
		{
			coroutines.RemoveAll(coroutine => coroutine.owner == owner && coroutine.name == name);
		}

		internal static void stopAll(MonoBehaviour owner)
		{
			coroutines.RemoveAll(coroutine => coroutine.owner == owner);
		}

		internal static void destroyLater(Object obj, double seconds)
		{
			destroys.Add(new KeyValuePair<Object, double>(obj, now + seconds));
		}
	}
}
