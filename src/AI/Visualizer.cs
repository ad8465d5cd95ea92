/*
 * Colours a projector, added when missing, according to each state the Agent on this object
 * enters, received through its OnStateEnter broadcast.
 */
using UnityEngine;

namespace AI {
	public class Visualizer : MonoBehaviour {

		public Color patrolling 	= Color.blue;
		public Color investigating 	= Color.yellow;
		public Color searching 		= Color.yellow;
		public Color chasing 		= Color.red;
		public Color attacking 		= Color.red;
		
		public Material referenceMat;
		private Material projectorMat;
		private Projector proj;
		
		void Awake () {
			proj = GetComponent<Projector>();
			
			if(proj == null)
				proj = gameObject.AddComponent<Projector>();
			
			// A per-instance copy, so changing its colour leaves referenceMat and other agents'
			// projectors untouched.
			projectorMat = new Material(referenceMat);
			
			proj.material = projectorMat;
			// Matches the projector's cone to the agent's sight angle; fails if no Agent is on
			// this object.
			proj.fieldOfView = GetComponent<Agent>().fieldOfView;
		}

		public void OnStateEnter (Agent.AIState state) {
			Color c = new Color();
			
			switch(state) {
			case Agent.AIState.Patrol:
				c = patrolling;
				break;
			case Agent.AIState.Investigation:
				c = investigating;
				break;
			case Agent.AIState.Search:
				c = searching;
				break;
			case Agent.AIState.Chase:
				c = chasing;
				break;
			case Agent.AIState.Attack:
				c = attacking;
				break;
			}
			
			projectorMat.color = c;
		}
	}
}
