/*
 * Tints a projector to show the agent's current state, like Visualizer, and each frame switches
 * which layers it ignores depending on whether the object is above height.
 */
using UnityEngine;
using AI;

public class FOV : MonoBehaviour {
	
	public float height = 25f;
	
	public Color patrolling = Color.blue;
	public Color investigating = Color.yellow;
	public Color searching = Color.yellow;
	public Color chasing = Color.red;
	public Color attacking = Color.red;
	
	public LayerMask higher;
	public LayerMask lower;
	
	private Projector proj;
	
	public Material projectorMat;
	
	void Awake () {
		proj = GetComponent<Projector>();
		
		if(proj == null)
			proj = gameObject.AddComponent<Projector>();
		
		// Each projector gets its own copy, so that agents sharing projectorMat keep their own colour.
		proj.material = new Material(projectorMat);
		// Needs an Agent on the same object; the projector's cone uses its sight angle.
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
		
		proj.material.color = c;
	}
	
	void Update () {
		// Above 25 units by default the higher mask applies, at or below it the lower mask.
		if(transform.position.y > height) {
			GetComponent<Projector>().ignoreLayers = higher;
		}
		else {
			GetComponent<Projector>().ignoreLayers = lower;
		}
	}
}
