/*
 * Exposes two handlers. One copies ChallengeCanvas's pending challenge into its labels. The other
 * plays a register sound, grants lastReward through ChallengeManager and refreshes the money
 * display.
 */
using UnityEngine;

public class ChallengeAnimationCallback : MonoBehaviour {

    public static ChallengeAnimationCallback instance;
    public ChallengeCanvas canvas;

    public int lastReward;

    void Awake()
    {
        instance = this;
    }

	public  void ChallengeSwitchCallback()
    {
        canvas.ApplyNewChallengeInfo();

        Debug.Log("APPLY CHALLENGE");
    }


    public void AddReward()
    {
        SoundManager.instnace.PlaySoundOnce("cash-register", 1F, 0.2F);

        ChallengeManager.instance.GiveReawrd(lastReward);
        SandboxGameCanvas.instance.RefreshMoney();

    }
}
