/*
 * Shared game-wide enums, delegates, an interaction interface and two trick-data structs, with no
 * behaviour of their own. The level managers and level buttons rely on the state enums here, and
 * the trick menus rely on ItemState.
 */
using UnityEngine;

public enum ChallengeComplitionType
{
	oneRound,
	allTime
}

public enum ChallengeType
{
	frontflip,
	backflip,
	damageScore,
	score,
	airTime
}

public enum FollowCameraState
{
	none,
	waitX,
	waitY,
	following
}

public delegate void GameAction();

public enum GameResult
{
	none,
	win,
	fail
}

public enum GameState
{
	beforeStart,
	playing,
	ended
}

public interface IInteractable
{
	void Interact(bool playerInteraction);
	void ActivateInteractionChain();
}

public enum ItemState
{
	locked,
	unlocked,
	selected
}

/// <summary>
/// Its members run locked, unlocked, passed, in the same order as LProgress, so the managers cast
/// an LProgress straight to this type; reordering either enum breaks that cast.
/// </summary>
[System.Serializable]
public enum LevelButtonState
{
	locked,
	unlocked,
	passed
}

public enum LevelType
{
	standart,
	sandbox,
	killer
}

public enum SandboxGameState
{
	none,
	playing,
	ended
}

public enum StickmanState
{
	staticed,
	running,
	physicsed
}

public enum TimeLerpPhase
{
	none,
	slowIn,
	delay,
	slowOut
}

public enum TrickPlace
{
	air,
	ground,
	both
}

public struct TrickResult
{
	public string trickName;
	public int frontflipsCount;
	public int backflipsCount;
}

[System.Serializable]
public struct TrickScore
{
	public string trickName;
	public int frontflipScore;
	public int backflipScore;
}

public delegate void TricksMenuAction();

public enum TutorialState
{
	beforePlay,
	outfit,
	openTricks,
	tricks,
	toJump,
	toUseTricks,
	toGrab
}
