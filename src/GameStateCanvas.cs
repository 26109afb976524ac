/*
 * Shows the level mode win or fail panel, hides the play controls through CanvasManager and loads
 * scenes by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStateCanvas : MonoBehaviour {

	public static GameStateCanvas instance;

	public GameObject levelCompleteGroup;
	public GameObject levelFailGroup;

	public GameObject nextLevelButton;

	void Awake()
	{
		instance = this;
	}

	public void ShowGameComplete() {
		levelCompleteGroup.SetActive(true);
		levelFailGroup.SetActive(false);
		CanvasManager.instance.HideControlls(false);
		// The next level button is hidden once levelID reaches the saved maxLevelID, which
		// defaults to 0.
		if(GameManager.instance.levelID >= PlayerPrefs.GetInt("maxLevelID", 0)) {
			nextLevelButton.SetActive(false);
		}
	}

	public void ShowGameFail() {
		levelFailGroup.SetActive(true);
		levelCompleteGroup.SetActive(false);
		CanvasManager.instance.HideControlls(false);
	}

	public void ShowGameStart() {}

	public void GotoMenu() {
		SceneManager.LoadScene("menu");

	}

	public void RestartLevel() {
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	/// <summary>
	/// Example: from levelID 3 this saves currentLevel 4 and loads "LevelMode4".
	/// </summary>
	public void GotoNextLevel() {
		PlayerPrefs.SetInt("currentLevel", GameManager.instance.levelID + 1);
		SceneManager.LoadScene("LevelMode" + (GameManager.instance.levelID + 1));
		
	}
}
