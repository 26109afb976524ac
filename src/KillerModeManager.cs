/*
 * Builds the killer-mode level list when the menu object is enabled and loads a killer-mode scene
 * on request. Initialize reads each level's stored progress, pushes it into the matching
 * LevelButton, and writes the highest level index and each level's reward to PlayerPrefs.
 * GotoLevel is reached through the static instance, set in Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class KillerModeManager : MonoBehaviour {

	public static KillerModeManager instance;
	public LevelButton[] levelButtons;
	public Level[] levels;
	public int[] levelRewards;


	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		Initialize();
	}

	/// <summary>
	/// levelRewards must have at least as many entries as levelButtons, or indexing it throws.
	/// Stored progress 0 is locked, 1 unlocked and 2 passed; for example, a stored 2 gives
	/// LProgress.passed and a passed button. Any other stored value also counts as locked, but
	/// level 0 is raised to at least unlocked.
	/// </summary>
	void Initialize()
	{
		PlayerPrefs.SetInt("maxKillerLevelID", levelButtons.Length - 1);
		levels = new Level[levelButtons.Length];
		for (int i = 0; i < levelButtons.Length; i++)
		{
			PlayerPrefs.SetInt("killerLevelReward" + i, levelRewards[i]);
			int levelProgress =  PlayerPrefs.GetInt("KillerModeLevel" + i, 0);
			if (i == 0 && levelProgress < 1)
				levelProgress = 1;
			LProgress levelState = levelProgress == 2? LProgress.passed: levelProgress == 1? LProgress.unlocked: LProgress.locked;
			levels[i] = new Level(i, levelButtons[i].levelName, levelState);
			levelButtons[i].state = (LevelButtonState)levelState;
		}
		// Saves the reward and max-ID keys written in the loop.
		PlayerPrefs.Save();
	}

	public void GotoLevel(int levelID)
	{
		PlayerPrefs.SetInt("currentKillerModeLevel", levelID);
		SceneManager.LoadScene("KillerMode"+ levelID);
	}

	public void SetActiveFalse()
	{
		gameObject.SetActive(false);
	}
}
