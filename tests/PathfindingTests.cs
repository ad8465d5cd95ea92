using System.Linq;
using UnityEngine;
using Xunit;

public class PathfindingTests : SceneTest {
	[Fact]
	public void InRange2DLeavesOutTheHeight () {
		var origin = Vector3.zero;
		var above = new Vector3(3f, 4f, 0f);
		Assert.False(Pathfinding.InRange(origin, above, 4f));
		Assert.True(Pathfinding.InRange2D(origin, above, 4f));
	}

	[Fact]
	public void FindClosestGivesTiesToTheLaterIndex () {
		Transform[] points = new[] { new Vector3(-5f, 0f, 0f), new Vector3(5f, 0f, 0f), new Vector3(0f, 9f, 1f), new Vector3(0f, 9f, -1f) }
			.Select(p => new GameObject("point") { transform = { position = p } }.transform).ToArray();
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
			Assert.InRange(point.x, 2f, 10f);
			Assert.True(Vector3.Distance(origin, point) <= 6f);
		}
	}

	[Fact]
	public void RandomNavCircleSpreadsOverTheGround () {
		NavMesh.areas.Add(new Rect(-10f, -10f, 20f, 20f));
		Vector3[] points = Enumerable.Range(0, 30).Select(i => Pathfinding.RandomNavCircle(Vector3.zero, 5f, -1, true)).ToArray();
		Assert.All(points, p => Assert.True(Vector3.Distance(Vector3.zero, p) <= 5f));
		Assert.Contains(points, p => System.Math.Abs(p.z) > 1f);
	}
}
