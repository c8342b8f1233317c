/*
 * A chase camera. Each physics step it eases toward a point 10 units from the player on the side
 * away from targetPosition, and holds its height at least 2 units above ActTargetPos. It always
 * turns to face the player. SetNextTarget, called by Collectable after a pickup, aims ActTargetPos
 * at the first remaining collectable, or at the winning area once none are left.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {
	
	GameObject player;
	GameObject winingArea;
	Manager manager;
	Vector3 targetPosition;
	Vector3 offsetPosition;	
	
	float camLerpSpeed = 0.05f;
	float camFixSpeed = 0.1f;
	float camYToTragetYboundary = 2;
	
	bool yIsBelow;
	
	public Vector3 ActTargetPos;
	
	void Start () {
		if (player == null) {
			player = GameObject.FindGameObjectWithTag ("Player");
		}		
		
		if (!winingArea){
			winingArea = GameObject.Find ("WiningArea");
		}
		
		if (!manager){
			manager = GameObject.Find ("Manager").GetComponent<Manager>();
		}
	}
	

	void FixedUpdate () {
		
		// Following stops within 2.3 units of the winning area, so the camera freezes while the
		// player stands there. Each step closes 5% of the remaining gap.
		if (Vector3.Distance (player.transform.position, winingArea.transform.position) > 2.3f){
			transform.position = Vector3.Lerp (transform.position, player.transform.position + (player.transform.position - targetPosition).normalized * 10 , camLerpSpeed);			} 
			
		if (transform.position.y < ActTargetPos.y + camYToTragetYboundary) {
				
			transform.position = new Vector3 (transform.position.x, Mathf.Lerp (transform.position.y, ActTargetPos.y + camYToTragetYboundary, camFixSpeed), transform.position.z);
		} 
		
		
		offsetPosition = new Vector3 (ActTargetPos.x, ActTargetPos.y - 10, ActTargetPos.z);
		// targetPosition is computed after the move, so each move uses the previous step's value.
		// It is zero on the first step.
		targetPosition = offsetPosition + (ActTargetPos - player.transform.position).normalized*10;
		
		transform.LookAt (player.transform.position);
	}
	
	public void SetNextTarget () {
		if (manager == null) {
			manager = GameObject.Find ("Manager").GetComponent<Manager> ();
		}
				
		if (manager.Collectables.Count != 0) {
			ActTargetPos = manager.Collectables [0].transform.position;
		} else {
			ActTargetPos = winingArea.transform.position;
		}
	}
}
