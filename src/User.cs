/// <summary>
/// A player's best times: one for each playable level and one for a whole run; 2000 means none.
/// </summary>
[System.Serializable]
public class User {
	
	public string UserName;
	public float[] UserScore;
	public float TotalScore = 2000;
	
	public User (string userName, int levels) {
		UserName = userName;
		UserScore = new float[levels];
		for (int i = 0; i < levels; i++){
			UserScore[i] = 2000;
		}
	}
}
