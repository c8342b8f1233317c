/*
 * An enemy bird that flaps both wings on every physics step. BirdStateHandler picks a state from
 * its distance to the player. Movement then acts on that state, advances counters and can change
 * state itself: AGGRO to FOLLOW, FOLLOW to CHARGE or AGGRO, CHARGE to FOLLOW. Every step ends by
 * lerping toward the movement point. While goHome is set the state actions are skipped and the
 * bird heads for StartPos until it is within 8 units. Feathers burst for a few steps after any
 * collision.
 */
using UnityEngine;

public class EnemyBird : MonoBehaviour {

	
	int followCounter;
	int moveCounter;
	int chargeCounter;
	int gravityCounter;
	
	int collcounter = -1;
	public int AggroBoundary = 60;
	public int FollowBoundary = 800;
	public int MoveBoundary = 80;
	public int ChargeBoundary = 100;
	public int ChargeTimeBoundary = 10;
	public int GravityBoundary = 200;
	int aggroCounter;
	
	public float AggroRange = 18; 
	public float ChargeRange = 8;
	public float FollowRange = 6; 
	public float StartPosRange = 150;
	public float IdleRange = 20;
	public float MoveSpeed = 0.03f;
	public float ChargeSpeed = 0.3f;
	public float LerpSpeed;
	float flapSpeed = 5;
	float startWingPos;
	float actWingPos;
	float targetWingPos;
	
	Vector3 StartPos;
	Vector3 movement;
	
	Bird player;
	
	SoundMachine enemyBirdSound;
	
	public bool collision;
	public bool goHome;
	public bool gotNudge;
	
	GameObject LeftWing;
	GameObject RightWing;
	
	public EnemyBirdState ActEnemyState;
	
	int flapDirection;
	int direction;
	bool start;
	
	// Use this for initialization
	void Start () {
		if (!player){
			player = GameObject.Find ("Bird").GetComponent <Bird>();
		}
		if (!enemyBirdSound){
			enemyBirdSound = GameObject.Find ("EnemySoundMachine").GetComponent<SoundMachine>();
		}
		
		// CHARGE raises LerpSpeed to ChargeSpeed. Only IDLE wander picks and FOLLOW set it back.
		LerpSpeed = MoveSpeed;
		
		StartPos = transform.position;
		movement = new Vector3(transform.position.x + Random.Range(-3f, 3f), transform.position.y + Random.Range(0f, 4f), transform.position.z + Random.Range(-3f, 3f));
		
		LeftWing = transform.FindChild("LeftWing").gameObject;
		RightWing = transform.FindChild("RightWing").gameObject;
		
		rigidbody.AddTorque (Random.Range(30f,100f), Random.Range(30f,100f), Random.Range(30f,100f));
	}
	
	
	void FixedUpdate () {
		FlapWing(LeftWing);
		FlapWing(RightWing);
		BirdStateHandler();
		
		Movement ();
		FeatherExplosion ();
		
	}
	
	
	void BirdStateHandler () {
		float Distance = Vector3.Distance(transform.position, player.transform.position);
		//State Transitions
		
		if (Distance > ChargeRange && ActEnemyState == EnemyBirdState.CHARGE){
			ActEnemyState = EnemyBirdState.FOLLOW;
		}

		if (Distance < AggroRange 
		&& ActEnemyState != EnemyBirdState.CHARGE){
		
			if (Distance < FollowRange){
				ActEnemyState = EnemyBirdState.FOLLOW;
			} else if (ActEnemyState != EnemyBirdState.FOLLOW){
				ActEnemyState = EnemyBirdState.AGGRO;
			}
		} else if (ActEnemyState != EnemyBirdState.CHARGE){
			ActEnemyState = EnemyBirdState.IDLE;
		}
		
		if (followCounter > FollowBoundary ){
			followCounter = 0;
		}
	}
	
	void Movement () {
		// On every 201st step the vertical velocity is zeroed, dropping any fall speed built up
		// since the last reset.
		gravityCounter ++;
		if (gravityCounter > GravityBoundary){
			rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0, rigidbody.velocity.z);
			gravityCounter = 0;
		}
		
		
		Debug.Log (ActEnemyState);
		if (!goHome){
		switch(ActEnemyState){
			case EnemyBirdState.AGGRO:
				followCounter = 0;
				
				// The tag is compared first so it is assigned only when it differs.
				if (enemyBirdSound.SoundFileTag != "aggressive"){
					enemyBirdSound.SoundFileTag = "aggressive";
				}
				
				enemyBirdSound.WaitBetweenClips = 0.5f;
				enemyBirdSound.Happening = true;
				
				// aggroCounter starts at 0, so AGGRO runs 61 counting steps and turns into FOLLOW
				// on the next one. AGGRO never updates movement, so the bird keeps drifting toward
				// its last point.
				if (aggroCounter > AggroBoundary){
					aggroCounter = 0;
					ActEnemyState = EnemyBirdState.FOLLOW;
				} else {
					aggroCounter ++;
				}
			break;
			
			case EnemyBirdState.IDLE:
				
				
				// An idle bird more than IdleRange (20) from StartPos is sent home. goHome then
				// blocks new wander points.
				if (Vector3.Distance(transform.position, StartPos) > IdleRange){
					movement = StartPos;
					goHome = true;
					Debug.Log("Call");
				}
				
				
				followCounter = 0;
				aggroCounter = 0;
			
				// A wander point is picked within 3 units per axis. moveCounter then restarts at a
				// random value in [0, 80), so the next pick comes after roughly 1 to 81 steps.
				if (moveCounter > MoveBoundary && !goHome){
					LerpSpeed = MoveSpeed;
					movement = new Vector3(transform.position.x + Random.Range(-3f, 3f), transform.position.y + Random.Range(-3f, 3f), transform.position.z + Random.Range(-3f, 3f));
					moveCounter = Random.Range (0, 80);
				} else {
					moveCounter ++;
				}
				
				
			break;
			
			case EnemyBirdState.FOLLOW:
				followCounter ++;
				// Chases the player's current position. Because chargeCounter is not reset between
				// follows, a charge starts on its 101st count. After FollowBoundary follow steps
				// the bird drops back to AGGRO, which clears followCounter.
				if (followCounter < FollowBoundary){
					aggroCounter = 0;
					
					LerpSpeed = MoveSpeed;
					
					movement = player.transform.position;
					
					chargeCounter ++;
					if (chargeCounter > ChargeBoundary){
						Debug.Log ("CHARGE!");
						ActEnemyState = EnemyBirdState.CHARGE;
						chargeCounter = 0;
					}
				} else {
					ActEnemyState = EnemyBirdState.AGGRO;
				}				
			break;
			
			case EnemyBirdState.CHARGE:
				chargeCounter ++;
				
				if (enemyBirdSound.SoundFileTag != "enemy"){
					enemyBirdSound.SoundFileTag = "enemy";
				}
				
				enemyBirdSound.WaitBetweenClips = 0;
				enemyBirdSound.Happening = true;
				
				LerpSpeed = ChargeSpeed;
				movement = player.transform.position;
				
				// chargeCounter restarts at 0 when a charge begins, so a charge lasts 11 steps at
				// a 30% lerp before returning to FOLLOW.
				if (chargeCounter > ChargeTimeBoundary){
					ActEnemyState = EnemyBirdState.FOLLOW;
					chargeCounter = 0;
				}
			break;
			
		default:
			ActEnemyState = EnemyBirdState.IDLE;
			break;
			}
		}
		
		// Whatever the state, straying more than StartPosRange (150) from the object named Manager
		// forces goHome. The bird keeps the LerpSpeed it had at that moment, which can be
		// ChargeSpeed.
		if (Vector3.Distance( transform.position, GameObject.Find("Manager").transform.position) > StartPosRange){
			movement = StartPos;
			goHome = true;
			Debug.Log("Call");
		}
		
		if (Vector3.Distance(transform.position, StartPos) < 8 && goHome){
			goHome = false;
			Debug.Log("Uncall");
		}
		
		// Each step covers a LerpSpeed fraction of the remaining distance. At 0.03 with the target
		// 10 units away, the bird moves 0.3 units.
		transform.position = Vector3.Lerp(transform.position, movement, LerpSpeed);
	}

	
	/// <summary>
	/// Uses the same shared-counter sweep as the player's wings, but runs every step with no input
	/// check and no reset to the rest pose.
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
			
		
		actWingPos += flapSpeed * direction;
		if (actWingPos <= targetWingPos || actWingPos >= startWingPos){
			direction *= -1;
		}
	
		wing.transform.Rotate (new Vector3(0,0,flapSpeed * direction));
	
	}
	
	void OnCollisionEnter(Collision coll){
		collision = true;
	}
	
	/// <summary>
	/// Emits at 20 times the speed for steps 1 to 9 after a collision, then clears the flag at step
	/// 10.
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
}
