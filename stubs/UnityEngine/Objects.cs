// Stands in for the Unity engine: objects, components and behaviours of a scene built in code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		string objectName;

		/// <summary>A component is named after its object.</summary>
		public string name {
			get { return this is Component c ? c.gameObject.name : objectName; }
			set { objectName = value; }
		}

		/// <summary>
		/// Removal happens at once, unlike Unity, which destroys at the end of the frame; a removed
		/// object's children also stay in the scene here.
		/// </summary>
		public static void Destroy (Object obj) {
			if (obj is GameObject go)
				Engine.objects.Remove(go);
			else if (obj is Component c)
				c.gameObject.components.Remove(c);
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();

		/// <summary>
		/// Null by default here, where Unity gives "Untagged"; any string is accepted, while Unity
		/// throws on an undefined tag.
		/// </summary>
		public string tag;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>Activating wakes the components that have not had their Awake yet.</summary>
		public void SetActive (bool value) {
			// Only Awake is called here; Unity also calls OnEnable and OnDisable.
			activeSelf = value;
			if (activeInHierarchy)
				Engine.Wake(this);
		}

		public T AddComponent<T> () where T : Component => (T) AddComponent(typeof(T));

		Component AddComponent (Type type) {
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(required.type.IsInstanceOfType))
					AddComponent(required.type);

			var component = (Component) Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy)
				Engine.Wake(component);
			return component;
		}

		public T GetComponent<T> () => components.OfType<T>().FirstOrDefault();

		/// <summary>Calls the method on every component that has it, private ones included.</summary>
		public void SendMessage (string methodName, object value, SendMessageOptions options) {
			foreach (Component c in components.ToArray())
				Engine.Call(c, methodName, value);
		}

		/// <summary>
		/// An undefined tag gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) =>
			Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
	}

	public class Component : Object {
		internal bool awoken;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public GUITexture guiTexture => GetComponent<GUITexture>();

		public T GetComponent<T> () => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		/// <summary>Runs the routine at once up to its first yield; Engine.Step resumes it.</summary>
		public Coroutine StartCoroutine (IEnumerator routine) {
			var coroutine = new Coroutine(this, routine);
			Engine.coroutines.Add(coroutine);
			coroutine.Resume();
			return coroutine;
		}

		public Coroutine StartCoroutine (string methodName) =>
			StartCoroutine((IEnumerator) Engine.Find(GetType(), methodName, 0).Invoke(this, null));
	}

	public class Transform : Component, IEnumerable {
		/// <summary>
		/// A plain world position: moving a parent does not move its children here, unlike Unity.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;

		/// <summary>Walks the children.</summary>
		public IEnumerator GetEnumerator () => children.ToArray().GetEnumerator();
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		internal readonly Type type;

		public RequireComponent (Type requiredComponent) { type = requiredComponent; }
	}

	public enum SendMessageOptions { DontRequireReceiver }

	public sealed class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine {
		readonly IEnumerator routine;
		internal readonly MonoBehaviour owner;
		internal bool done;
		object waitFor;
		float resumeAt;
		int frame;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		/// <summary>Once in a frame: after null at the next Step, after WaitForSeconds once the time
		/// has passed, after a Coroutine as soon as that one has finished.</summary>
		internal bool ready => !done && frame != Engine.frame && (waitFor is Coroutine c ? c.done : Time.time >= resumeAt);

		internal void Resume () {
			frame = Engine.frame;
			if (routine.MoveNext()) {
				waitFor = routine.Current;
				resumeAt = Time.time + (waitFor is WaitForSeconds wait ? wait.seconds : 0f);
				return;
			}

			done = true;
			foreach (Coroutine waiting in Engine.coroutines.ToArray())
				if (waiting.waitFor == this && !waiting.done)
					waiting.Resume();
		}
	}
}
