/*
 * Shows the sandbox end of run panel with damage, flips, air time, score and coins, and hides the
 * play controls. It loads scenes by name to restart, return to the menu or go to the next sandbox
 * level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SandboxGameCanvas : MonoBehaviour {

	public static SandboxGameCanvas instance;

	public GameObject levelEndGroup;

	public Text damageValueText;
	public Text frontflipsValueText;
	public Text backflipsValueText;
	public Text aitTimeValueText;
	public Text scoreValueText;
	public Text coinsText;

	void Awake()
	{
		instance = this;
	}

	public void ShowGameEnd() {
		levelEndGroup.SetActive(true);
		CanvasManager.instance.HideControlls(false);
	}

	public void ShowGameComplete() {}

	public void ShowGameStart() {}

	public void GotoMenu() {
		SceneManager.LoadScene("menu");
	}

	public void RestartLevel() {
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
	}

	public void GotoNextLevel() {
		// Example: from levelID 2 this saves currentSandboxLevel 3 and loads "SandboxMode3".
		PlayerPrefs.SetInt("currentSandboxLevel", GameManager.instance.levelID + 1);
		SceneManager.LoadScene("SandboxMode" + (GameManager.instance.levelID + 1));
	}

	public void UpdateGameResult(int damageScore, int frontflips, int backflips, float airTime, int score) {
		damageValueText.text = damageScore.ToString();
		frontflipsValueText.text = frontflips.ToString();
		backflipsValueText.text = backflips.ToString();
		// "F1" keeps one decimal, so 3.46 seconds shows as "3.5".
		aitTimeValueText.text = airTime.ToString("F1");
		scoreValueText.text = score.ToString();
		// Coins are read from Economy each time, so the panel shows the balance after any reward.
		RefreshMoney();
	}

	public void RefreshMoney() {
		coinsText.text = Economy.instance.money.ToString();
	}
}
