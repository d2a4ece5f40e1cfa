// Stand-in for the Unity engine: the few engine classes that the game's code calls, and Engine,
// the frame loop that the engine itself would run (Awake and Start, coroutines, Invoke, tweens).
// It draws nothing; example/ builds the objects that a scene would hold and runs its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public IEnumerator body;
			public int frame;
			public float resumeTime;
		}

		class Invocation
		{
			public MonoBehaviour target;
			public string methodName;
			public float dueTime;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> fresh = new List<MonoBehaviour>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static int frame;
		static float time;

		/// <summary>
		/// Unloads everything, as a new run of the game starts with nothing; PlayerPrefs too.
		/// </summary>
		public static void Clear()
		{
			objects.Clear();
			fresh.Clear();
			routines.Clear();
			invocations.Clear();
			PlayerPrefs.values.Clear();
			frame = 0;
			time = 0;
		}

		/// <summary>
		/// Advances one frame of deltaTime seconds: Awake then Start on new behaviours, due Invoke
		/// calls, then the coroutines and tweens whose wait is over.
		/// </summary>
		public static void RunFrame(float deltaTime)
		{
			frame++;
			time += deltaTime;
			Time.deltaTime = deltaTime;

			MonoBehaviour[] starting = fresh.ToArray();
			fresh.Clear();
			foreach (MonoBehaviour behaviour in starting)
			{
				// Awake runs here, on the frame after AddComponent; Unity instead calls Awake
				// inside AddComponent on an active object.
				Call(behaviour, "Awake");
			}
			foreach (MonoBehaviour behaviour in starting)
			{
				Call(behaviour, "Start");
			}

			foreach (Invocation invocation in invocations.Where(i => i.dueTime <= time).ToArray())
			{
				invocations.Remove(invocation);
				Call(invocation.target, invocation.methodName);
			}

			foreach (Routine routine in routines.Where(r => r.frame < frame && r.resumeTime <= time).ToArray())
			{
				Step(routine);
			}
		}

		internal static void Add(MonoBehaviour behaviour)
		{
			fresh.Add(behaviour);
		}

		internal static void Invoke(MonoBehaviour target, string methodName, float delay)
		{
			invocations.Add(new Invocation { target = target, methodName = methodName, dueTime = time + delay });
		}

		internal static void StartRoutine(IEnumerator body)
		{
			Step(new Routine { body = body });
		}

		static void Call(MonoBehaviour target, string methodName)
		{
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(target, null);
		}

		static void Step(Routine routine)
		{
			if (!routine.body.MoveNext())
			{
				routines.Remove(routine);
				return;
			}
			if (!routines.Contains(routine))
			{
				routines.Add(routine);
			}
			routine.frame = frame;
			routine.resumeTime = routine.body.Current is WaitForSeconds wait ? time + wait.seconds : 0f;
		}
	}

	public class Object
	{
		/// <summary>
		/// Takes a GameObject out of the scene and off its parent.
		/// </summary>
		public static void Destroy(Object target)
		{
			// Only a GameObject can be destroyed in this stub, and it leaves its parent at once;
			// Unity accepts any Object and destroys it at the end of the frame.
			GameObject gameObject = (GameObject)target;
			gameObject.transform.SetParent(null);
			gameObject.SetActive(false);
			Engine.objects.Remove(gameObject);
		}
	}

	public class GameObject : Object
	{
		public string name;
		public string tag = "Untagged";
		public readonly Transform transform;
		readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf => active;

		public void SetActive(bool value)
		{
			// Only this flag changes, so coroutines keep running; in Unity, deactivating a
			// GameObject stops the coroutines of its behaviours.
			active = value;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				Engine.Add(behaviour);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// The first active GameObject with that tag, or null.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			// Any tag string is accepted here; Unity throws for a tag that is not defined.
			return Engine.objects.Find(o => o.tag == tag && o.active);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;
	}

	public class Transform : Component, IEnumerable
	{
		/// <summary>
		/// This is a plain field, so moving a parent does not move its children, unlike Unity's
		/// world position.
		/// </summary>
		public Vector3 position;
		Transform parent;
		readonly List<Transform> children = new List<Transform>();

		public int childCount => children.Count;

		public void SetParent(Transform newParent)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}

		/// <summary>
		/// The child with that name, or null.
		/// </summary>
		public Transform Find(string name)
		{
			return children.Find(c => c.gameObject.name == name);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Runs the routine to its first yield now; Engine.RunFrame goes on with it.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartRoutine(routine);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Invoke(this, methodName, time);
		}
	}

	public class Camera : Behaviour
	{
	}

	public class AudioListener : Behaviour
	{
	}

	public class Canvas : Behaviour
	{
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Mathf
	{
		public static float Clamp01(float value)
		{
			return Math.Max(0f, Math.Min(1f, value));
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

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
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1f, 1f, 1f);

		public static Color red => new Color(1f, 0f, 0f);

		public static Color Lerp(Color a, Color b, float t)
		{
			return new Color(Mathf.Lerp(a.r, b.r, t), Mathf.Lerp(a.g, b.g, t), Mathf.Lerp(a.b, b.b, t), Mathf.Lerp(a.a, b.a, t));
		}
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue)
		{
			return values.TryGetValue(key, out object value) ? (int)value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static string GetString(string key, string defaultValue)
		{
			return values.TryGetValue(key, out object value) ? (string)value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Color color = Color.white;
	}

	public class Button : Component
	{
		public bool interactable = true;
	}

	public class Text : Component
	{
		public string text = "";
	}
}
