// Stand-in for the Unity engine: the scene's objects, their components and their transforms.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		public string name;
		// copies a game object with its transform and each of its components; their Start runs in the next frame
		public static Object Instantiate(Object original) {
			// Passing anything but a GameObject throws InvalidCastException here, unlike Unity,
			// which also copies a component's whole object.
			GameObject from = (GameObject)original, copy = new GameObject(from.name);
			copy.components.Clear();
			foreach (Component c in from.components) {
				Component k = ((Component)c.MemberwiseClone()).Attach(copy);
				if (k is Transform) {
					copy.transform = (Transform)k;
				}
			}
			return copy;
		}
		// takes effect at the end of the frame
		public static void Destroy(Object obj) { Engine.destroyed.Add(obj); }
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}
		public static GameObject Find(string name) { return all.Find(g => g.name == name); }
		public T AddComponent<T>() where T : Component, new() { return (T)new T().Attach(this); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c)); }
		public Light light { get { return GetComponent<Light>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class Component : Object {
		public GameObject gameObject { get; private set; }
		public bool enabled = true;
		internal bool started;
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		internal Component Attach(GameObject owner) {
			gameObject = owner;
			started = false;
			owner.components.Add(this);
			return this;
		}
	}

	public class MonoBehaviour : Component {
		/// <summary>
		/// Writes to standard output, not to Unity's log.
		/// </summary>
		public static void print(object message) { Console.WriteLine(message); }
	}

	public enum Space { World, Self }

	// no object here has a parent, so local is world
	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.Euler(0, 0, 0);
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation { get { return rotation; } set { rotation = value; } }
		public Vector3 localEulerAngles { get { return rotation.eulerAngles; } }
		public void Translate(Vector3 v) { position = position + rotation * v; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Translate(float x, float y, float z, Space space) {
			if (space == Space.World) {
				position = position + new Vector3(x, y, z);
			} else {
				Translate(x, y, z);
			}
		}
	}
}
