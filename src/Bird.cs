/*
 * Drives the player bird each physics step. Movement input becomes camera-relative forces and Jump
 * gives an upward impulse. Holding Jump also flaps the wings and plays the flap sound. For a few
 * steps after a contact the bird sheds feathers, and falling below the Manager's WorldDepth
 * reloads the level. Collision callbacks only set flags (collision, OnGround), which FixedUpdate
 * then reads; FeetOnGround is written from outside by Feet. Start must find the named sound
 * machines, the Manager and both wing children before any FixedUpdate.
 */
using UnityEngine;

public class Bird : MonoBehaviour {
	
	public float force = 3;
	public bool FeetOnGround;
	bool collision;
	int collcounter = -1;
	public bool OnGround;
	public bool controlLock;
	
	public bool CanFly = true;
	
	GameObject LeftWing;
	GameObject RightWing;
	int flapDirection;
	float flapSpeed = 5;
	float startWingPos;
	float actWingPos;
	float targetWingPos;
	int direction;
	bool start;
	
	Quaternion leftStartWingRot;
	Quaternion rightStartWingRot;
	
	Manager manager;
	SoundMachine charSoundMachine;
	SoundMachine squeekSoundMachine;
	
	void Start () {
		
		// Scene indices 1 and 2 begin with flight and all movement input disabled.
		if (Application.loadedLevel == 1 || Application.loadedLevel == 2){
			CanFly = false;
			controlLock = true;
		}
		if (charSoundMachine == null) {
			charSoundMachine = GameObject.Find ("CharSoundMachine").GetComponent<SoundMachine>();
		}
		if (squeekSoundMachine == null) {
			squeekSoundMachine = GameObject.Find ("SqueekSoundMachine").GetComponent<SoundMachine>();
		}
		if (!manager){
			manager = GameObject.Find("Manager").GetComponent<Manager>();
		}	
		
		LeftWing = transform.FindChild("LeftWing").gameObject ;
		RightWing = transform.FindChild("RightWing").gameObject;
	
		// Rest rotations are kept so FlapWing can snap each wing back as soon as Jump is released.
		leftStartWingRot = LeftWing.transform.localRotation;
		rightStartWingRot = RightWing.transform.localRotation;
	}
	

	void FixedUpdate () {
		Movement ();
		
		FlapWing(LeftWing);
		FlapWing(RightWing);		
		
		if (collision){
			FeatherExplosion();
		}
		DepthBoundary ();
	}
	
	void OnCollisionEnter(Collision coll){
		collision = true;
		squeekSoundMachine.Happening = true;
	}
	
	void OnCollisionExit(Collision coll){
		OnGround = false;
	}
	
	void OnCollisionStay(Collision coll){
		if (coll.gameObject.tag == "Pillar"){
			OnGround = true;
		}
	}
	
	/// <summary>
	/// ForceMode.Acceleration ignores mass, so changing the rigidbody's mass does not change
	/// steering. Forward thrust is applied only while the bird is within 15 units of the camera.
	/// </summary>
	void Movement () {
		if (!manager.Won && !controlLock){
			if (Input.GetAxisRaw ("Horizontal") > 0){
				rigidbody.AddForce (Camera.main.transform.right * force, ForceMode.Acceleration);
			} else if (Input.GetAxisRaw ("Horizontal") < 0){
				rigidbody.AddForce (Camera.main.transform.right * -1 * force, ForceMode.Acceleration);
			}
			
			if (Input.GetAxisRaw ("Vertical") > 0 && Vector3.Distance(Camera.main.transform.position, transform.position) < 15){
				rigidbody.AddForce (Camera.main.transform.forward* force, ForceMode.Acceleration);
			} else if (Input.GetAxisRaw ("Vertical") < 0){
				rigidbody.AddForce (Camera.main.transform.forward  * force * -1, ForceMode.Acceleration);
			}
			
			// The impulse is added on every physics step Jump is held, so holding it keeps
			// climbing rather than giving one hop.
			if (Input.GetButton("Jump") && CanFly){
				rigidbody.AddForce (0, force, 0, ForceMode.Impulse);
				}
		}
	}
	
	void DepthBoundary () {
		if (transform.position.y < manager.WorldDepth){
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	
	/// <summary>
	/// collcounter at -1 means idle. A collision starts it at 0 and it is raised to 1 on the same
	/// step. Steps 1 to 9 emit at 20 times the speed, so a speed of 2 gives a rate of 40. At 10
	/// emission stops and the flag clears.
	/// </summary>
	void FeatherExplosion () {
		
		
		if (collcounter == -1 && collision){
			collcounter = 0;
		}
		
		if (collcounter > -1){
			collcounter ++;
		}
		if (collcounter >= 10){
			collcounter = -1;
			collision = false;
			particleSystem.enableEmission = false;
		} else if (collcounter != -1 && collision){
			particleSystem.emissionRate = rigidbody.velocity.magnitude * 20;
		particleSystem.enableEmission = true;	
		}
	}
	
	/// <summary>
	/// Both wings share actWingPos and direction. The first call comes with LeftWing and sets the
	/// range to run from 80 down to -80, starting downward. Each call moves the shared position 5
	/// degrees and reverses the direction at either end. Because there are two calls per step, a
	/// full sweep takes 16 steps.
	/// </summary>
	void FlapWing (GameObject wing){
		if (!start){
			if (wing.name == "LeftWing"){
				direction = -1;
				targetWingPos = -80;
			} else {
				direction = 1;
				targetWingPos = 80;
			}
			start = true;
			startWingPos = targetWingPos * -1;
			actWingPos = startWingPos;
		}
	
		if (Input.GetButton("Jump")){
			
			charSoundMachine.Happening = true;
			
			actWingPos += flapSpeed * direction;
			if (actWingPos <= targetWingPos || actWingPos >= startWingPos){
				direction *= -1;
			}
		
			// Rotate is relative, turning the wing 5 degrees about local z in the current
			// direction on each call.
			wing.transform.Rotate (new Vector3(0,0,flapSpeed * direction));
		} else {
			
			charSoundMachine.Happening = false;
			
			if (wing.name == "LeftWing"){
				wing.transform.localRotation = leftStartWingRot;
			} else {
				wing.transform.localRotation = rightStartWingRot;
			}
		}
	}

}
