/*
 * Drives the challenge banner through named Animator states while filling its task and coin
 * labels. The show methods write the labels at once. The switch and game-end methods also store
 * pending text and reward, which ApplyNewChallengeInfo writes into the labels when called, as
 * ChallengeAnimationCallback.ChallengeSwitchCallback does.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ChallengeCanvas : MonoBehaviour {


    public GameObject challengeWindow;

    public Text challengeText;
    public Text challengeReward;

    public string newChallengeText;
    public int newChallengeReward;

    public Animator anim;

    public void HideChallengeWindow()
    {
        anim.gameObject.SetActive(true);
        anim.Play("challengeUp");
    }

    public void InstantlyHideWindow()
    {
        anim.Play("challengeHidden");
    }

    public void ShowChallengeWindow(string _challengeText, int _challengeReward)
    {
        anim.gameObject.SetActive(true);
        anim.Play("challengeDown");

        challengeText.text = _challengeText;
        challengeReward.text = _challengeReward + " coins";


        // Each show starts a three-second timer; a later show or switch cancels an earlier one.
        StopAllCoroutines();
        StartCoroutine(command(() =>
        {

            anim.Play("challengeUp");

        }, 3F));

    }

    public void ShowChallengeWindowOnGameEnd(string _challengeText, int _challengeReward)
    {
        StopAllCoroutines();
        anim.gameObject.SetActive(true);
        anim.Play("challengeDown");

        challengeText.text = _challengeText;
        challengeReward.text = _challengeReward.ToString() + " coins";

        // Storing the same values means a later ApplyNewChallengeInfo leaves the labels unchanged.
        newChallengeText = _challengeText;
        newChallengeReward = _challengeReward;

    }

    public void SwitchChallenge(string currentChallengeText, int currentChallengeReward , string _newChallengeText, int _newChallengeReward)
    {
        StopAllCoroutines();
        anim.gameObject.SetActive(true);

        challengeText.text = currentChallengeText;
        challengeReward.text = currentChallengeReward.ToString() + " coins";

        newChallengeText = _newChallengeText;
        newChallengeReward = _newChallengeReward;

        anim.Play("challengeSwitch");
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so a timeScale of zero holds the action back.
    /// </summary>
    IEnumerator command(System.Action action, float delay)
    {
        yield return new WaitForSeconds(delay);

        action();

        yield break;

    }

    public void ApplyNewChallengeInfo()
    {
        challengeText.text = newChallengeText;
        challengeReward.text = newChallengeReward + " coins";


    }

}
