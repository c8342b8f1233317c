/// <summary>
/// The camera states BASE, CREDITS and HIGHSCORE, numbered 0 to 2.
/// </summary>
public enum CamState {
	BASE,
	CREDITS,
	HIGHSCORE
}
