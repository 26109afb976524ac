/*
 * Runs the killer mode HUD: a targets counter, the attempts left, and the win or fail panels. Both
 * panels hide the counters and the play controls. Results are read from KillerGameManager, and
 * moving to the next level is handed to it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class KillerGameCanvas : MonoBehaviour {

	public static KillerGameCanvas instance;

	public GameObject targetsInfoGroup;
	public GameObject attemptsInfoGroup;
	public GameObject nextLevelButton;

	public Text targetsCountText;
	public Text attemptsCountText;

	public Text winTargetsText;
	public Text rewardText;

	public Text failTargetsText;

	public GameObject failGroup;
	public GameObject winGroup;

	void Awake()
	{
		instance = this;
	}

	public void SetTargetsCount(int currentCount, int maxCount) {
		targetsCountText.text = currentCount + "/" + maxCount;
	}

	public void CompleteTargets() {
		targetsInfoGroup.SetActive(false);
		attemptsInfoGroup.SetActive(false);
		ShowWin();
		CanvasManager.instance.HideControlls(false);

	}

	public void HideAttempts() {
		attemptsInfoGroup.SetActive(false);
	}

	public void SetAttemptsCount(int currentAttemptsCount, int maxAttemptsCount) {
		// Shows attempts remaining, not used. Example: 2 used out of 5 reads "3/5".
		attemptsCountText.text = (maxAttemptsCount - currentAttemptsCount) + "/" + (maxAttemptsCount);
	}

	public void ShowWin() {
		winGroup.SetActive(true);
		// Targets removed are the start count minus those still in the list. Example: 10 at start
		// with 4 left reads "6/10".
		winTargetsText.text = (KillerGameManager.instance.startTargetsCount - KillerGameManager.instance.targets.Count) + "/" + KillerGameManager.instance.startTargetsCount;
		rewardText.text = "+" + KillerGameManager.instance.levelReward + " coins";
		// Next level is offered only while levelID is below the saved maxKillerLevelID, which
		// defaults to 0.
		nextLevelButton.SetActive(GameManager.instance.levelID < PlayerPrefs.GetInt("maxKillerLevelID", 0));
	}

	public void ShowFail() {
		targetsInfoGroup.SetActive(false);
		attemptsInfoGroup.SetActive(false);
		failGroup.SetActive(true);
		CanvasManager.instance.HideControlls(false);
		// Same count as on the win panel, so the player sees how many targets were taken before
		// failing.
		failTargetsText.text = (KillerGameManager.instance.startTargetsCount - KillerGameManager.instance.targets.Count) + "/" + KillerGameManager.instance.startTargetsCount;
	}

	public void GotoMenu() {
		SceneManager.LoadScene("menu");
	}

	public void Restart() {
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void NextLevel() {
		KillerGameManager.instance.GotoNextLevel();
	}
}
