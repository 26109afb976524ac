/*
 * Main menu controller: switches between the main panel and the three mode panels, gates the modes
 * behind the tutorial, and toggles music. Start initializes ads, reads the tutorial flag and music
 * setting from PlayerPrefs, and asks MusicManager to spawn before it applies the volume. The music
 * flag lives in the "musicMuted" key, and the volume is 0 when muted and 0.5 otherwise.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuCanvas : MonoBehaviour {

	public static MainMenuCanvas instance;

	public GameObject mainMenuGroup;
	public GameObject levelModeGroup;
	public GameObject sandboxModeGroup;
	public GameObject killerModeGroup;

	[Header("Tutorial")]
	public Animator tutorialButtonAnim;
	bool tutorialIsPassed;   

	public Animator levelModeMenuAnim;
	public Animator killerModeMenuAnim;
	public Animator sandboxModeMenuAnim;

	public Button levelmodeButton;
	public Button killerModeButton;
	public Button sandboxModeButton;

	public Image muteMusicButton;
	public Sprite mutedMusicIcon, enabledMusicIcon;

	bool musicMuted;

	/// <summary>
	/// Resets timeScale because a previous scene may have left time slowed or paused.
	/// </summary>
	void Awake()
	{
		Time.timeScale= 1;
		instance = this;
	}

	void Start () 
	{
		UnityAdsManager.instance.Initialize();

		// Any nonzero stored value counts as passed.
		tutorialIsPassed = PlayerPrefs.GetInt("tutorial", 0) == 0? false: true;

		// Until the tutorial is passed, all three mode buttons stay disabled and the tutorial
		// button plays its highlight animation.
		if (!tutorialIsPassed)
		{
			levelmodeButton.interactable = false;
			killerModeButton.interactable = false;
			sandboxModeButton.interactable = false;
			tutorialButtonAnim.Play("tutorialButton");
		}
		else
		{
			tutorialButtonAnim.gameObject.SetActive(false);
		}
		// Spawn comes before UpdateMusic because UpdateMusic reads MusicManager.instance.pitch and
		// sets its audio.
		MusicManager.instance.Spawn();
		UpdateMusic();
	}

	/// <summary>
	/// Coroutine that runs action after delay seconds of scaled time and skips a null action; it
	/// has to be started with StartCoroutine.
	/// </summary>
	IEnumerator command(System.Action action, float delay)
	{
		yield return new WaitForSeconds(delay);
		if (action != null)
			action();
	}

	/// <summary>
	/// Applies the stored setting without changing it and keeps the current pitch.
	/// </summary>
	public void UpdateMusic()
	{
		musicMuted = PlayerPrefs.GetInt("musicMuted", 0) == 1?true:false;
		Debug.Log(musicMuted);
		muteMusicButton.sprite = musicMuted?mutedMusicIcon:enabledMusicIcon;
		MusicManager.instance.SetAudioSettings(musicMuted?0:0.5f, MusicManager.instance.pitch);
	}

	/// <summary>
	/// Reads the stored value rather than the field, so it always flips the saved state; for
	/// example, a stored 0 becomes 1 and the volume becomes 0. PlayerPrefs is written but not saved
	/// here.
	/// </summary>
	public void MuteMusic()
	{
		musicMuted = PlayerPrefs.GetInt("musicMuted", 0) == 1?true:false;
		musicMuted = !musicMuted;
		muteMusicButton.sprite = musicMuted?mutedMusicIcon:enabledMusicIcon;
		MusicManager.instance.SetAudioSettings(musicMuted?0:0.5f, MusicManager.instance.pitch);
		PlayerPrefs.SetInt("musicMuted", musicMuted? 1: 0);
	}

	public void OpenURL(string url)
    {
        MarketURIOpen.OpenURI();
    }

	public void RunTutorial()
	{
		SceneManager.LoadScene("Tutorial");
	}

	/// <summary>
	/// Panels that are still active are closed by their animation rather than deactivated here.
	/// </summary>
	public void ShowMainMenu()
	{
		mainMenuGroup.SetActive(true);
		if (levelModeGroup.gameObject.activeInHierarchy)
			levelModeMenuAnim.Play("LevelMenuClose");
		if (killerModeGroup.gameObject.activeInHierarchy)
			killerModeMenuAnim.Play("LevelMenuClose");
		if (sandboxModeGroup.gameObject.activeInHierarchy)
			sandboxModeMenuAnim.Play("LevelMenuClose");
	}

	/// <summary>
	/// Each Show method activates one group and deactivates the other three, so only one panel is
	/// visible.
	/// </summary>
	public void ShowLevelModeMenu()
	{
		levelModeGroup.SetActive(true);
		mainMenuGroup.SetActive(false);
		sandboxModeGroup.SetActive(false);
		killerModeGroup.SetActive(false);
	}

	public void ShowSandboxMode()
	{
		sandboxModeGroup.SetActive(true);
		mainMenuGroup.SetActive(false);
		levelModeGroup.SetActive(false);
		killerModeGroup.SetActive(false);
	}

	public void ShowKillerMode()
	{
		killerModeGroup.SetActive(true);
		sandboxModeGroup.SetActive(false);
		mainMenuGroup.SetActive(false);
		levelModeGroup.SetActive(false);
	}
}
