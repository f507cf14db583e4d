/// <summary>
/// Player progress that GameManager saves and loads, one PlayerPrefs key per field.
/// </summary>
[System.Serializable]
public class PlayerInfo
{
	public int XP;
	public int PLEVEL;
	public int GameMode;
	public int LevelCurrent;
	public int childAmount;
	public int PENERGY;
}
