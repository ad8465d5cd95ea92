/*
 * Hides the cursor and, on the first key press or once timer counts down to zero, deactivates
 * every child object and activates player.
 */
using UnityEngine;
using AI;

public class Demo : MonoBehaviour {

	public GameObject player;

	public float timer = 5f;
	
	bool flyMode = true;
	
	void Update () {
		Screen.showCursor = false;
		
		if(flyMode && Input.anyKey) {
			foreach (Transform o in transform)
				o.gameObject.SetActive(false);
			flyMode = false;
			
			player.SetActive(true);
		}
		
		if (timer <= 0) {
			foreach (Transform o in transform)
				o.gameObject.SetActive(false);
			flyMode = false;
			
			player.SetActive(true);
		}
		else {
			timer -= Time.deltaTime;
		}
	}
	
	void OnGUI () {
	}
}
