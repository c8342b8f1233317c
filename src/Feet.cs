/*
 * Decides whether the feet rest on the ground. It counts consecutive steps of touching anything
 * other than the player or the winning area while moving at 0.3 units per second or less. On every
 * step it writes whether the count has reached CollCounterBoundary into the parent Bird's
 * FeetOnGround, so any motion resets it to false.
 */
using UnityEngine;

public class Feet : MonoBehaviour {
	
	int collCounter;
	public int CollCounterBoundary = 100;
	public bool Colliding;	
	
	void FixedUpdate () {
		
		if (Colliding && rigidbody.velocity.magnitude <= 0.3f){
			collCounter ++;
		} else if (collCounter != 0) {
			collCounter = 0;
		}
		
		if (collCounter >= CollCounterBoundary){
			transform.parent.GetComponent<Bird>().FeetOnGround = true;
		} else {
			transform.parent.GetComponent<Bird>().FeetOnGround = false;
		}
	}
	
	void OnCollisionStay (Collision coll){
		// With several contacts, the last one reported in a step decides Colliding.
		if (coll.gameObject.tag != "Player" && coll.gameObject.name != "WiningArea"){
			Colliding = true;
		} else {
			Colliding = false;
		}
	}
	
	void OnCollisionExit (Collision coll){
		if (coll.gameObject.tag != "Player") {
			Colliding = false;
		}
	}
}
