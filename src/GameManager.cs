/*
 * Runs a level in one of three modes and raises the static GameAction events that other scripts
 * listen to. Start sets beforeStart, StartLevel moves to playing, and FailGame or WinGame end the
 * round with the mode's payout, saves and an interstitial. gameState orders the calls: StartLevel
 * only from beforeStart, FailGame only while playing, WinGame any time before ended. RestartLevel
 * swaps in a new stickman and returns to beforeStart without reloading the scene.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public static GameManager instance;

	public enum GameType {
		standart,
		sandbox,
		killer
	}

	public GameType gameType;
	public int levelID;
	public GameState gameState;

	public Transform stickmanPrefab;
	public Transform stickmanStart;

	public static GameAction OnLoaded;
	public static GameAction OnStart;
	public static GameAction OnEnd;
	public static GameAction OnJump;
	public static GameAction OnWin;
	public static GameAction OnReinitialized;
	public static GameAction OnSpringStateActivated;

	void Awake()
	{
		instance = this;
		// Each mode keeps its own saved index; KillerGameManager.GotoNextLevel writes the killer
		// one before it loads the next scene.
		string levelKey = gameType == GameType.standart ? "currentLevel" : gameType == GameType.sandbox ? "currentSandboxLevel" : "currentKillerModeLevel";
		levelID = PlayerPrefs.GetInt(levelKey, 0);
	}

	void OnEnable()
	{
		OnJump += InitializeCounter;
	}

	void OnDisable()
	{
		OnJump -= InitializeCounter;
	}

	void Start()
	{
		gameState = GameState.beforeStart;
		if(OnLoaded != null)
			OnLoaded();
	}

	void InitializeCounter() {
		// Runs on each OnJump, so after RestartLevel the counter takes the new stickman's root
		// spine instead of the destroyed one's; scenes without a counter skip this.
		if(StickmanSandboxCounter.instance) {
			StickmanSandboxCounter.instance.rootSpine = StickmanLimbsController.slc.GetLimb((short)StickmanLimbsController.Limbs.ROOT_SPINE).transform;
			StickmanSandboxCounter.instance.OnInitialized();
		}
	}

	public void StartLevel() {
		if(gameState != GameState.beforeStart) return;
		gameState = GameState.playing;
		StickmanStateMachine.instance.StartRun();
		if(OnStart != null)
			OnStart();
	}

	void EndGame() {
		gameState = GameState.ended;
		if(OnEnd != null)
			OnEnd();
	}

	public void FailGame() {
		if(gameState != GameState.playing) return;
		switch(gameType) {
			case GameType.standart:
				EndGame();
				GameStateCanvas.instance.ShowGameFail();
			break;
			case GameType.sandbox:
				EndGame();
				SandboxGameResult result = StickmanSandboxCounter.instance.gameResult;
				Economy.instance.AddMoney(result.score);
				SandboxGameCanvas.instance.UpdateGameResult(result.damageScore, result.frontflips, result.backflips, result.airTime, result.score);
				SandboxGameCanvas.instance.ShowGameEnd();
				if(ChallengeManager.instance)
					ChallengeManager.instance.CheckChallenge();
				if(OnWin != null)
					OnWin();
			break;
			case GameType.killer:
				// While attempts remain, the stickman is reset and the round goes on, and the
				// return skips the interstitial; KillerGameManager counts an attempt on each
				// OnJump, so with maxAttempts 3 a fail after the third jump ends the game.
				if(KillerGameManager.instance.attempts < KillerGameManager.instance.maxAttempts) {
					RestartLevel();
					return;
				}
				EndGame();
				KillerGameCanvas.instance.ShowFail();
			break;
		}
		UnityAdsManager.instance.ShowTimeRatedInterstitial();
	}

	public void WinGame() {
		if(gameState == GameState.ended) return;
		EndGame();
		if(OnWin != null)
			OnWin();
		if(gameType == GameType.killer) {
			SaveLevelPassed("KillerModeLevel", "maxKillerLevelID");
			Economy.instance.AddMoney(KillerGameManager.instance.levelReward);
			KillerGameCanvas.instance.CompleteTargets();
		} else {
			SaveLevelPassed("LevelModeLevel", "maxLevelID");
			GameStateCanvas.instance.ShowGameComplete();
		}
		UnityAdsManager.instance.ShowTimeRatedInterstitial();
	}

	void SaveLevelPassed(string levelKey, string maxLevelKey) {
		// The level is marked passed (2), and the next is unlocked (1) only if levelID is below
		// the saved max and the next is still 0, so a passed level is never set back to 1; for
		// example, levelID 4 with max 10 and LevelModeLevel5 at 0 sets it to 1.
		PlayerPrefs.SetInt(levelKey + levelID, 2);
		if(levelID < PlayerPrefs.GetInt(maxLevelKey, 0) && PlayerPrefs.GetInt(levelKey + (levelID + 1), 0) == 0)
			PlayerPrefs.SetInt(levelKey + (levelID + 1), 1);
		PlayerPrefs.Save();
	}

	public void ShowLevelPassAd() {
		// Watching the rewarded video wins the level; closing it otherwise does nothing.
		UnityAdsManager.instance.ShowRewardedVideoWithCallback(WinGame, delegate {});
	}

	public void RestartLevel() {
		Destroy(StickmanStateMachine.instance.gameObject);
		Transform stickman = Instantiate(stickmanPrefab, stickmanStart.position, stickmanStart.rotation);
		Transform rootSpine = StickmanStateMachine.instance.limbs[StickmanLimbsController.GetLimb("ROOT_SPINE")].transform;
		StickmanLauncher.instance.Reset(stickman, rootSpine);
		CameraFollow.instance.currentTarget = rootSpine;
		CameraFollow.instance.TeleportToTarget();
		gameState = GameState.beforeStart;
		CanvasManager.instance.SetBeforePlayMenu();
		CanvasManager.instance.OpenMenuButtons();
		if(gameType != GameType.sandbox)
			CanvasManager.instance.ShowLevelPassAd(true);
		if(OnReinitialized != null)
			OnReinitialized();
	}
}
