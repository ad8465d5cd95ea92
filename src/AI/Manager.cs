/*
 * Keeps the registered agents, gives each the shared target, and holds the last sighting and sound
 * positions managed agents report. Alarmed agents within range are sent to investigate the
 * caller's position.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AI {
	public class Manager : MonoBehaviour {
		public GameObject target;
		public Vector3 lastTargetPosition;
		public Vector3 lastSoundPosition;

		public List<Agent> agents = new List<Agent>();
		
		void Start () {
			if(target == null)
				Debug.LogWarning(gameObject.name + ": No target assigned");
		}
		
		public void AddAgent (Agent agent) {
			Debug.Log(gameObject.name + ": Adding agent " + agent.name);
			agents.Add(agent);
			// Agents receive the target only through registration, so an unmanaged agent needs
			// target set directly.
			agent.target = target;
		}

		public void AlarmAgents (Vector3 origin, float range, Agent me) {
			Debug.Log(gameObject.name + ": Alarming agents close to " + me.name);
			
			foreach(Agent agent in agents) {
				// Only agents below Chase, other than the caller, respond. Their running state
				// coroutine exits at its next loop check.
				if(Pathfinding.InRange(origin, agent.transform.position, range) && agent.state < Agent.AIState.Chase && agent != me) {
					agent.lastSoundPosition = origin;
					agent.ChangeState(Agent.AIState.Investigation);
				}
			}
		}
	}
}
