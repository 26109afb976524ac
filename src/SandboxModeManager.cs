/*
 * Sandbox level menu where locked levels are bought with money. Initialize reads stored progress
 * into the buttons just as the other level managers do, and shows the coin count. BuyLevel opens a
 * confirmation panel for a locked, affordable level and remembers which one. HandleBuyConfirmation
 * then takes the money, stores the level as unlocked and updates its button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SandboxModeManager : MonoBehaviour {

	public static SandboxModeManager instance;
	public Text coinText;
	public LevelButton[] levelButtons;
	public Level[] levels;
	public int[] levelsPrice;
	public int coins;

	public GameObject buyConfirm;
	public Button confirmBuyButton;

	int lastLevelConfirmID;
	int lastLevelConfirmPrice;


	void Awake()
	{
		instance = this;
	}

	void OnEnable()
	{
		Initialize();
	}

	void Initialize()
	{
		PlayerPrefs.SetInt("maxSandboxLevelID", levelButtons.Length - 1);
		levels = new Level[levelButtons.Length];
		for (int i = 0; i < levelButtons.Length; i++)
		{
			int levelProgress =  PlayerPrefs.GetInt("SandboxModeLevel" + i, 0);
			if (i == 0 && levelProgress < 1)
				levelProgress = 1;
			LProgress levelState = levelProgress == 2? LProgress.passed: levelProgress == 1? LProgress.unlocked: LProgress.locked;
			levels[i] = new Level(i, levelButtons[i].levelName, levelState);
			levelButtons[i].state = (LevelButtonState)levelState;
		}
		RefreshMoney();
	}

	/// <summary>
	/// Reads money straight from the "money" PlayerPrefs key for display.
	/// </summary>
	public void RefreshMoney()
	{
		coins = PlayerPrefs.GetInt("money", 0);
		coinText.text = coins.ToString();
	}

	/// <summary>
	/// Both checks must pass; for example, a locked level priced 300 with 250 money does nothing.
	/// levelsPrice must cover every button index.
	/// </summary>
	public void BuyLevel(int levelID)
	{

		if (levels[levelID].progress == LProgress.locked && Economy.instance.money >= levelsPrice[levelID])
		{
			buyConfirm.SetActive(true);
			lastLevelConfirmID = levelID;
			lastLevelConfirmPrice = levelsPrice[levelID];
			// Listeners are cleared before one is added, so repeated BuyLevel calls leave a single
			// confirmation handler.
			confirmBuyButton.onClick.RemoveAllListeners();
			confirmBuyButton.onClick.AddListener(HandleBuyConfirmation);
		}
			
	}

	public void HandleBuyConfirmation()
	{
		Economy.instance.AddMoney(-levelsPrice[lastLevelConfirmID]);
		// Stored 1 maps to unlocked the next time Initialize runs, and Save writes it to disk at
		// once.
		PlayerPrefs.SetInt("SandboxModeLevel" + lastLevelConfirmID, 1);
		PlayerPrefs.Save();
		levelButtons[lastLevelConfirmID].state = LevelButtonState.unlocked;
		confirmBuyButton.onClick.RemoveAllListeners();
		buyConfirm.SetActive(false);
		RefreshMoney();
		SoundManager.instnace.PlaySoundOnce("cash-register", 1, 0.2f);

	}

	public void SetActiveFalse()
	{
		gameObject.SetActive(false);
	}

	public void GotoLevel(int levelID)
	{
		PlayerPrefs.SetInt("currentSandboxLevel", levelID);
		SceneManager.LoadScene("SandboxMode"+ levelID);
	}
}
