/*
 * Checks how guards are drawn: the projector colour and settings that the visualizer and
 * field-of-view components give for each state, and the gizmos drawn for paths and guards. Each
 * expected gizmo call is matched as text in the captured output. The expected strings must
 * therefore keep the exact number format and the colour's string form.
 */
using AI;
using UnityEngine;
using Xunit;

public class ViewTests : SceneTest {
	[Fact]
	public void VisualizersAndFovsColourTheirOwnCopiesOfTheMaterial () {
		GuardScene();
		Waypoints.Path path = Path(Vector3.zero);
		// Both materials stay white only if each component colours its own copy rather than the
		// material it was handed.
		var reference = new Material();
		var shared = new Material();
		Agent patrolling = Guard("Patrolling", Vector3.zero, path);
		Agent searching = Guard("Searching", new Vector3(5f, 0f, 0f), path);
		searching.state = Agent.AIState.Search;
		foreach (Agent guard in new[] { patrolling, searching }) {
			guard.fieldOfView = 90f;
			guard.gameObject.AddComponent<Visualizer>().referenceMat = reference;
			guard.gameObject.SetActive(true);
		}
		Agent withFov = Guard("With FOV", new Vector3(0f, 0f, 5f), path);
		FOV fov = withFov.gameObject.AddComponent<FOV>();
		fov.projectorMat = shared;
		// The layer chosen depends on height. At the default height the projector ignores 2
		// (lower), and at height -1 it ignores 1 (higher).
		fov.higher = 1;
		fov.lower = 2;
		withFov.state = Agent.AIState.Search;
		withFov.gameObject.SetActive(true);
		Agent patrollingWithFov = Guard("Patrolling with FOV", new Vector3(5f, 0f, 5f), path);
		patrollingWithFov.gameObject.AddComponent<FOV>().projectorMat = shared;
		patrollingWithFov.gameObject.SetActive(true);
		Engine.Step(0.1f);

		Material patrolMat = patrolling.GetComponent<Projector>().material;
		// Patrol gives blue and search gives yellow, each on the guard's own material.
		Assert.NotSame(reference, patrolMat);
		Assert.Equal(Color.blue, patrolMat.color);
		Assert.Equal(Color.yellow, searching.GetComponent<Projector>().material.color);
		Assert.Equal(Color.white, reference.color);
		Assert.Equal(90f, patrolling.GetComponent<Projector>().fieldOfView);
		Assert.Equal(Color.yellow, withFov.GetComponent<Projector>().material.color);
		Assert.Equal(Color.blue, patrollingWithFov.GetComponent<Projector>().material.color);
		Assert.Equal(Color.white, shared.color);

		Assert.Equal(2, withFov.GetComponent<Projector>().ignoreLayers);
		fov.height = -1f;
		Engine.Step(0.1f);
		Assert.Equal(1, withFov.GetComponent<Projector>().ignoreLayers);
	}

	[Fact]
	public void PathAndGuardGizmosAreDrawnWhereAndHowTheCodeSays () {
		GuardScene();
		// The path is a loop, so its closing link runs from the last point back to the first.
		Waypoints.Path path = Path(new Vector3(0f, 0f, 0f), new Vector3(10f, 0f, 0f), new Vector3(10f, 0f, 10f));
		path.isLoop = true;
		path.drawDistance = true;
		path.transform.position = new Vector3(5f, 0f, 5f);
		path.gameObject.SetActive(true);
		Agent guard = Guard("Guard", new Vector3(5f, 0f, -5f), path);
		// Turned 90° about y, the guard faces +x, which the frustum gizmo reports as its facing
		// direction.
		guard.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		guard.gameObject.SetActive(true);
		Engine.DrawGizmos(path.gameObject);

		foreach (string line in new[] {
			"DrawLine from (0.0, 0.0, 0.0) to (10.0, 0.0, 0.0) in " + Color.green,
			"DrawLine from (10.0, 0.0, 10.0) to (0.0, 0.0, 0.0) in " + Color.green,
			"DrawWireSphere at (0.0, 0.0, 0.0), radius 0.2 in " + Color.magenta,
			"DrawWireSphere at (10.0, 0.0, 0.0), radius 0.2 in " + Color.green,
			"DrawWireSphere at (10.0, 0.0, 10.0), radius 0.2 in " + Color.magenta,
			"DrawWireSphere at (5.0, 0.0, 5.0), radius 25 in " + Color.white,
			"DrawWireSphere at (5.0, 0.0, -5.0), radius 15 in " + Color.green,
			"DrawFrustum at (5.0, 0.0, -5.0) facing (1.0, 0.0, 0.0), fov 110, range 0 to 50, aspect 1 in " + Color.red,
			"DrawWireSphere at (5.0, 0.0, -5.0), radius 35 in " + Color.white,
			"DrawWireSphere at (5.0, 0.0, -5.0), radius 15 in " + Color.yellow })
			Assert.Contains("Gizmos." + line, output.ToString());
	}

	[Fact]
	public void EachPathLinkStartsFromThePathColour () {
		NavMesh.areas.Add(new Rect(-1f, -1f, 12f, 2f));
		NavMesh.areas.Add(new Rect(20f, -1f, 12f, 2f));
		// A link that leaves the ground is drawn yellow only up to the ground's edge: x=11 going
		// right and x=20 going left. The link after it is green again, so the colour starts over
		// for each link.
		Waypoints.Path path = Path(new Vector3(0f, 0f, 0f), new Vector3(25f, 0f, 0f), new Vector3(28f, 0f, 0f), new Vector3(5f, 0f, 0f));
		path.isLoop = true;
		path.gameObject.SetActive(true);
		Engine.DrawGizmos(null);

		foreach (string line in new[] {
			"DrawLine from (0.0, 0.0, 0.0) to (11.0, 0.0, 0.0) in " + Color.yellow,
			"DrawLine from (25.0, 0.0, 0.0) to (28.0, 0.0, 0.0) in " + Color.green,
			"DrawLine from (28.0, 0.0, 0.0) to (20.0, 0.0, 0.0) in " + Color.yellow,
			"DrawLine from (5.0, 0.0, 0.0) to (0.0, 0.0, 0.0) in " + Color.green })
			Assert.Contains("Gizmos." + line, output.ToString());
	}
}
