// The host's part, as the Unity engine would play it: builds the guard scene in code, steps the
// frames through a scripted minute and prints what the scripts log.
using System;
using System.Collections.Generic;
using System.Linq;
using AI;
using UnityEngine;

static class Program {
	/// <summary>
	/// Each Engine.Step advances the clock by this much, so the 1100 steps of Main cover t = 0.1 s
	/// to t = 110.0 s.
	/// </summary>
	const float frame = 0.1f;

	/// <summary>
	/// Objects are built inactive so that AddComponent runs no Awake yet; fields set afterwards are
	/// in place when SetActive(true) wakes the components.
	/// </summary>
	static GameObject Inactive (string name, Vector3 position) {
		var go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = position;
		return go;
	}

	/// <summary>
	/// The guard comes back still inactive, so Main can add a Visualizer or FOV and set their
	/// fields before activation; the collider centre sits one unit above the feet.
	/// </summary>
	static Agent Guard (string name, Vector3 position, Waypoints.Path path, Agent.PatrolMode patrol) {
		var go = Inactive(name, position);
		go.AddComponent<SphereCollider>().center = Vector3.up;
		go.AddComponent<Entity>();
		go.AddComponent<AI.Debugger>();
		var agent = go.AddComponent<Agent>();
		agent.isManaged = true;
		agent.useMessages = true;
		agent.path = path;
		agent.patrol = patrol;
		return agent;
	}

	static void Main () {
		Engine.Reset();
		// A fixed seed right after Reset makes UnityEngine.Random draws repeat from one run to the
		// next.
		UnityEngine.Random.InitState(7);
		// One walkable rectangle from -300 to 300 in x and z, holding the guards, the waypoints
		// and the player's start at (250, 0, 250).
		NavMesh.areas.Add(new Rect(-300f, -300f, 600f, 600f));
		Screen.width = 1280;
		Screen.height = 720;

		Console.WriteLine("== Building the scene");
		var player = Inactive("Player", new Vector3(250f, 0f, 250f));
		player.AddComponent<Entity>();
		player.AddComponent<SphereCollider>().center = Vector3.up;

		var managerObject = Inactive("GameController", Vector3.zero);
		managerObject.tag = "GameController";
		managerObject.AddComponent<Manager>().target = player;
		managerObject.SetActive(true);

		var pathObject = Inactive("Path", Vector3.zero);
		var path = pathObject.AddComponent<Waypoints.Path>();
		path.isLoop = true;
		path.drawDistance = true;
		// Four corners of a 20 by 20 square; each name takes the count so far, giving Waypoint 0
		// to Waypoint 3.
		foreach (Vector3 p in new[] { new Vector3(0f, 0f, 0f), new Vector3(20f, 0f, 0f), new Vector3(20f, 0f, 20f), new Vector3(0f, 0f, 20f) }) {
			var waypoint = new GameObject("Waypoint " + path.waypoints.Count);
			waypoint.transform.position = p;
			waypoint.transform.parent = pathObject.transform;
			path.waypoints.Add(waypoint.transform);
		}
		pathObject.SetActive(true);

		Agent loopGuard = Guard("Guard A", new Vector3(-4f, 0f, -4f), path, Agent.PatrolMode.Loop);
		loopGuard.gameObject.AddComponent<Visualizer>().referenceMat = new Material();
		Agent pingPongGuard = Guard("Guard B", new Vector3(-40f, 0f, 80f), path, Agent.PatrolMode.PingPong);
		var fov = pingPongGuard.gameObject.AddComponent<FOV>();
		fov.projectorMat = new Material();
		fov.higher = 1 << 8;
		fov.lower = 1 << 9;
		var guards = new[] { loopGuard, pingPongGuard };
		foreach (Agent guard in guards)
			guard.gameObject.SetActive(true);

		var fader = Inactive("Fader", Vector3.zero);
		fader.AddComponent<GUITexture>();
		fader.AddComponent<Fader>();
		fader.SetActive(true);
		// Read before the first Engine.Step, so only Awake has run on the fader, not Start or
		// Update.
		Rect overlay = fader.GetComponent<GUITexture>().pixelInset;
		Console.WriteLine($"Fader: overlay {overlay.width} x {overlay.height} at ({overlay.x}, {overlay.y}) on a {Screen.width} x {Screen.height} screen");

		var demo = Inactive("Demo", new Vector3(12f, 30f, -20f));
		var flyover = new GameObject("Flyover Camera");
		flyover.transform.parent = demo.transform;
		demo.AddComponent<Demo>().player = player;
		demo.GetComponent<Demo>().timer = 1f;
		demo.SetActive(true);

		Console.WriteLine("== Running");
		Vector3 away = Vector3.zero;
		for (int step = 1; step <= 1100; step++) {
			float t = step * frame;
			// Step 80 is t = 8.0 s; the player is 8 units behind Guard A for this one frame only
			// and is back at his start from step 81 on.
			if (step == 80) {
				Say(t, "the player sneaks up behind Guard A and makes a noise, then slips away");
				player.transform.position = loopGuard.transform.position - loopGuard.transform.forward * 8f;
				player.GetComponent<Entity>().MakeNoise(1f);
			}
			if (step == 81)
				player.transform.position = new Vector3(250f, 0f, 250f);
			// Step 600 is t = 60.0 s; the player is put 20 units along Guard B's facing and stays
			// there until step 750.
			if (step == 600) {
				Say(t, "the player walks into Guard B's view and stays there");
				player.transform.position = pingPongGuard.transform.position + pingPongGuard.transform.forward * 20f;
			}
			if (step == 750) {
				Say(t, $"the player runs away out of sight; Guard B has held still {Vector3.Distance(player.transform.position, pingPongGuard.transform.position):F1} from him");
				// A fixed per-frame offset of 12 * 0.1 = 1.2 units straight away from Guard B,
				// added on steps 751 to 950: 200 frames, 240 units in all.
				away = (player.transform.position - pingPongGuard.transform.position).normalized * (12f * frame);
			}
			if (step > 750 && step <= 950)
				player.transform.position = player.transform.position + away;

			Engine.Step(frame);

			// The value is true or null, so the line prints when the player turns active; a return
			// to inactive is recorded silently, which lets a later activation print again.
			Report(t, "flyover", player.activeSelf ? (object) true : null,
				$"the flyover ends: the player is active, the camera active: {flyover.activeSelf}, the cursor shown: {Screen.showCursor}");
			foreach (Agent guard in guards) {
				// FindIndex gives -1 when the guard is within 0.01 of no waypoint; that is
				// reported as null, so leaving prints nothing and the next arrival prints, even at
				// the same index.
				int waypoint = path.waypoints.FindIndex(w => Vector3.Distance(w.position, guard.transform.position) < 0.01f);
				Color shown = guard.GetComponent<Projector>().material.color;
				Report(t, guard.name + " state", guard.state, $"{guard.name} turns to {guard.state} at {guard.transform.position}");
				Report(t, guard.name + " colour", shown, $"{guard.name}'s projector shows {shown}");
				Report(t, guard.name + " waypoint", waypoint < 0 ? null : waypoint, $"{guard.name} reaches waypoint {waypoint}");
			}
		}

		Console.WriteLine("== After " + Time.time.ToString("F0") + " s");
		foreach (Agent guard in guards)
			Console.WriteLine($"{guard.name}: {guard.state} at {guard.transform.position}");

		Console.WriteLine("== Gizmos, with the path selected");
		Engine.DrawGizmos(pathObject);
	}

	static readonly Dictionary<string, object> reported = new Dictionary<string, object>();

	/// <summary>Says what changed since it was last reported.</summary>
	static void Report (float t, string key, object value, string what) {
		// object.Equals compares boxed enums, ints and Color structs by value; a key not yet seen
		// counts as null, so a first null is no change.
		if (!Equals(reported.GetValueOrDefault(key), value)) {
			reported[key] = value;
			if (value != null)
				Say(t, what);
		}
	}

	/// <summary>
	/// The time is right-aligned in five characters with one decimal: 8.0 gives "  8.0" and 110.0
	/// gives "110.0".
	/// </summary>
	static void Say (float t, string what) => Console.WriteLine($"[{t,5:F1} s] {what}");
}
