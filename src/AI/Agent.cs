/*
 * Runs an agent through five states, each a coroutine named like its AIState value. AIStateMachine
 * starts the coroutine named by state and waits for it; that coroutine calls EnterState, loops
 * once per frame while state stays unchanged, then calls ExitState and ends. ChangeState only sets
 * fields, so transitions take effect at the running loop's next check. Every iteration refreshes
 * sensors, may relay the state to sibling components via SendMessage, and steers the NavMeshAgent.
 * Managed agents report sightings to the Manager and, while chasing or attacking, alarm nearby
 * agents.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace AI {

	[RequireComponent(typeof(NavMeshAgent))]
	public class Agent: Core {
	
		/// <summary>
		/// Order matters: Alarmer and Manager compare states with &gt; and &lt;, treating Chase and
		/// Attack as alert. Each name must match a coroutine method exactly.
		/// </summary>
		public enum AIState { Patrol, Investigation, Search, Chase, Attack }
		public enum PatrolMode { Loop, PingPong, Random }
		
		private NavMeshAgent nav;
		private Manager manager;
		private Entity ent;

		/// <summary>
		/// Awake clears this when no Manager is found, so manager is set whenever it is true.
		/// </summary>
		public bool isManaged;
		public bool useMessages;
		
		public Waypoints.Path path;
		private int curWaypoint;
		public PatrolMode patrol;
		
		public AIState state;
		/// <summary>
		/// Lets ExitState report the state being left, since state already holds the new one by
		/// then.
		/// </summary>
		private AIState previousState;
		
		public Color searchColor = Color.yellow;
		public Color alarmColor	 = Color.white;
		
		public float patrolSpeed = 3f;
		public float investigationSpeed = 4f;
		public float searchSpeed = 4.5f;
		public float chaseSpeed = 5f;
		public float attackSpeed = 6.5f;
		
		public float investigationWaitTime = 2f;
		public float chaseWaitTime = 4f;
		
		public float maxSearchDistance = 15f;
		public int searchPoints = 5;
		
		public float alarmRange = 35f;
		
		public float minAttackDistance = 3f;
		public float maxAttackDistance = 15f;
		
		IEnumerator AIStateMachine () {
			while(true) {
				yield return StartCoroutine(state.ToString());
			}	
		}
		
		/// <summary>
		/// The current iteration still finishes, so its SetDestination runs before the loop exits.
		/// </summary>
		public void ChangeState (AIState newState) {
			previousState = state;
			state = newState;
		}

		void EnterState () {
			nav.Resume();

			if (useMessages)
				gameObject.SendMessage("OnStateEnter", state, SendMessageOptions.DontRequireReceiver);
		}

		void ExecuteState () {
			if (useMessages)
				gameObject.SendMessage("OnStateExecute", state, SendMessageOptions.DontRequireReceiver);

			CheckSensorics();
		}
		
		void ExecuteStateLate () {
			if (useMessages)
				gameObject.SendMessage("OnStateLateExecute", state, SendMessageOptions.DontRequireReceiver);
		}
		
		void ExitState () {
			if (useMessages)
				gameObject.SendMessage("OnStateExit", previousState, SendMessageOptions.DontRequireReceiver);
			
			nav.Stop();
		}

		/// <summary>
		/// While in Chase or Attack, alarms neighbours within alarmRange every 2.5 seconds;
		/// otherwise it polls each frame.
		/// </summary>
		IEnumerator Alarmer () {
			while (true) {
				while(state > AIState.Search) {
					manager.AlarmAgents(transform.position, alarmRange, this);
					yield return new WaitForSeconds(2.5f);
				}
				
				yield return null;
			}
		}
		
		protected override void CheckSensorics () {
			base.CheckSensorics();
			
			if(isManaged) {
				if(targetInSight)
					manager.lastTargetPosition = lastTargetPosition;

				if(hearingTarget)
					manager.lastSoundPosition = lastSoundPosition;
			}
		}
		
		/// <summary>
		/// Core set Gizmos.matrix to this transform, so Vector3.zero is the agent's position here.
		/// </summary>
		protected override void OnDrawGizmos () {
			base.OnDrawGizmos();
			
			if(showGizmos) {
				Gizmos.color = alarmColor;
				Gizmos.DrawWireSphere(Vector3.zero, alarmRange);
				
				Gizmos.color = searchColor;
				Gizmos.DrawWireSphere(Vector3.zero, maxSearchDistance);
			}
		}
		
		void Awake () {
			nav = GetComponent<NavMeshAgent>();
			ent = GetComponent<Entity>();

			if(GameObject.FindGameObjectWithTag("GameController") != null)
				manager = GameObject.FindGameObjectWithTag("GameController").GetComponent<Manager>();

			if(manager == null) {
				isManaged	 	 = false;
			}
			
			if(isManaged)
				manager.AddAgent(this);
		}
		
		void Start () {
			curWaypoint		  = 0;

			StartCoroutine (AIStateMachine());
			
			if(isManaged)
				StartCoroutine(Alarmer());
		}

		IEnumerator Patrol () {
			EnterState();
			
			nav.speed = patrolSpeed;
			// Local, so ping-pong restarts forward each time Patrol is entered.
			bool reversedPatrol = false;
			
			while (state == AIState.Patrol) {
				ExecuteState();
				
				if (targetInSight)
					ChangeState(AIState.Chase);
				else if (hearingTarget)
					ChangeState(AIState.Investigation);

				
				List<Transform> waypoints = path.waypoints;
				
				// Only the switch depends on this test; the destination is reissued every frame.
				if(Pathfinding.InRange(transform.position, waypoints[curWaypoint].position, nav.stoppingDistance))
					switch (patrol) {
					case PatrolMode.Loop:
						if (curWaypoint == waypoints.Count - 1)
							curWaypoint = 0;
						else
							curWaypoint++;
						break;
					case PatrolMode.PingPong:
						// With 4 waypoints this visits 0,1,2,3,2,1,0,1,...
						if(reversedPatrol) 
							if(curWaypoint == 0) {
								reversedPatrol = false;
								curWaypoint++;
							}
							else
								curWaypoint--;
						else 
							if(curWaypoint == waypoints.Count - 1) {
								reversedPatrol = true;
								curWaypoint--;
							}
							else
								curWaypoint++;
						break;
					case PatrolMode.Random:
						int old = curWaypoint;
						// With one waypoint the loop is skipped and the index stays put.
						while(curWaypoint == old && waypoints.Count > 1)
							curWaypoint = Random.Range(0, waypoints.Count);
						break;
					}	
				
				nav.SetDestination(waypoints[curWaypoint].position);
				ExecuteStateLate();
				
				yield return null;
			}

			ExitState();
		}
		
		IEnumerator Investigation () {
			EnterState();
			
			nav.speed = investigationSpeed;
			float investigationTimer = 0f;
			
			while (state == AIState.Investigation) {
				ExecuteState();
				
				if (targetInSight)
					ChangeState(AIState.Chase);
				
				// The timer grows only while at the sound and not seeing the target; after 2 s by
				// default it leads to Search.
				if (Pathfinding.InRange(transform.position, lastSoundPosition, nav.stoppingDistance) && !targetInSight) {
					investigationTimer += Time.deltaTime;
					
					if(investigationTimer >= investigationWaitTime)
						ChangeState(AIState.Search);
				}

				nav.SetDestination(lastSoundPosition);
				ExecuteStateLate();
				
				yield return null;				
			}

			ExitState();
		}

		IEnumerator Search () {
			EnterState();
			
			nav.speed = searchSpeed;
			// Fixed at entry, so all search points are drawn around this spot.
			Vector3 origin = transform.position;
			Vector3 randomPosition = Pathfinding.RandomNavSphere(origin, maxSearchDistance, -1, true);
			int searched = 0;
			
			while (state == AIState.Search) {
				ExecuteState();
				
				if (targetInSight)	
					ChangeState(AIState.Chase);
				else if (hearingTarget)
					ChangeState(AIState.Investigation);

				// With searchPoints = 5, reaching the fifth point sets searched to 5 and the next
				// frame returns to Patrol.
				if(searched < searchPoints) {
					if (Pathfinding.InRange(transform.position, randomPosition, nav.stoppingDistance)) {
						randomPosition = Pathfinding.RandomNavSphere(origin, maxSearchDistance, -1, true);
						searched++;
					}
				}
				else {
					curWaypoint = Pathfinding.FindClosest(transform.position, path.waypoints.ToArray());
					ChangeState(AIState.Patrol);
				}

				nav.SetDestination(randomPosition);
				ExecuteStateLate();
				
				yield return null;
			}

			ExitState();
		}

		IEnumerator Chase () {
			EnterState();
			
			nav.speed = chaseSpeed;
			float chaseTimer = 0f;
			
			while (state == AIState.Chase) {
				ExecuteState();
				
				// Outside maxAttackDistance the timer is frozen; inside, sight means Attack, else
				// 4 s by default without sight means Search.
				if(Pathfinding.InRange(transform.position, lastTargetPosition, maxAttackDistance)) {
					if (targetInSight)	
						ChangeState(AIState.Attack);
					else {
						chaseTimer += Time.deltaTime;
						if(chaseTimer >= chaseWaitTime)
							ChangeState(AIState.Search);
					}
				}

				nav.SetDestination(lastTargetPosition);
				ExecuteStateLate();
				
				yield return null;
			}
			
			ExitState();
		}
		
		IEnumerator Attack () {
			EnterState();
			
			nav.speed = attackSpeed;

			while (state == AIState.Attack) {
				ExecuteState();

				if(Pathfinding.InRange(transform.position, lastTargetPosition, maxAttackDistance) && targetInSight) {
					if(Pathfinding.InRange(transform.position, lastTargetPosition, minAttackDistance))
						nav.Stop();
					else {
						// An earlier frame inside minAttackDistance may have stopped the agent.
						nav.Resume();
						nav.SetDestination(lastTargetPosition);
					}
				}
				else
					ChangeState(AIState.Chase);

				ExecuteStateLate();
				
				yield return null;
			}
			
			ExitState();
		}
	}
}
