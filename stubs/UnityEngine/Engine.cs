// Stands in for the Unity engine: the host's frame loop, the one part with no Unity counterpart.
// A host program builds a scene in code, then steps it; message methods are found by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frame;

		/// <summary>Starts from an empty scene.</summary>
		public static void Reset () {
			objects.Clear();
			coroutines.Clear();
			NavMesh.areas.Clear();
			frame = 0;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Input.anyKey = false;
		}

		/// <summary>One frame: Start before a behaviour's first Update, Update on the enabled behaviours
		/// of active objects, then the coroutines that are due.</summary>
		public static void Step (float deltaTime) {
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;

			Behaviour[] behaviours = Behaviours();
			foreach (Behaviour b in behaviours)
				if (b is MonoBehaviour m && !m.started && Runs(b)) {
					m.started = true;
					Call(b, "Start");
				}
			foreach (Behaviour b in behaviours)
				if (Runs(b))
					Call(b, "Update");

			coroutines.RemoveAll(c => c.done || !Alive(c.owner.gameObject));
			foreach (Coroutine c in coroutines.ToArray())
				if (c.ready && Alive(c.owner.gameObject))
					c.Resume();
		}

		/// <summary>OnDrawGizmos on every behaviour, OnDrawGizmosSelected on the selected object's.</summary>
		public static void DrawGizmos (GameObject selected) {
			foreach (Behaviour b in Behaviours()) {
				Gizmo(b, "OnDrawGizmos");
				if (b.gameObject == selected)
					Gizmo(b, "OnDrawGizmosSelected");
			}
		}

		static void Gizmo (Behaviour b, string method) {
			Gizmos.matrix = Matrix4x4.identity;
			Gizmos.color = Color.white;
			Call(b, method);
		}

		static Behaviour[] Behaviours () =>
			objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Behaviour>().ToArray();

		static bool Alive (GameObject go) => objects.Contains(go) && go.activeInHierarchy;

		static bool Runs (Behaviour b) => b.enabled && Alive(b.gameObject);

		internal static void Wake (GameObject go) {
			foreach (Component c in go.components.ToArray())
				Wake(c);
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf)
					Wake(child.gameObject);
		}

		internal static void Wake (Component c) {
			if (!c.awoken) {
				c.awoken = true;
				Call(c, "Awake");
			}
		}

		/// <summary>The method of that name and number of arguments, private and inherited ones included.</summary>
		internal static MethodInfo Find (Type type, string name, int arguments) {
			for (; type != null; type = type.BaseType) {
				MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
				if (method != null)
					return method;
			}
			return null;
		}

		internal static void Call (object target, string name, params object[] arguments) =>
			Find(target.GetType(), name, arguments.Length)?.Invoke(target, arguments);
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}
}
