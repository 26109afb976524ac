/*
 * Checks the sandbox round's scoring and challenge flow end to end. Each test starts a scene with
 * key=value settings, drives a jump and waits. It then reads the round result from
 * StickmanSandboxCounter, coins from Economy, saved progress from PlayerPrefs and the visible UI
 * from Screen. Scores are rebuilt from their parts, so the formula is checked and not just a
 * total.
 */
using UnityEngine;
using Xunit;

public class SandboxTests : Harness
{
    // Flips, damage and air time make the score, shown at rest and paid into the coins.
    [Fact]
    public void RoundScoreIsPaidIntoTheCoins()
    {
        Start("SandboxMode0", "tutorial=1", "money=10", "currentChallenge=2");
        int damage = 0, air = 0, flips = 0, frontflips = 0, score = 0;
        // Copies the result fields inside the OnWin handler, at the moment the round ends, so they
        // can be checked after the wait.
        GameAction atEnd = () =>
        {
            var r = StickmanSandboxCounter.instance.gameResult;
            // Air time pays 20 points per second, rounded: 1.53 s gives 30.6, which rounds to 31.
            damage = r.damageScore; air = Mathf.RoundToInt(r.airTime * 20f); frontflips = r.frontflips;
            // Each flip, front or back, adds 10.
            flips = (r.frontflips + r.backflips) * 10; score = r.score;
        };
        GameManager.OnWin += atEnd;
        Jump(14, 4);
        Play("wait 8");
        // OnWin is a static event, so the handler is unhooked to keep it from firing in later
        // tests.
        GameManager.OnWin -= atEnd;
        // Each part must be nonzero for the sum check to mean anything; air above 20 means more
        // than one second aloft.
        Assert.True(frontflips > 0 && damage > 0 && air > 20);
        Assert.Equal(damage + air + flips, score);
        Assert.Equal(10 + score, Economy.instance.money);
        Assert.Contains("text SandboxGameCanvas/End/Score: " + score, Screen());
        Assert.Contains("scene: SandboxMode1", Play("click End/Next"));
    }

    // A flip scores by the active trick.
    [Fact]
    public void FlipScoresByTheActiveTrick()
    {
        Start("SandboxMode0", "tutorial=1", "UnlockedTrick2=1", "currentChallenge=2");
        // Slot 0 is saved before Engine.Start reloads the scene, so the slot is read on load.
        PlayerPrefs.SetString("InventoryTrick0", "Star");
        Engine.Start("SandboxMode0");
        Jump(14, 4);
        // The slot is clicked 1.2 s in, while the stickman is still in the air.
        Play("wait 1.2", "click Slot0", "wait 8");
        var result = StickmanSandboxCounter.instance.gameResult;
        Assert.Equal(1, result.frontflips);
        // Here the flip part is 130, where a plain round pays 10 per flip.
        Assert.Equal(result.damageScore + Mathf.RoundToInt(result.airTime * 20f) + 130, result.score);
    }

    // The challenge shows at Start; met, the next one comes and the reward is paid.
    [Fact]
    public void MetChallengeSwitchesAndPays()
    {
        Start("SandboxMode0", "tutorial=1");
        Play("click Start");
        Assert.Contains("text ChallengeCanvas/Window/Task: Fly for 1 second", Screen());
        Play("wait 2.8", "tap 14 4", "wait 8");
        int score = StickmanSandboxCounter.instance.gameResult.score;
        Play("wait 2");
        Assert.Contains("text ChallengeCanvas/Window/Task: Make 3 frontflips in all", Screen());
        // With no money setting, the balance is the round score plus a reward of 50.
        Assert.Equal(score + 50, Economy.instance.money);
        Assert.Equal(1, PlayerPrefs.GetInt("currentChallenge"));
    }

    // Not met, it is shown again; an all-time challenge adds up the rounds, a one-round one doesn't.
    [Fact]
    public void ChallengeCompletionTypes()
    {
        Start("SandboxMode0", "tutorial=1", "currentChallenge=1", "challengeProgress=2");
        // This weaker jump adds no frontflip, so progress stays at 2 and the unmet challenge is
        // shown again.
        Jump(12, 2);
        Play("wait 10");
        Assert.Contains("text ChallengeCanvas/Window/Task: Make 3 frontflips in all", Screen());
        Assert.Equal(2, PlayerPrefs.GetInt("challengeProgress"));
        Engine.Start("SandboxMode0");
        Jump(14, 4);
        Play("wait 10");
        Assert.Equal(2, PlayerPrefs.GetInt("currentChallenge"));
        // This progress is far above 3000, yet a one-round challenge ignores it, so the index
        // stays at 2.
        PlayerPrefs.SetInt("challengeProgress", 5000);
        Engine.Start("SandboxMode0");
        Jump(14, 4);
        Play("wait 10");
        Assert.Equal(2, PlayerPrefs.GetInt("currentChallenge"));
        Assert.Contains("text ChallengeCanvas/Window/Task: Score 3000 in one round", Screen());
    }
}
