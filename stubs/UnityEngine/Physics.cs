// Stands in for the Unity engine's physics: sphere colliders, overlap and ray tests.
using System;
using System.Collections.Generic;
using System.Linq;
using Num = System.Numerics;

namespace UnityEngine {
	public class Collider : Component {}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
		public Vector3 center;

		internal Vector3 worldCenter => transform.position + transform.rotation * center;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		static IEnumerable<SphereCollider> colliders =>
			Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<SphereCollider>();

		/// <summary>The colliders that the sphere touches.</summary>
		public static Collider[] OverlapSphere (Vector3 position, float radius) =>
			colliders.Where(c => Vector3.Distance(c.worldCenter, position) <= radius + c.radius).ToArray<Collider>();

		/// <summary>The nearest collider the ray hits within maxDistance, leaving out those that hold
		/// its origin.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = default;
			float nearest = maxDistance;
			Num.Vector3 d = direction.normalized.num;

			foreach (SphereCollider c in colliders) {
				Num.Vector3 fromCenter = (origin - c.worldCenter).num;
				float b = Num.Vector3.Dot(fromCenter, d);
				float outside = fromCenter.LengthSquared() - c.radius * c.radius;
				float discriminant = b * b - outside;
				if (outside <= 0f || discriminant < 0f)
					continue;

				float distance = -b - MathF.Sqrt(discriminant);
				if (distance >= 0f && distance <= nearest) {
					nearest = distance;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}
	}
}
