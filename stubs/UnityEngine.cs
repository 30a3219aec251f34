// A plain stand-in for the Unity engine, written from the scripts' calls: the object model (objects,
// components, behaviours, transforms), Random, Input and Application, and the engine's own part in
// Engine: the scene, the fixed step loop, the physics step and the Invokes. No rendering, no sound.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/* ============================ Engine ============================ */
	/// <summary>
	/// The engine's part, for the example and the tests: a new scene, prefabs kept out of it, the
	/// scene load, one fixed step of game time and the keys held.
	/// </summary>
	public static class Engine
	{
		public const float FIXED_STEP = 0.02f;

		public static float GameTime;
		public static bool HasQuit;
		/// <summary>Every clip that an AudioSource played, in order; the host clears it.</summary>
		public static List<AudioClip> Played = new List<AudioClip>();

		internal static List<GameObject> Objects = new List<GameObject>();
		internal static float Vertical;
		internal static float Horizontal;
		internal static bool Escape;

		static int Steps;
		static List<(MonoBehaviour Owner, string Method, float Due)> Invokes = new List<(MonoBehaviour, string, float)>();
		static Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();

		// --------------- Scene ------------------
		public static void NewScene()
		{
			Objects.Clear();
			Invokes.Clear();
			Played.Clear();
			Steps = 0;
			GameTime = 0;
			HasQuit = false;
			SetInput(0, 0, false);
		}

		/// <summary>Takes an object and its children out of the scene: they neither run nor are found.</summary>
		public static void KeepAsPrefab(GameObject prefab)
		{
			Objects.Remove(prefab);
			foreach (Transform child in prefab.transform.Children) KeepAsPrefab(child.gameObject);
		}

		public static void LoadScene()
		{
			Call(Objects, "Awake", false);
			Call(Objects, "Start", true);
		}

		public static void SetInput(float vertical, float horizontal, bool escape)
		{
			Vertical = vertical;
			Horizontal = horizontal;
			Escape = escape;
		}

		// --------------- Step ------------------
		public static void Step()
		{
			Steps++;
			GameTime = Steps * FIXED_STEP;

			Call(Objects, "FixedUpdate", true);
			foreach (GameObject go in Active())
			{
				go.GetComponent<Rigidbody2D>()?.Step(FIXED_STEP);
				go.GetComponent<AI.NavMeshAgent>()?.Step(FIXED_STEP);
			}
			Call(Objects, "Update", true);

			foreach (var call in Invokes.ToArray())
			{
				if (call.Due > GameTime + FIXED_STEP / 10) continue;
				Invokes.Remove(call);
				Find(call.Owner.GetType(), call.Method).Invoke(call.Owner, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}

		internal static void Schedule(MonoBehaviour owner, string method, float delay)
		{
			Invokes.Add((owner, method, GameTime + delay));
		}

		internal static IEnumerable<GameObject> Active()
		{
			return Objects.ToArray().Where(go => go.activeInHierarchy);
		}

		/// <summary>Lifecycle methods are found by name, private ones too.</summary>
		internal static void Call(IEnumerable<GameObject> objects, string method, bool enabledOnly)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (MonoBehaviour behaviour in go.Components.OfType<MonoBehaviour>().ToArray())
				{
					if (enabledOnly && !behaviour.enabled) continue;
					Find(behaviour.GetType(), method)?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
				}
			}
		}

		static MethodInfo Find(Type type, string method)
		{
			if (!Methods.TryGetValue((type, method), out MethodInfo info))
			{
				info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
				Methods[(type, method)] = info;
			}
			return info;
		}
	}

	/* ============================ Objects ============================ */
	public class Object
	{
		public string name;

		/// <summary>
		/// Clones the whole object, children and components; fields that point into the original's
		/// hierarchy point at the clone's counterparts, the rest (clips) are shared.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> twins = new Dictionary<Object, Object>();
			GameObject clone = Copy(original, null, twins);
			foreach (var pair in twins)
			{
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(pair.Key);
						field.SetValue(pair.Value, value is Object o && twins.TryGetValue(o, out Object twin) ? twin : value);
					}
				}
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.Call(twins.Values.OfType<GameObject>(), "Awake", false);
			return clone;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> twins)
		{
			GameObject clone = new GameObject(original.name) { tag = original.tag };
			clone.SetActive(original.activeSelf);
			clone.transform.SetParent(parent);
			clone.transform.LocalPosition = original.transform.LocalPosition;
			clone.transform.LocalRotation = original.transform.LocalRotation;
			clone.transform.localScale = original.transform.localScale;
			twins[original] = clone;
			twins[original.transform] = clone.transform;
			foreach (Component component in original.Components)
			{
				twins[component] = clone.Attach((Component)Activator.CreateInstance(component.GetType(), true));
			}
			foreach (Transform child in original.transform.Children) Copy(child.gameObject, clone.transform, twins);
			return clone;
		}

		/// <summary>Scene objects only, active ones.</summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.Active().SelectMany(go => go.Components).OfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; } = true;
		internal List<Component> Components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.Objects.Add(this);
		}

		internal bool activeInHierarchy => activeSelf && (transform.Parent == null || transform.Parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T>()
		{
			return Components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return Attach(new T());
		}

		internal T Attach<T>(T component) where T : Component
		{
			component.gameObject = this;
			Components.Add(component);
			return component;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.Active().FirstOrDefault(go => go.tag == tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>The named method, private ones too, runs once that much game time later.</summary>
		public void Invoke(string methodName, float time)
		{
			Engine.Schedule(this, methodName, time);
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	/* ============================ Transform ============================ */
	/// <summary>A child moves and turns with its parent; scale stays local.</summary>
	public class Transform : Component
	{
		internal Transform Parent;
		internal List<Transform> Children = new List<Transform>();
		internal Vector3 LocalPosition;
		internal Quaternion LocalRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			get { return Parent == null ? LocalPosition : Parent.position + Parent.rotation * LocalPosition; }
			set { LocalPosition = Parent == null ? value : Quaternion.Inverse(Parent.rotation) * (value - Parent.position); }
		}

		public Quaternion rotation
		{
			get { return Parent == null ? LocalRotation : Parent.rotation * LocalRotation; }
			set { LocalRotation = Parent == null ? value : Quaternion.Inverse(Parent.rotation) * value; }
		}

		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;

		/// <summary>Keeps the world position and rotation.</summary>
		public void SetParent(Transform parent)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Parent?.Children.Remove(this);
			Parent = parent;
			Parent?.Children.Add(this);
			position = worldPosition;
			rotation = worldRotation;
		}

		/// <summary>Turns about the local axis.</summary>
		public void Rotate(Vector3 axis, float degrees)
		{
			LocalRotation = LocalRotation * Quaternion.AngleAxis(degrees, axis);
		}
	}

	/* ============================ Random, Input, Application ============================ */
	public static class Random
	{
		static System.Random Generator = new System.Random();

		public static void InitState(int seed)
		{
			Generator = new System.Random(seed);
		}

		/// <summary>The maximum is excluded.</summary>
		public static int Range(int minInclusive, int maxExclusive)
		{
			return maxExclusive > minInclusive ? Generator.Next(minInclusive, maxExclusive) : minInclusive;
		}

		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (float)Generator.NextDouble() * (maxInclusive - minInclusive);
		}

		/// <summary>A uniform random rotation.</summary>
		public static Quaternion rotation
		{
			get
			{
				float u = Range(0f, 1f);
				float a = Range(0f, 2f * MathF.PI);
				float b = Range(0f, 2f * MathF.PI);
				return new Quaternion(MathF.Sqrt(1 - u) * MathF.Sin(a), MathF.Sqrt(1 - u) * MathF.Cos(a),
					MathF.Sqrt(u) * MathF.Sin(b), MathF.Sqrt(u) * MathF.Cos(b));
			}
		}
	}

	public enum KeyCode
	{
		Escape
	}

	/// <summary>Returns what the host has set with Engine.SetInput.</summary>
	public static class Input
	{
		public static float GetAxis(string axisName)
		{
			if (axisName == "Vertical") return Engine.Vertical;
			if (axisName == "Horizontal") return Engine.Horizontal;
			return 0f;
		}

		public static bool GetKey(KeyCode key)
		{
			return key == KeyCode.Escape && Engine.Escape;
		}
	}

	public static class Application
	{
		/// <summary>Ends the host's loop.</summary>
		public static void Quit()
		{
			Engine.HasQuit = true;
		}
	}

	public class HideInInspector : Attribute
	{
	}
}
