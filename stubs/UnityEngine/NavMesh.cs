// Stands in for the Unity engine's navigation: flat walkable ground at y = 0 made of rectangles
// in x and z that the scene sets, each an island with no link to another.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public struct NavMeshHit {
		public Vector3 position;
	}

	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

	public sealed class NavMeshPath {
		public Vector3[] corners = new Vector3[0];
		public NavMeshPathStatus status;
	}

	public static class NavMesh {
		/// <summary>The ground: x and y of each Rect are its least x and z.</summary>
		public static readonly List<Rect> areas = new List<Rect>();

		/// <summary>Gives the nearest point of the ground; true when it lies within maxDistance.</summary>
		public static bool SamplePosition (Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) {
			hit.position = areas.Select(a => Nearest(a, sourcePosition)).OrderBy(p => Vector3.Distance(p, sourcePosition)).FirstOrDefault();
			return areas.Count > 0 && Vector3.Distance(hit.position, sourcePosition) <= maxDistance;
		}

		/// <summary>Complete to an end on the start's rectangle, else partial to the point of that
		/// rectangle nearest the end; invalid from a start off the ground.</summary>
		public static bool CalculatePath (Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path) {
			int i = Island(sourcePosition);
			if (i < 0) {
				path.corners = new Vector3[0];
				path.status = NavMeshPathStatus.PathInvalid;
				return false;
			}
			path.corners = new[] { Nearest(areas[i], sourcePosition), Nearest(areas[i], targetPosition) };
			path.status = Island(targetPosition) == i ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathPartial;
			return true;
		}

		internal static int Island (Vector3 p) =>
			areas.FindIndex(a => p.x >= a.x && p.x <= a.x + a.width && p.z >= a.y && p.z <= a.y + a.height);

		internal static Vector3 Nearest (Rect a, Vector3 p) =>
			new Vector3(Math.Clamp(p.x, a.x, a.x + a.width), 0f, Math.Clamp(p.z, a.y, a.y + a.height));
	}

	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f;
		public float stoppingDistance;

		Vector3? destination;
		bool stopped;

		public void SetDestination (Vector3 target) { destination = target; }

		/// <summary>Halts until Resume; a new destination alone does not move it.</summary>
		public void Stop () { stopped = true; }

		public void Resume () { stopped = false; }

		/// <summary>Moves along its own rectangle toward the destination, facing where it goes.</summary>
		void Update () {
			int i = NavMesh.Island(transform.position);
			if (destination == null || stopped || i < 0)
				return;

			Vector3 goal = NavMesh.Nearest(NavMesh.areas[i], destination.Value);
			float left = Vector3.Distance(transform.position, goal);
			if (left <= stoppingDistance)
				return;

			Vector3 way = goal - transform.position;
			float step = speed * Time.deltaTime;
			transform.rotation = Quaternion.LookRotation(way);
			transform.position = step >= left ? goal : transform.position + way.normalized * step;
		}
	}
}
