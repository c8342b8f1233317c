/*
 * A spinning pickup. Its parent object turns RotSpeed degrees per step. When an object tagged
 * Player enters the trigger, it plays the collect sound, adds points to Manager.Score, leaves
 * Manager.Collectables and retargets the camera. The parent, with the pickup inside it, is then
 * destroyed.
 */
using UnityEngine;

public class Collectable : MonoBehaviour {
	
	Manager manager;
	SoundMachine collectSoundMachine;
	public float RotSpeed;
	public int points = 1;
	
	// Use this for initialization
	void Start () {
		if (manager == null) {
			manager = GameObject.FindGameObjectWithTag("Manager").GetComponent<Manager>();
		}
		
		if (collectSoundMachine == null) {
			collectSoundMachine = GameObject.FindGameObjectWithTag("MainCamera").transform.FindChild("CollectSoundMachine").GetComponent<SoundMachine>();
		}
	}
	
	void FixedUpdate () {
		transform.parent.Rotate(new Vector3(0, RotSpeed, 0));
	}
	void OnTriggerEnter(Collider coll){
		if (coll.gameObject.tag == "Player"){
			collectSoundMachine.Happening = true;
			
			manager.Score += points;
			// Must come before SetNextTarget, which reads Collectables[0] and would otherwise aim
			// at this pickup again.
			manager.Collectables.Remove (this.gameObject);
			Camera.main.GetComponent<CameraMovement>().SetNextTarget();
			
			Destroy (transform.parent.gameObject);
		}
	}
}
