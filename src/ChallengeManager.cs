/*
 * Keeps the list of sandbox challenges, the current one and its all-time progress in PlayerPrefs.
 * The current challenge is shown at the start of a round and checked when the round's score is
 * final: a met challenge switches to the next and its reward is paid by the switch animation's
 * AddReward event.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Challenge {
    public string text;
    public ChallengeType type;
    public ChallengeComplitionType complitionType;
    public int targetValue;
    public int reward;
}

public class ChallengeManager : MonoBehaviour {
    public static ChallengeManager instance;
    public ChallengeCanvas canvas;
    public List<Challenge> challenges;

    private void Awake() {
        instance = this;
    }

    private void OnEnable() {
        GameManager.OnStart += ShowChallenge;
    }

    private void OnDisable() {
        GameManager.OnStart -= ShowChallenge;
    }

    Challenge current {
        get { return challenges[PlayerPrefs.GetInt("currentChallenge", 0) % challenges.Count]; }
    }

    private void ShowChallenge() {
        canvas.ShowChallengeWindow(current.text, current.reward);
    }

    int RoundValue(ChallengeType type) {
        var result = StickmanSandboxCounter.instance.gameResult;
        switch(type) {
            case ChallengeType.frontflip: return result.frontflips;
            case ChallengeType.backflip: return result.backflips;
            case ChallengeType.damageScore: return result.damageScore;
            case ChallengeType.score: return result.score;
            default: return Mathf.RoundToInt(result.airTime);
        }
    }

    /// <summary>
    /// oneRound counts this round alone; allTime adds it to the saved progress.
    /// </summary>
    public void CheckChallenge() {
        var challenge = current;
        int value = RoundValue(challenge.type);
        if(challenge.complitionType == ChallengeComplitionType.allTime)
            value += PlayerPrefs.GetInt("challengeProgress", 0);

        if(value >= challenge.targetValue) {
            ChallengeAnimationCallback.instance.lastReward = challenge.reward;
            PlayerPrefs.SetInt("currentChallenge", (PlayerPrefs.GetInt("currentChallenge", 0) + 1) % challenges.Count);
            PlayerPrefs.SetInt("challengeProgress", 0);
            canvas.SwitchChallenge(challenge.text, challenge.reward, current.text, current.reward);
        } else {
            if(challenge.complitionType == ChallengeComplitionType.allTime)
                PlayerPrefs.SetInt("challengeProgress", value);
            canvas.ShowChallengeWindowOnGameEnd(challenge.text, challenge.reward);
        }
        PlayerPrefs.Save();
    }

    public void GiveReawrd(int reward) {
        Economy.instance.AddMoney(reward);
    }
}
