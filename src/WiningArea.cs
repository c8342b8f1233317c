using UnityEngine;

/// <summary>
/// Tells the manager whether the bird is inside the area, and wins the level once the bird stands in
/// it on its feet with all goodies collected.
/// </summary>
public class WiningArea : MonoBehaviour {
	
	Manager manager;
	Bird player;
	SoundMachine winSoundMachine;
	
	void Start () {
		manager = GameObject.FindGameObjectWithTag("Manager").GetComponent<Manager>();
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<Bird>();
		winSoundMachine = GameObject.Find("WinSoundMachine").GetComponent<SoundMachine>();
	}
	
	void FixedUpdate () {
		if (manager.IsInWinningArea && manager.CollectedAll && player.FeetOnGround && !manager.Won){
			manager.Won = true;
			winSoundMachine.Happening = true;
		}
	}
	
	void OnTriggerEnter (Collider coll){
		if (coll.gameObject.tag == "Player"){
			manager.IsInWinningArea = true;
		}
	}
	
	void OnTriggerExit (Collider coll){
		if (coll.gameObject.tag == "Player"){
			manager.IsInWinningArea = false;
		}
	}
}
