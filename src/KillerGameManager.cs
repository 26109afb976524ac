/*
 * Counts killer-mode targets and attempts: each OnJump uses an attempt, each HandleKill removes a
 * target and updates the canvas, and removing the last target wins the level through GameManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class KillerGameManager : MonoBehaviour {

	public static KillerGameManager instance;

	public List<KillTarget> targets;
	public int startTargetsCount;
	public int levelReward;

	public int maxAttempts = 3;
	public int attempts;

	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		GameManager.OnJump += UseAttempt;
	}

	void OnDisable()
	{
		GameManager.OnJump -= UseAttempt;
	}

	void Start()
	{
		levelReward = PlayerPrefs.GetInt("killerLevelReward" + GameManager.instance.levelID, 0);
		startTargetsCount = targets.Count;
		KillerGameCanvas.instance.SetTargetsCount(0, startTargetsCount);
		KillerGameCanvas.instance.SetAttemptsCount(attempts, maxAttempts);
	}

	void UseAttempt() {
		attempts++;
		KillerGameCanvas.instance.SetAttemptsCount(attempts, maxAttempts);
	}

	public void HandleKill(KillTarget target) {
		targets.Remove(target);
		// The killed count is startTargetsCount minus what remains, so 5 targets at Start with 2
		// left shows 3 of 5.
		KillerGameCanvas.instance.SetTargetsCount(startTargetsCount - targets.Count, startTargetsCount);
		if(targets.Count == 0)
			GameManager.instance.WinGame();
	}

	public void GotoNextLevel() {
		// The index is saved before loading, so the next scene's GameManager.Awake reads the new
		// one.
		PlayerPrefs.SetInt("currentKillerModeLevel", GameManager.instance.levelID + 1);
		SceneManager.LoadScene("KillerMode" + (GameManager.instance.levelID + 1));
	}
}
