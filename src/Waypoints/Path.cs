namespace Waypoints
{
	using UnityEngine;
	using System.Collections.Generic;

	public class Path : MonoBehaviour
	{
		/// <summary>
		/// Draw Path Connection Colors: Green (navmesh connection), Yellow (not directly connected
		/// but path is still available): Red (no navmesh path available)
		/// </summary>
		public bool						drawDistance;
		
		public bool						isLoop;
		public List<Transform>			waypoints		= new List<Transform>();
		public int						randomWaypoints	= 5;
		public float					randomDistance	= 25f;
		public int						cascadeWaypoints= 5;
		public float					cascadeDistance	= 10f;

		public bool						drawPath		= true;
		public bool						drawWaypoints	= true;

		public Color					pathColor		= Color.green;
		public Color					waypointColor	= Color.green;
		public Color					endColor		= Color.magenta;
		
		/// <summary>
		/// Raises the draw gizmos event.
		/// </summary>
		public void OnDrawGizmos()
		{
			// draw path
			if (drawPath)
			{
				DrawNavMeshPath(waypoints);
			}

			// draw waypoints
			if (drawWaypoints)
			{
				DrawWaypoints(waypoints);
			}
		}

		/// <summary>
		/// Raises the draw gizmos if this object is currently selected in the editor.
		/// </summary>
		public void OnDrawGizmosSelected()
		{
			// draw random or cascade distance
			if (drawDistance)
			{
				Gizmos.color = Color.white;
				// Only randomDistance is drawn, even though the flag also covers cascade distance.
				Gizmos.DrawWireSphere(transform.position, randomDistance);
			}
		}

		/// <summary>
		/// Draws colored spheres at all waypoint locations.
		/// </summary>
		/// <param name="wps">Waypoints.</param>
		private void DrawWaypoints(List<Transform> wps)
		{
			// draw all waypoints as spheres
			for (int i = 0; i < wps.Count; i++)
			{
				// end point is another color for a loop path
				if (i == wps.Count - 1 || i == 0)
				{
					Gizmos.color = endColor;
				}
				else
				{
					Gizmos.color = waypointColor;
				}
				
				Gizmos.DrawWireSphere(wps[i].position, 0.2f);
			}
		}

		/// <summary>
		/// Draws the navmesh path over the specified waypoints. 
		/// Makes a loop if isLoop = true.
		/// </summary>
		/// <param name="wps">Waypoints.</param>
		private void DrawNavMeshPath(List<Transform> wps)
		{
			// draw directional navmesh lines
			for (int i = 0; i < wps.Count; i++)
			{
				// don't do calculations on last iteration
				if (i != wps.Count - 1)
				{
					// each link starts from pathColor, then takes its own navmesh status
					Gizmos.color = pathColor;
					NavMeshPath path = new NavMeshPath();
				
					// -1 is the all-areas mask, so area filters that agents use are ignored here.
					NavMesh.CalculatePath(wps[i].position, wps[i+1].position, -1, path);

					// we have a problem!
					if (path.corners.Length < 2)
					{
						// only this link is skipped
						continue;
					}
					
					switch(path.status)
					{
					case NavMeshPathStatus.PathInvalid:
						Gizmos.color = Color.red;
						break;
					case NavMeshPathStatus.PathPartial:
						Gizmos.color = Color.yellow;
						break;
					}

					var prevCorner = path.corners[0];
					
					for (int j = 1; j < path.corners.Length; j++)
					{
						var curCorner = path.corners[j];

						Gizmos.DrawLine(prevCorner, curCorner);
						
						prevCorner = curCorner;
					}
				}
			}
			
			// make this a loop path
			if (isLoop && wps.Count > 0)
			{
				Gizmos.color = pathColor;
				NavMeshPath path = new NavMeshPath();
				
				NavMesh.CalculatePath(wps[wps.Count - 1].position, wps[0].position, -1, path);

				// we have a problem!
				if (path.corners.Length < 2)
				{
					return;
				}
				
				switch(path.status)
				{
				case NavMeshPathStatus.PathInvalid:
					Gizmos.color = Color.red;
					break;
				case NavMeshPathStatus.PathPartial:
					Gizmos.color = Color.yellow;
					break;
				}

				var prevCorner = path.corners[0];
				
				for (int j = 1; j < path.corners.Length; j++)
				{
					var curCorner = path.corners[j];

					Gizmos.DrawLine(prevCorner, curCorner);
					
					prevCorner = curCorner;
				}
			}
		}
	}
}
