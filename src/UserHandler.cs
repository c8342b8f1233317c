using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads and writes the users' scores in Users.dat, asks for the player's name when start is pressed
/// and keeps the player's better times.
/// </summary>
public class UserHandler : MonoBehaviour {
	
	public List<User> Users = new List<User>();
	public bool PressedStart;
	
	string userName = "";
	Manager manager;
	
	string FilePath {
		get { return Application.persistentDataPath + "/Users.dat"; }
	}
	
	void Start () {
		manager = GameObject.Find("Manager").GetComponent<Manager>();
		Users = BinaryFileHelper.ReadFromFile(FilePath) as List<User> ?? new List<User>();
	}
	
	void Update () {
		// No name, no start.
		if (PressedStart && Input.GetKey(KeyCode.Return) && userName != ""){
			PressedStart = false;
			DontDestroyOnLoad(gameObject);
			Application.LoadLevel(1);
		}
	}
	
	void OnGUI () {
		if (PressedStart){
			userName = GUI.TextField(new Rect(Screen.width / 2 - 200, Screen.height / 2, 400, 60), userName, manager.ActGUISkin.GetStyle("InputName"));
		}
	}
	
	/// <summary>
	/// keeps the user's better time of each level and the better total
	/// </summary>
	public void UpdateUserScore (float[] levelTime) {
		User user = Users.Find(u => u.UserName == userName);
		if (user == null){
			user = new User(userName, levelTime.Length);
			Users.Add(user);
		}
		
		float total = 0;
		for (int i = 0; i < levelTime.Length; i++){
			total += levelTime[i];
			if (levelTime[i] < user.UserScore[i]){
				user.UserScore[i] = levelTime[i];
			}
		}
		if (total < user.TotalScore){
			user.TotalScore = total;
		}
	}
	
	/// <summary>
	/// writes the users to Users.dat; the handler is done then, the menu brings its own
	/// </summary>
	public void WriteUsers () {
		BinaryFileHelper.WriteToFile(FilePath, Users);
		Destroy(gameObject);
	}
}
