/// <summary>
/// Two player kinds; Ground, listed first, is the default value.
/// </summary>
public enum PlayerType
{
	Ground,
	Bird
}
