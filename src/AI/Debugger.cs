/*
 * Logs state entries and exits that an Agent on the same object broadcasts when useMessages is
 * set.
 */
using UnityEngine;

namespace AI {
	public class Debugger : MonoBehaviour {
		
		public void OnStateEnter (Agent.AIState state) {
			Debug.Log(gameObject.name + ": Entering " + state.ToString() + " State...");
		}
		
		public void OnStateExit (Agent.AIState state) {
			Debug.Log(gameObject.name + ": Exiting " + state.ToString() + " State...");
		}
	}
}
