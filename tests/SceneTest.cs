using System;
using System.IO;
using System.Linq;
using AI;
using UnityEngine;
using Xunit;

// The stand-in's scene is static: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene, with what the code prints captured.</summary>
public abstract class SceneTest : IDisposable {
	protected readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected SceneTest () {
		Engine.Reset();
		UnityEngine.Random.InitState(1);
		Console.SetOut(output);
	}

	public void Dispose () => Console.SetOut(console);

	/// <summary>Created inactive, so that its fields are set before Awake, as a loaded scene does.</summary>
	protected static GameObject Inactive (string name, Vector3 position) {
		var go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = position;
		return go;
	}

	protected static void Run (float seconds) {
		for (int i = 0; i < Math.Round(seconds * 10); i++)
			Engine.Step(0.1f);
	}

	/// <summary>Steps until done, failing after the given seconds.</summary>
	protected static void Until (Func<bool> done, float seconds = 30f) {
		for (float t = 0f; !done(); t += 0.1f) {
			Assert.True(t < seconds, "timed out");
			Engine.Step(0.1f);
		}
	}

	protected GameObject player;
	protected Manager manager;

	/// <summary>As the start joins them: the ground, the player far out of sight and a manager
	/// whose target it is.</summary>
	protected void GuardScene () {
		NavMesh.areas.Add(new Rect(-100f, -100f, 200f, 200f));
		player = Inactive("Player", new Vector3(0f, 0f, 90f));
		player.AddComponent<Entity>();
		player.AddComponent<SphereCollider>().center = Vector3.up;
		player.SetActive(true);
		var managerObject = Inactive("GameController", Vector3.zero);
		managerObject.tag = "GameController";
		manager = managerObject.AddComponent<Manager>();
		manager.target = player;
		managerObject.SetActive(true);
	}

	protected static Waypoints.Path Path (params Vector3[] points) {
		var path = Inactive("Path", Vector3.zero).AddComponent<Waypoints.Path>();
		path.waypoints.AddRange(points.Select(p => Inactive("Waypoint", p).transform));
		return path;
	}

	/// <summary>Inactive, managed and sending its state messages to a Debugger.</summary>
	protected static Agent Guard (string name, Vector3 position, Waypoints.Path path) {
		var go = Inactive(name, position);
		go.AddComponent<SphereCollider>().center = Vector3.up;
		go.AddComponent<AI.Debugger>();
		var agent = go.AddComponent<Agent>();
		agent.isManaged = true;
		agent.useMessages = true;
		agent.path = path;
		return agent;
	}
}
