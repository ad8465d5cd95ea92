/*
 * Senses for agents: CheckSensorics sets two flags from a sight test against target and a hearing
 * test over nearby Entity components, and each hit stores its position, which persists after the
 * sense is lost.
 */
using UnityEngine;

namespace AI {
	public abstract class Core : MonoBehaviour {
		
		public bool showGizmos		  = true;
		public Color sightColor 	  = Color.red;
		public Color hearingColor	  = Color.green;
		
		public float fieldOfView	  = 110f;
		public float sightRange		  = 50f;
		public float hearingRange	  = 15f;
		public float minSoundLevel	  = 0.1f;

		public GameObject target;
		protected bool targetInSight;
		protected bool hearingTarget;
		public Vector3 lastTargetPosition;
		public Vector3 lastSoundPosition;
		
		protected virtual void OnDrawGizmos () {
			if(showGizmos) {
				// Draws in local space, so shapes at Vector3.zero follow the object's position and
				// rotation.
				Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
				
				Gizmos.color = hearingColor;
				Gizmos.DrawWireSphere(Vector3.zero, hearingRange);
				
				Gizmos.color = sightColor;
				Gizmos.DrawFrustum(Vector3.zero, fieldOfView, sightRange, 0f, 1f);
			}
		}
		
		protected virtual void CheckSensorics () {
			targetInSight 	= SeeingTarget(); 
			hearingTarget 	= HearingTarget();	
		}
		
		protected bool HearingTarget () {
			bool found = false;
			Collider[] cols = Physics.OverlapSphere(transform.position, hearingRange);
			
			for(int i = 0; i < cols.Length; i++) {
				// Any enabled Entity loud enough counts, not just target; when several qualify,
				// the last one in the overlap results sets lastSoundPosition.
				if(cols[i].GetComponent<Entity>() != null && cols[i].GetComponent<Entity>().enabled && cols[i].GetComponent<Entity>().curSoundLevel >= minSoundLevel) {
					found = true;
					lastSoundPosition = cols[i].transform.position;
				}
			}
			
			return found;
		}
		
		protected bool SeeingTarget () {
			bool found = false;
			
			if(target != null && Vector3.Distance(transform.position, target.transform.position) <= sightRange) {
				Vector3 toTarget = target.transform.position - transform.position;
				float angle  = Vector3.Angle(toTarget, transform.forward);

				RaycastHit hit;
				
				// The default 110 allows 55 degrees off forward; the ray starts one unit up and
				// must hit target itself, so anything between blocks sight.
				if(angle < fieldOfView / 2 && Physics.Raycast(transform.position + transform.up, toTarget.normalized, out hit, sightRange) && hit.collider.gameObject == target) {
					found = true;
					lastTargetPosition = target.transform.position;
				}
			}
			
			return found;
		}
	}
}
