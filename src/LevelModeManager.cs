/*
 * Builds the standard level list from stored progress when the menu is enabled and loads a level
 * scene on request. It follows the same steps as the killer and sandbox managers, with its own
 * PlayerPrefs keys. Unlike the killer manager, it does not call PlayerPrefs.Save here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelModeManager : MonoBehaviour {
	
	public static LevelModeManager instance;
	public LevelButton[] levelButtons;
	public Level[] levels;

	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		Initialize();
	}

	/// <summary>
	/// Stored 0 or a missing key means locked, 1 means unlocked and 2 means passed, and level 0 is
	/// always at least unlocked. For example, with no saved data only the first button is usable.
	/// </summary>
	void Initialize()
	{
		PlayerPrefs.SetInt("maxLevelID", levelButtons.Length - 1);
		levels = new Level[levelButtons.Length];
		for (int i = 0; i < levelButtons.Length; i++)
		{
			int levelProgress =  PlayerPrefs.GetInt("LevelModeLevel" + i, 0);
			if (i == 0 && levelProgress < 1)
				levelProgress = 1;
			LProgress levelState = levelProgress == 2? LProgress.passed: levelProgress == 1? LProgress.unlocked: LProgress.locked;
			levels[i] = new Level(i, levelButtons[i].levelName, levelState);
			levelButtons[i].state = (LevelButtonState)levelState;
		}
	}

	public void GotoLevel(int levelID)
	{
		PlayerPrefs.SetInt("currentLevel", levelID);
		// Scene names are the prefix plus the index, e.g. "LevelMode3" for levelID 3.
		SceneManager.LoadScene("LevelMode"+ levelID);
	}

	public void SetActiveFalse()
	{
		gameObject.SetActive(false);
	}
}

/// <summary>
/// A plain record of one level's index, name and progress that the managers rebuild on each enable.
/// </summary>
[System.Serializable]
public class Level
{
	public string name;
	public int id;
	public LProgress progress;


	public Level(int _id, string _name, LProgress _progress)
	{
		name = _name;
		id = _id;
		progress = _progress;
	}
}
