/*
 * Runs guards through whole scenes and checks them from outside. It covers the patrol order on a 3
 * by 3 square, the investigate, search and patrol cycle after a noise, sight needing both the cone
 * and a clear ray, the chase, attack and search cycle, and the Debugger's log. Each test sets the
 * guard up while it is inactive, activates it last, then advances time with Run and Until.
 */
using System.Collections.Generic;
using System.Linq;
using AI;
using UnityEngine;
using Xunit;

public class GuardTests : SceneTest {
	static readonly Vector3[] square = { new Vector3(0f, 0f, 0f), new Vector3(3f, 0f, 0f), new Vector3(3f, 0f, 3f), new Vector3(0f, 0f, 3f) };

	/// <summary>
	/// Loop wraps from 3 to 0; PingPong turns back at both ends, 3 2 1 0 then 1; Random is only
	/// checked to reach all four within 12 arrivals.
	/// </summary>
	[Theory]
	[InlineData(Agent.PatrolMode.Loop, new[] { 0, 1, 2, 3, 0, 1, 2, 3 })]
	[InlineData(Agent.PatrolMode.PingPong, new[] { 0, 1, 2, 3, 2, 1, 0, 1 })]
	[InlineData(Agent.PatrolMode.Random, null)]
	public void PatrolFollowsTheWaypointsInOrder (Agent.PatrolMode mode, int[] order) {
		GuardScene();
		Waypoints.Path path = Path(square);
		Agent guard = Guard("Guard", Vector3.zero, path);
		guard.patrol = mode;
		guard.gameObject.SetActive(true);

		var reached = new List<int>();
		int last = -1;
		Until(() => {
			int at = path.waypoints.FindIndex(w => Vector3.Distance(w.position, guard.transform.position) < 0.01f);
			// An arrival counts only when the index changes, so frames spent on one waypoint count
			// once, and passing through -1 lets a revisit count again.
			if (at >= 0 && at != last)
				reached.Add(at);
			last = at;
			return reached.Count == (order?.Length ?? 12);
		});
		if (order != null)
			Assert.Equal(order, reached);
		else
			Assert.Equal(4, reached.Distinct().Count());
	}

	[Fact]
	public void ANoiseIsInvestigatedSearchedAroundAndPatrolGoesOnFromTheClosestWaypoint () {
		GuardScene();
		Waypoints.Path path = Path(square);
		Agent guard = Guard("Guard", Vector3.zero, path);
		guard.gameObject.SetActive(true);
		Run(1f);

		var noise = new Vector3(-5f, 0f, 0f);
		// The noise is placed where the player stands when he makes it, as lastSoundPosition shows
		// one frame later.
		player.transform.position = noise;
		player.GetComponent<Entity>().MakeNoise();
		Engine.Step(0.1f);
		Assert.Equal(Agent.AIState.Investigation, guard.state);
		Assert.Equal(noise, manager.lastSoundPosition);
		player.transform.position = new Vector3(0f, 0f, 90f);

		Until(() => guard.state == Agent.AIState.Search);
		Assert.True(Vector3.Distance(guard.transform.position, noise) < 0.01f);
		Until(() => {
			Assert.True(Vector3.Distance(guard.transform.position, noise) <= guard.maxSearchDistance);
			return guard.state == Agent.AIState.Patrol;
		});
		Transform closest = path.waypoints[Pathfinding.FindClosest(guard.transform.position, path.waypoints.ToArray())];
		Until(() => Vector3.Distance(guard.transform.position, closest.position) < 0.01f, 5f);
	}

	[Theory]
	[InlineData(0f, false, true)]
	[InlineData(0f, true, false)]
	[InlineData(60f, false, false)]
	public void SightNeedsTheConeAndAClearRayThenChaseAttackAndSearch (float degrees, bool rockBetween, bool seen) {
		GuardScene();
		Agent guard = Guard("Guard", Vector3.zero, Path(Vector3.zero));
		guard.gameObject.SetActive(true);
		// This rotates (0, 0, 20) about y: at 0° the player is 20 units straight along +z, and at
		// 60° he is near (17.3, 0, 10.0), where the test expects him unseen.
		player.transform.position = Quaternion.Euler(0f, degrees, 0f) * new Vector3(0f, 0f, 20f);
		// A 0.5-radius sphere at height 1, halfway along z between the guard at the origin and the
		// player at z = 20.
		if (rockBetween)
			new GameObject("Rock") { transform = { position = new Vector3(0f, 1f, 10f) } }.AddComponent<SphereCollider>();

		Run(0.5f);
		Assert.Equal(seen ? Agent.AIState.Chase : Agent.AIState.Patrol, guard.state);
		if (!seen)
			return;

		Until(() => guard.state == Agent.AIState.Attack, 5f);
		Until(() => Vector3.Distance(guard.transform.position, player.transform.position) <= guard.minAttackDistance, 5f);
		// Once within minAttackDistance, the guard holds still for a whole second while the
		// manager keeps the player's position.
		Vector3 holding = guard.transform.position;
		Run(1f);
		Assert.Equal(holding, guard.transform.position);
		Assert.Equal(player.transform.position, manager.lastTargetPosition);
		player.transform.position += (player.transform.position - holding).normalized * 8f;
		Until(() => Vector3.Distance(guard.transform.position, player.transform.position) <= guard.minAttackDistance, 5f);
		Assert.Equal(Agent.AIState.Attack, guard.state);

		// From 200 units off, the guard is back in Chase within 1 s and waits at least
		// chaseWaitTime before searching within maxAttackDistance of its lastTargetPosition.
		player.transform.position = new Vector3(0f, 0f, 200f);
		Until(() => guard.state == Agent.AIState.Chase, 1f);
		float lost = Time.time;
		Until(() => guard.state == Agent.AIState.Search, 10f);
		Assert.True(Time.time - lost >= guard.chaseWaitTime);
		Assert.True(Vector3.Distance(guard.transform.position, guard.lastTargetPosition) <= guard.maxAttackDistance);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheDebuggerLogsStateChangesOnlyWithMessages (bool useMessages) {
		GuardScene();
		Agent guard = Guard("Guard", Vector3.zero, Path(Vector3.zero));
		guard.useMessages = useMessages;
		// A guard starting in Search with no search points falls back to Patrol, and the three log
		// lines below must appear exactly when useMessages is set.
		guard.state = Agent.AIState.Search;
		guard.searchPoints = 0;
		guard.gameObject.SetActive(true);
		Run(0.5f);

		Assert.Equal(Agent.AIState.Patrol, guard.state);
		foreach (string line in new[] { "Guard: Entering Search State...", "Guard: Exiting Search State...", "Guard: Entering Patrol State..." })
			Assert.Equal(useMessages, output.ToString().Contains(line));
	}
}
