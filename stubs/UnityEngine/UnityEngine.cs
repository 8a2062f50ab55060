// A stand-in for Unity's API: only what the game calls, doing the real work in a console.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool Destroyed;

		// Reads as false when null or destroyed.
		public static implicit operator bool (Object obj)
		{
			return obj != null && !obj.Destroyed;
		}

		public static void Destroy (Object obj)
		{
			// Marks the object destroyed at once, so it reads as false right after the call; Unity
			// destroys it only after the current frame's update.
			obj.Destroyed = true;
			if (obj is GameObject gameObject)
			{
				foreach (Transform child in gameObject.transform.Children.ToList())
				{
					Destroy(child.gameObject);
				}
				gameObject.Components.ForEach(component => component.Destroyed = true);
				GameObject.All.Remove(gameObject);
			}
		}

		public static T[] FindObjectsOfType<T> (bool includeInactive = false) where T : Object
		{
			return GameObject.All.Where(go => includeInactive || go.activeInHierarchy)
				.SelectMany(go => go.Components.Prepend<Object>(go)).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> All = new List<GameObject>();
		internal readonly List<Component> Components = new List<Component>();
		private bool ActiveSelf = true;

		public Transform transform { get; }

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			All.Add(this);
		}

		public bool activeInHierarchy => ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value)
		{
			ActiveSelf = value;
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			Components.Add(component);
			// Awake runs here even on an inactive object; Unity waits until the object is first
			// active.
			Call(component, "Awake");
			return component;
		}

		public T GetComponent<T> () where T : class
		{
			return Components.OfType<T>().FirstOrDefault();
		}

		// Calls the method, public or not, on each component that has it.
		public void SendMessage (string methodName)
		{
			foreach (Component component in Components.ToList())
			{
				Call(component, methodName);
			}
		}

		private static void Call (Component component, string methodName)
		{
			BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
			component.GetType().GetMethod(methodName, flags, Type.EmptyTypes)?.Invoke(component, null);
		}

		// Finds an active object by its name or by the end of its "Parent/Child" path.
		public static GameObject Find (string name)
		{
			string Path (Transform t) => (t.parent == null ? "" : Path(t.parent)) + "/" + t.gameObject.name;
			return All.FirstOrDefault(go => go.activeInHierarchy && Path(go.transform).EndsWith("/" + name));
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T> () where T : class
		{
			return gameObject.GetComponent<T>();
		}

		/// <summary>
		/// Inactive children are searched too, unlike Unity's default, which skips inactive
		/// objects.
		/// </summary>
		public T GetComponentInChildren<T> () where T : class
		{
			T component = GetComponent<T>();
			foreach (Transform child in transform.Children)
			{
				component = component ?? child.GetComponentInChildren<T>();
			}
			return component;
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class Transform : Component
	{
		internal readonly List<Transform> Children = new List<Transform>();
		public Vector3 position;
		public Quaternion rotation;

		public Transform parent { get; private set; }

		public void SetParent (Transform newParent)
		{
			parent?.Children.Remove(this);
			parent = newParent;
			newParent?.Children.Add(this);
		}

		// Finds a child, active or not, by its name.
		public Transform Find (string childName)
		{
			return Children.FirstOrDefault(child => child.gameObject.name == childName);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion
	{
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine(message);
		public static void LogError (object message) => Console.Error.WriteLine(message);
	}

	public static class Random
	{
		private static System.Random Generator = new System.Random();

		public static void InitState (int seed) => Generator = new System.Random(seed);
		/// <summary>
		/// System.Random gives numbers other than Unity's for the same seed.
		/// </summary>
		public static int Range (int minInclusive, int maxExclusive) => Generator.Next(minInclusive, maxExclusive);
	}
}
