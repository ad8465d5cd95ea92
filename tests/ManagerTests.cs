/*
 * Exercises the guard manager. Activating a managed guard registers it and gives it the manager's
 * player as its target, and a manager without a target warns. A chasing guard's alarm moves nearby
 * guards into investigation, and each alarmed guard first leaves the state it was in.
 */
using AI;
using UnityEngine;
using Xunit;

public class ManagerTests : SceneTest {
	[Fact]
	public void RegisteringHandsOverTheTargetAndNoTargetIsWarned () {
		GuardScene();
		Agent guard = Guard("Guard", Vector3.zero, Path(Vector3.zero));
		guard.gameObject.SetActive(true);
		Assert.Same(player, guard.target);
		Assert.Contains(guard, manager.agents);

		// A second manager with no target should warn under its own name, while the scene's
		// manager, which has a target, stays silent.
		Inactive("Lone Manager", Vector3.zero).AddComponent<Manager>().gameObject.SetActive(true);
		Engine.Step(0.1f);
		Assert.Contains("Warning: Lone Manager: No target assigned", output.ToString());
		Assert.DoesNotContain("GameController: No target", output.ToString());
	}

	[Fact]
	public void AnAlarmReachesOnlyOtherGuardsInRangeBelowChase () {
		GuardScene();
		Waypoints.Path path = Path(Vector3.zero);
		Agent caller = Guard("Caller", Vector3.zero, path);
		// The caller at the origin is chasing. Near, 10 units away, is alarmed. Far, at 60, is out
		// of reach, and Chasing, already in chase, is left as it is.
		Agent near = Guard("Near", new Vector3(10f, 0f, 0f), path);
		Agent far = Guard("Far", new Vector3(60f, 0f, 0f), path);
		Agent chasing = Guard("Chasing", new Vector3(-30f, 0f, 0f), path);
		caller.state = Agent.AIState.Chase;
		chasing.state = Agent.AIState.Chase;
		foreach (Agent guard in new[] { caller, near, far, chasing })
			guard.gameObject.SetActive(true);
		Engine.Step(0.1f);

		Assert.Contains("GameController: Alarming agents close to Caller", output.ToString());
		Assert.Equal(Agent.AIState.Investigation, near.state);
		Assert.Equal(Vector3.zero, near.lastSoundPosition);
		Assert.Equal(Agent.AIState.Patrol, far.state);
		Assert.Equal(Agent.AIState.Chase, chasing.state);
	}

	[Fact]
	public void AnAlarmedGuardExitsTheStateItIsLeaving () {
		GuardScene();
		Waypoints.Path path = Path(Vector3.zero);
		Agent guard = Guard("Guard", Vector3.zero, path);
		guard.state = Agent.AIState.Search;
		guard.searchPoints = 0;
		guard.gameObject.SetActive(true);
		// A search with no points ends in patrol, so waiting for that message puts the guard in
		// patrol before any alarm arrives.
		Until(() => output.ToString().Contains("Guard: Entering Patrol State..."));

		Agent caller = Guard("Caller", new Vector3(10f, 0f, 0f), path);
		caller.state = Agent.AIState.Chase;
		caller.gameObject.SetActive(true);
		Until(() => output.ToString().Contains("Guard: Entering Investigation State..."), 1f);
		Assert.Contains("Guard: Exiting Patrol State...", output.ToString());
	}
}
