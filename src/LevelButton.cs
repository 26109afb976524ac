/*
 * A menu button for one level in one of three modes. Setting state shows the lock image, the win
 * image or neither. A click does something only when the level is unlocked or passed, and it goes
 * to the mode manager chosen by levelType. The managers set state from stored progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour 
{
	public int levelID;
	public string levelName;

	[SerializeField] private Image lockImage;
	[SerializeField] private Image winImage;
	[SerializeField] private Button button;

	[SerializeField] LevelType levelType;

	[SerializeField] private LevelButtonState m_state;

	/// <summary>
	/// Setting this updates the images at once, so assigning the same value again still refreshes
	/// them.
	/// </summary>
	public LevelButtonState state
	{
		get
		{
			return m_state;
		}
		set
		{
			m_state = value;
			switch(m_state)
			{
				case LevelButtonState.locked:
					SetLocked();
				break;
				case LevelButtonState.passed:
					SetPassed();
				break;
				case LevelButtonState.unlocked:
					SetUnlocked();
				break;
			}
		}
	}

	void Start () 
	{
		Initialize();
	}

	/// <summary>
	/// Called from Start; a second call would add the listener again and fire GotoLevel twice per
	/// click.
	/// </summary>
	internal void Initialize()
	{
		button.onClick.AddListener(HandleClick);
	}

	internal void SetLocked()
	{
		lockImage.gameObject.SetActive(true);
		winImage.gameObject.SetActive(false);
	}

	internal void SetPassed()
	{
		winImage.gameObject.SetActive(true);
		lockImage.gameObject.SetActive(false);
	}

	internal void SetUnlocked()
	{
		winImage.gameObject.SetActive(false);
		lockImage.gameObject.SetActive(false);
	}

	/// <summary>
	/// The matching manager's static instance must exist when clicked, which holds while its menu
	/// object has been awakened.
	/// </summary>
	internal void HandleClick()
	{
		if (state == LevelButtonState.unlocked || state == LevelButtonState.passed)
		{
			switch(levelType)
			{
				case LevelType.standart:
					LevelModeManager.instance.GotoLevel(levelID);
				break;
				case LevelType.sandbox:
					SandboxModeManager.instance.GotoLevel(levelID);
				break;
				case LevelType.killer:
					KillerModeManager.instance.GotoLevel(levelID);
				break;
			}
			
		}
	}
}

/// <summary>
/// Progress of a level as held in Level.progress; it maps to the stored ints 0, 1 and 2 in this
/// order.
/// </summary>
[System.Serializable]
public enum LProgress
{
	locked,
	unlocked,
	passed
}
