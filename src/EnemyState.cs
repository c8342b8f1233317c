/// <summary>
/// Four enemy states, from IDLE to AGGRO, numbered 0 to 3.
/// </summary>
public enum EnemyState {
	IDLE,
	MOVE,
	FOLLOW,
	AGGRO
}
