/// <summary>
/// Level outcome; a new GameManager holds Play until Win or Lose.
/// </summary>
public enum GameState
{
	Play,
	Win,
	Lose
}
