/*
 * Tests the distance and sampling helpers: range checks that ignore height, which index wins a tie
 * for closest point, and random ground points that must lie on a walkable area within the radius.
 * The random samplers run on a worker task with a five-second limit, so an endless retry fails
 * instead of hanging. Off the ground, the samplers must return the origin unchanged.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class PathfindingTests : SceneTest {
	/// <summary>Fails, rather than hangs, when the sampling never ends.</summary>
	static Vector3 Finishes (Func<Vector3> sample) {
		Task<Vector3> run = Task.Run(sample);
		Assert.True(run.Wait(5000), "hung");
		return run.Result;
	}

	[Fact]
	public void InRange2DLeavesOutTheHeight () {
		var origin = Vector3.zero;
		var above = new Vector3(3f, 4f, 0f);
		// (3,4,0) is 5 units away in 3D but only 3 on the ground plane, so a range of 4 splits the
		// two checks.
		Assert.False(Pathfinding.InRange(origin, above, 4f));
		Assert.True(Pathfinding.InRange2D(origin, above, 4f));
	}

	[Fact]
	public void FindClosestGivesTiesToTheLaterIndex () {
		Transform[] points = new[] { new Vector3(-5f, 0f, 0f), new Vector3(5f, 0f, 0f), new Vector3(0f, 9f, 1f), new Vector3(0f, 9f, -1f) }
			.Select(p => new GameObject("point") { transform = { position = p } }.transform).ToArray();
		// In 3D the first two points tie at 5 and index 1 wins. Ignoring height, the last two tie
		// at 1 and index 3 wins.
		Assert.Equal(1, Pathfinding.FindClosest(Vector3.zero, points));
		Assert.Equal(3, Pathfinding.FindClosest2D(Vector3.zero, points));
	}

	[Fact]
	public void RandomNavSphereGivesAReachableGroundPointNearTheOrigin () {
		NavMesh.areas.Add(new Rect(-10f, -10f, 20f, 20f));
		NavMesh.areas.Add(new Rect(12f, -10f, 20f, 20f));
		var origin = new Vector3(8f, 0f, 0f);

		for (int i = 0; i < 50; i++) {
			Vector3 point = Pathfinding.RandomNavSphere(origin, 6f, -1, true);
			Assert.Equal(0f, point.y);
			// Both areas fall within radius 6 of x=8, but only the origin's area, which ends at
			// x=10, is expected.
			Assert.InRange(point.x, 2f, 10f);
			Assert.True(Vector3.Distance(origin, point) <= 6f);
		}
		var offTheGround = new Vector3(60f, 0f, 0f);
		Assert.Equal(offTheGround, Finishes(() => Pathfinding.RandomNavSphere(offTheGround, 6f, -1, true)));
	}

	[Fact]
	public void RandomNavCircleSpreadsOverTheGround () {
		NavMesh.areas.Add(new Rect(-10f, -10f, 20f, 20f));
		Vector3[] points = Enumerable.Range(0, 30).Select(i => Pathfinding.RandomNavCircle(Vector3.zero, 5f, -1, true)).ToArray();
		Assert.All(points, p => Assert.True(Vector3.Distance(Vector3.zero, p) <= 5f));
		Assert.Contains(points, p => Math.Abs(p.z) > 1f);
		var offTheGround = new Vector3(60f, 0f, 0f);
		Assert.Equal(offTheGround, Finishes(() => Pathfinding.RandomNavCircle(offTheGround, 6f, -1, true)));
	}
}
