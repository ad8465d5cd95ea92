using System;
using System.IO;
using UnityEngine;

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
}
