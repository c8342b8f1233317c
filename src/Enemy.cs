/*
 * A hovering enemy. Each step it receives a constant upward force, chooses a state from its
 * distance to the player and random timers, then acts on that state and tints itself. Hostile
 * states fade the tint toward red and calm ones toward white. Touching the player, or an object
 * named Feet, reloads the level.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

	public float AttackBoundary = 9;
	public float AggroBoundary = 15;
	
	GameObject player;
	Color actColor;
	SoundMachine EnemySoundMachine;
	int maxStateCounter = 200;
	int minStateDuration = 200;
	int maxStateDuration = 600;
	int maxAggroCounterBoundary = 100;
	int stateCounter;
	int chance;
	float idleSpeed = 3;
	float moveLerpSpeed = 0.015f;
	float followLerpSpeed = 0.02f;
	float enemyLerpRange = 10;
	float DistanceToPlayer;
	 
	Transform rayCastHitObj;
	RaycastHit hit;
	EnemyState actEnemyState;
	Vector3 moveTargetPos;
	
	int aggroCounter;
	
	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player");
		moveTargetPos = new Vector3 (transform.position.x, transform.position.y - 7, transform.position.z);
		EnemySoundMachine = GameObject.Find ("EnemySoundMachine").GetComponent<SoundMachine>();
		actColor = new Color (1,1,1);
	}
	
	void FixedUpdate () {
		rigidbody.AddForce (new Vector3(0,14.22f,0));
		
		move (EnemyStateSetter ());
	}
	
	/// <summary>
	/// Inside AggroBoundary and not yet following, each step adds to aggroCounter; after 101 such
	/// steps the state becomes FOLLOW. Outside that range, the current state persists until
	/// stateCounter reaches maxStateCounter. A new duration in [200, 600) is then drawn, and
	/// Random.Range(1,3) yields 1 or 2. That gives an even chance of MOVE, toward a random point
	/// within 10 units per axis, or IDLE. Being closer than AttackBoundary forces FOLLOW regardless
	/// of the rest.
	/// </summary>
	EnemyState EnemyStateSetter () {
		
		
		if (Vector3.Distance (player.transform.position, transform.position) < AggroBoundary) {
			if (actEnemyState != EnemyState.FOLLOW) {
				actEnemyState = EnemyState.AGGRO;
			
				EnemySoundMachine.Happening = true;
			
				aggroCounter ++;
				if (aggroCounter > maxAggroCounterBoundary){
				actEnemyState = EnemyState.FOLLOW;
				aggroCounter = 0;
				} 
			}
	
		} else {
			if (stateCounter < maxStateCounter) {
				stateCounter ++;

			} else {
				stateCounter = 0;
				maxStateCounter = Random.Range (minStateDuration, maxStateDuration);
				chance = Random.Range (1,3);
				
				if (chance == 1){
					moveTargetPos = new Vector3 (transform.position.x + Random.Range(enemyLerpRange * -1, enemyLerpRange), transform.position.y + Random.Range(enemyLerpRange * -1, enemyLerpRange), transform.position.z + Random.Range(enemyLerpRange * -1, enemyLerpRange));	
					
					actEnemyState = EnemyState.MOVE;
				} else {
					actEnemyState = EnemyState.IDLE;
				}
					
			}
		}
				
		if (Vector3.Distance (player.transform.position, transform.position) < AttackBoundary) {
			actEnemyState = EnemyState.FOLLOW;			
		}		
		
		return actEnemyState;
	}
	
	/// <summary>
	/// IDLE spins 3 degrees per step. MOVE closes 1.5% of the gap to moveTargetPos each step, and
	/// FOLLOW closes 2% of the gap to the player. AGGRO holds position and is the only state that
	/// keeps aggroCounter running. The tint moves 10% toward its target per step and is written to
	/// this renderer and to every direct child's renderer.
	/// </summary>
	void move (EnemyState enemyState) {
		switch (enemyState) {
		case EnemyState.IDLE:
			aggroCounter = 0;
			
			actColor = Color.Lerp (actColor, Color.white, 0.1f);
			
			transform.Rotate(0, idleSpeed, 0);
			break;
			
		case EnemyState.MOVE:
			aggroCounter = 0;
			
			actColor = Color.Lerp (actColor, Color.white, 0.1f);
			
			transform.position = Vector3.Lerp(transform.position, moveTargetPos, moveLerpSpeed);
			break;
		
		case EnemyState.FOLLOW:
			aggroCounter = 0;

			
			
			actColor = Color.Lerp (actColor, Color.red, 0.1f);
			
			transform.position = Vector3.Lerp(transform.position, player.transform.position, followLerpSpeed);
			break;
		
		case EnemyState.AGGRO:
			
			actColor = Color.Lerp (actColor, Color.red, 0.1f);			
			
			break;	
		}
		
		renderer.material.SetColor ("_Color", actColor);
		for (int i = 0;  i < transform.childCount; i++){
			transform.GetChild(i).renderer.material.SetColor ("_Color", actColor);
		}
	}
	
	void OnCollisionEnter (Collision coll) {
		if (coll.gameObject.tag == "Player" || coll.gameObject.name == "Feet"){
			Application.LoadLevel(Application.loadedLevel);
		}
	}
}
