using UnityEngine;

public static class Pathfinding
{
	// Verified sampling gives up after this many tries and gives back the origin.
	const int maxAttempts = 30;

	/// <summary>
	/// Determines whether the object is within a certain distance from the target on the x and z axis.
	/// </summary>
	/// <param name="origin">Origin.</param>
	/// <param name="target">Target.</param>
	/// <param name="distance">Distance.</param>
	/// <returns></returns>
	public static bool InRange2D(Vector3 origin, Vector3 target, float distance)
	{
		// Heights are flattened so only horizontal separation counts; a target directly above the
		// origin is in range at any height.
		Vector3 originOnGround = origin;
		Vector3 targetOnGround = target;
		originOnGround.y = 0.0f;
		targetOnGround.y = 0.0f;

		return Vector3.Distance(originOnGround, targetOnGround) <= distance;
	}

	/// <summary>
	/// Determines whether the object is within a certain distance from the target on the 
	/// x, y and z axis.
	/// </summary>
	/// <param name="origin">Origin.</param>
	/// <param name="target">Target.</param>
	/// <param name="distance">Distance to target.</param>
	/// <returns></returns>
	public static bool InRange(Vector3 origin, Vector3 target, float distance)
	{
		return Vector3.Distance(origin, target) <= distance;
	}
	
	/// <summary>
	/// Given a list of points (waypoints), return the index of the closest point in 
	/// the list in respect to the x and z axis.
	/// </summary>
	/// <returns>The closest waypoint.</returns>
	/// <param name="origin">Origin.</param>
	/// <param name="waypoints">Waypoints.</param>
	public static int FindClosest2D(Vector3 origin, Transform[] waypoints)
	{
		// With an empty array this returns 0, which is not a valid index; callers must pass at
		// least one waypoint.
		int closestIndex = 0;
		Vector3 originOnGround = origin;
		originOnGround.y = 0.0f; // ignore y

		for (int i = 0; i < waypoints.Length; i++)
		{
			Vector3 curPointOnGround = waypoints[i].position;
			curPointOnGround.y = 0.0f; // ignore y
			
			Vector3 closestPointOnGround = waypoints[closestIndex].position;
			closestPointOnGround.y = 0.0f; // ignore y

			// Using <= means that on ties the later waypoint wins, e.g. two points both 5 units
			// away give the higher index.
			if (Vector3.Distance(originOnGround, curPointOnGround) <= Vector3.Distance(originOnGround, closestPointOnGround))
			{
				closestIndex = i;
			}
		}
		
		return closestIndex;
	}

	/// <summary>
	/// Given a list of points (waypoints), return the index of the closest point in 
	/// the list.
	/// </summary>
	/// <returns>The closest.</returns>
	/// <param name="origin">Origin.</param>
	/// <param name="waypoints">Waypoints.</param>
	public static int FindClosest(Vector3 origin, Transform[] waypoints)
	{
		int closestIndex = 0;

		for (int i = 0; i < waypoints.Length; i++)
		{
			// Ties go to the later index because of <=; an empty array still yields 0.
			if(Vector3.Distance(origin, waypoints[i].position) <= Vector3.Distance(origin, waypoints[closestIndex].position))
			{
				closestIndex = i;
			}	
		}
		
		return closestIndex;
	}

	/// <summary>
	/// Determine a navmesh point within a certain distance (inside a sphere).
	/// </summary>
	/// <returns>The nav sphere.</returns>
	/// <param name="origin">Search Point.</param>
	/// <param name="distance">Range.</param>
	/// <param name="layermask">Filter.</param>
	public static Vector3 RandomNavSphere(Vector3 origin, float distance, int layermask, bool verify)
	{
		Vector3 randomDirection = Random.insideUnitSphere * distance;
		randomDirection += origin;

		NavMeshHit navHit;
		// The sample radius equals the search radius, so the hit can lie up to twice the distance
		// from the origin. A failed sample gives back the origin.
		if (!NavMesh.SamplePosition(randomDirection, out navHit, distance, layermask))
			navHit.position = origin;

		if (verify)
		{
			NavMeshPath testPath = new NavMeshPath();
			NavMesh.CalculatePath(origin, navHit.position, layermask, testPath);
			
			// This retries until a complete path exists, at most maxAttempts times.
			int attempts = 0;
			while((testPath.status == NavMeshPathStatus.PathPartial || testPath.status == NavMeshPathStatus.PathInvalid) && attempts++ < maxAttempts)
			{
				randomDirection = Random.insideUnitSphere * distance;
				randomDirection += origin;
				NavMesh.SamplePosition(randomDirection, out navHit, distance, layermask);
				NavMesh.CalculatePath(origin, navHit.position, layermask, testPath);
			}

			if (testPath.status != NavMeshPathStatus.PathComplete)
				return origin;
		}

		return navHit.position;
	}

	/// <summary>
	/// Determine a navmesh point within a certain distance (on a circle).
	/// </summary>
	/// <returns>The nav circle.</returns>
	/// <param name="origin">Search Point.</param>
	/// <param name="distance">Range.</param>
	/// <param name="layermask">Filter.</param>
	public static Vector3 RandomNavCircle(Vector3 origin, float distance, int layermask, bool verify)
	{
		// The circle lies on the ground plane, in x and z.
		Vector2 randomCircle = Random.insideUnitCircle * distance;
		Vector3 randomDirection = new Vector3(randomCircle.x, 0f, randomCircle.y);
		randomDirection += origin;
		
		NavMeshHit navHit;
		if (!NavMesh.SamplePosition(randomDirection, out navHit, distance, layermask))
			navHit.position = origin;
		
		if (verify)
		{
			NavMeshPath testPath = new NavMeshPath();
			NavMesh.CalculatePath(origin, navHit.position, layermask, testPath);
			
			int attempts = 0;
			while((testPath.status == NavMeshPathStatus.PathPartial || testPath.status == NavMeshPathStatus.PathInvalid) && attempts++ < maxAttempts)
			{
				randomCircle = Random.insideUnitCircle * distance;
				randomDirection = new Vector3(randomCircle.x, 0f, randomCircle.y);
				randomDirection += origin;
				NavMesh.SamplePosition(randomDirection, out navHit, distance, layermask);
				NavMesh.CalculatePath(origin, navHit.position, layermask, testPath);
			}

			if (testPath.status != NavMeshPathStatus.PathComplete)
				return origin;
		}
		
		return navHit.position;
	}
}
