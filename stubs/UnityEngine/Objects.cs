// Part of the stand-in for the Unity engine (not the engine): objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		/// <summary>Destroys a GameObject or Component after t seconds (at the end of this frame when t is 0).</summary>
		public static void Destroy(Object obj, float t) { Engine.ScheduleDestroy(obj, t); }
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			Engine.Objects.Add(this);
			AddComponent(typeof(Transform));
		}

		public Transform transform { get { return (Transform)components[0]; } }

		/// <summary>The first live object with this name, or null.</summary>
		public static GameObject Find(string name) {
			return Engine.Objects.Find(o => o.name == name);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Adds the component whose class has this name (UnityEngine's or the game's).</summary>
		public Component AddComponent(string className) {
			Type t = typeof(GameObject).Assembly.GetType("UnityEngine." + className);
			if (t == null) {
				foreach (var asm in AppDomain.CurrentDomain.GetAssemblies()) {
					t = asm.GetType(className);
					if (t != null) break;
				}
			}
			return AddComponent(t);
		}

		Component AddComponent(Type t) {
			var c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.Register(mb);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			return components.Find(c => type.IsInstanceOfType(c));
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public sealed class Coroutine { }

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		/// <summary>Runs the routine to its end at once; a nested StartCoroutine has finished before its yield returns.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			while (routine.MoveNext()) { }
			return new Coroutine();
		}
	}
}
