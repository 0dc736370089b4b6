using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene loads, saved level progress and the level result screens, which pause the game.
/// </summary>
public class GameManager : SingeltonBase<GameManager>
{
	public enum SoundState
	{
		DOOR_OPENING_SOUND,
		PLAYERRUNSOUND,
		LEVELCOMPLETIONSOUND,
		LEVELFAIL,
		THUDSOUND,
		SCHOOLBELL,
		TEACHERGETTINGHURT,
		BLAST,
		PLAYEREATING,
		PLAYERLAUGHING,
		TIREPUNCTURE,
		BUTTONCLICKSOUND
	}

	public enum SceneIndexes
	{
		MAINMENU,
		PLAYSCENE
	}

	// Scene names in SceneIndexes order.
	private static readonly string[] SceneNames = new string[] { "MainMenu", "PlayScene" };

	// Saved index of the highest unlocked level; 0, the first level, is always open.
	private const string UnlockedLevelKey = "UnlockedLevel";

	public void LoadLoadingScreen(SceneIndexes scene)
	{
		SceneManager.LoadSceneAsync(SceneNames[(int)scene]);
	}

	/// <summary>
	/// level is the index just completed (Constants.selectedLevel), so level + 1 is unlocked.
	/// Replaying an earlier level never locks a later one.
	/// </summary>
	public void SaveNextLevel(int level)
	{
		if (level + 1 > PlayerPrefs.GetInt(UnlockedLevelKey, 0))
		{
			PlayerPrefs.SetInt(UnlockedLevelKey, level + 1);
		}
		PlayerPrefs.Save();
	}

	public void LevelComplete()
	{
		Instantiate(Resources.Load("uGUIMenus/LevelComplete"));
		Time.timeScale = 0;
	}

	public void LevelFail()
	{
		Instantiate(Resources.Load("uGUIMenus/LevelFail"));
		Time.timeScale = 0;
	}
}
