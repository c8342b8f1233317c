using UnityEngine;

/// <summary>
/// Counts each playable level's time from its start, stops when the level is won, shows it through
/// Manager.Timer and keeps it in LevelTime across the scenes.
/// </summary>
public class Timer : MonoBehaviour {
	
	public float[] LevelTime;
	
	Manager manager;
	
	void Start () {
		DontDestroyOnLoad(gameObject);
		LevelTime = new float[Application.levelCount - 2];
	}
	
	void Update () {
		if (Application.loadedLevel == 0 || Application.loadedLevel == Application.levelCount - 1){
			return;
		}
		
		// A new manager means the level was (re)loaded: its time starts again.
		if (!manager){
			manager = GameObject.Find("Manager").GetComponent<Manager>();
			LevelTime[Application.loadedLevel - 1] = 0;
		}
		
		if (!manager.Won){
			LevelTime[Application.loadedLevel - 1] += Time.deltaTime;
		}
		manager.Timer = LevelTime[Application.loadedLevel - 1];
	}
}
