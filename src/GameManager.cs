/*
 * Holds the run's player record, the joystick position and the game state, and keeps the record in
 * PlayerPrefs under one key per field. LoadPlayerData reads every key, with LevelCurrent
 * defaulting to 1 and the rest to 0. Win moves LevelCurrent up by one and Lose only sets the
 * state, and both then save all six fields.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public PlayerInfo playerInfo = new PlayerInfo();
	// The on-screen joystick writes its position here.
	public Vector2 JoyPos;
	public GameState gameState;

	public void LoadPlayerData()
	{
		playerInfo.XP = PlayerPrefs.GetInt("XP");
		playerInfo.PLEVEL = PlayerPrefs.GetInt("PLEVEL");
		playerInfo.GameMode = PlayerPrefs.GetInt("GameMode");
		playerInfo.LevelCurrent = PlayerPrefs.GetInt("LevelCurrent", 1);
		playerInfo.childAmount = PlayerPrefs.GetInt("childAmount");
		playerInfo.PENERGY = PlayerPrefs.GetInt("PENERGY");
	}

	void SavePlayerData()
	{
		PlayerPrefs.SetInt("XP", playerInfo.XP);
		PlayerPrefs.SetInt("PLEVEL", playerInfo.PLEVEL);
		PlayerPrefs.SetInt("GameMode", playerInfo.GameMode);
		PlayerPrefs.SetInt("LevelCurrent", playerInfo.LevelCurrent);
		PlayerPrefs.SetInt("childAmount", playerInfo.childAmount);
		PlayerPrefs.SetInt("PENERGY", playerInfo.PENERGY);
	}

	//-----------------------
	public void Win()
	{
		gameState = GameState.Win;
		playerInfo.LevelCurrent++;
		SavePlayerData();
	}

	//-----------------------
	public void Lose()
	{
		gameState = GameState.Lose;
		SavePlayerData();
	}
}
