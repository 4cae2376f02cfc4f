/// <summary>
/// The offer the game-over menu shows.
/// </summary>
public enum GameOverButton
{
	Restart,
	Gift,
	Revive,
	VideoReward,
	UnlockTattoo
}
