/// <summary>
/// Indices into SoundController.gameSounds.
/// </summary>
public enum SoundType
{
	GAMEOVER = 1,
	OPEN_RATE_PANEL = 17,
	DOOR_OPEN = 19
}
