/// <summary>
/// Four enemy bird states, from IDLE to CHARGE, numbered 0 to 3.
/// </summary>
public enum EnemyBirdState {
	IDLE,
	AGGRO,
	FOLLOW,
	CHARGE
}
